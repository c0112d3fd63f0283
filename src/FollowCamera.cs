/*
 * Slides background layers sideways in step with the camera while the camera is inside this
 * object's BoxCollider2D. LateUpdate runs after CameraController has moved the camera in Update,
 * so it reads the position for this frame.
 */
using UnityEngine;

/// <summary>
/// One layer, with its horizontal offset from the camera when the camera is at the box's left edge
/// (_xLeft) and at its right edge (_xRight).
/// </summary>
[System.Serializable]
public class BackgroundParallax
{
    public GameObject go;
    public float _xLeft;
    public float _xRight;
}

public class FollowCamera: MonoBehaviour
{
    public BackgroundParallax[] backgroundParallaxes;

    protected CameraController _cameraController;

    protected virtual void OnEnable()
    {
        _cameraController = FindObjectOfType<CameraController>();
    }

    protected virtual void LateUpdate()
    {
        if (_cameraController == null)
        {
            return;
        }

        float sizeX = this.GetComponent<BoxCollider2D>().size.x;
        float sizeY = this.GetComponent<BoxCollider2D>().size.y;
        float offsetX = this.GetComponent<BoxCollider2D>().offset.x;
        float offsetY = this.GetComponent<BoxCollider2D>().offset.y;

        float topY = transform.position.y + offsetY + (sizeY / 2);
        float bottomY = transform.position.y + offsetY - (sizeY / 2);
        float leftX = transform.position.x + offsetX - (sizeX / 2);
        float rightX = transform.position.x + offsetX + (sizeX / 2);

        Transform cameraTransform = _cameraController.transform;

        if (cameraTransform.position.x > leftX && cameraTransform.position.x < rightX && cameraTransform.position.y > bottomY && cameraTransform.position.y < topY)
        {
            // This is the fraction of the box width the camera has crossed. With leftX 0, sizeX 40
            // and camera x 10 it is 0.25; with _xLeft -2 and _xRight 6 the layer lands at 10 - 2 +
            // 8 * 0.25 = 10.
            float percent = (cameraTransform.position.x - leftX) / sizeX;
            for (int i = 0; i < backgroundParallaxes.Length; i++)
            {
                float posX = cameraTransform.position.x + backgroundParallaxes[i]._xLeft + ((backgroundParallaxes[i]._xRight - backgroundParallaxes[i]._xLeft) * percent);

                // Layers use the same 1/16 grid as the camera.
                posX = Mathf.Round(posX * 16f) / 16f;

                // Only x changes; y is kept and z is set to 0.
                backgroundParallaxes[i].go.transform.position = new Vector3(posX, backgroundParallaxes[i].go.transform.position.y, 0);
            }
        }
    }
}
