/*
 * Keeps the camera on the object tagged Player, inside the bounds of whichever CameraTrigger zone
 * holds that object, and pillar-boxes screens wider than 1280:720. FindHero must run first,
 * because Update does nothing while no target is set. UpdateCameraTrigger refreshes the zone list.
 * Each frame, Update picks bounds from the zones and then FollowPlayer clamps the target into
 * them. It then snaps or eases the camera and rounds the result to a 1/16 grid.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public CameraTrigger[] cameraTriggers;

    Transform _target;
    /// <summary>
    /// Before any zone has matched, all four bounds are 0, so the clamp holds the camera at the
    /// origin.
    /// </summary>
    float _xMax;
    float _xMin;
    float _yMax;
    float _yMin;
    
    float posX;
    float posY;

    /// <summary>
    /// Only screens wider than 1280:720 are narrowed, to a centred rect; narrower ones keep the
    /// full view. For 2560x1080, 1.778 / 2.370 gives a width of 0.75 and a left edge of (1 - 0.75)
    /// / 2 = 0.125.
    /// </summary>
    void Awake()
    {
        float screenRatio = (float)Screen.width / Screen.height;
        float targetRatio = 1280f / 720f;

        if (screenRatio > targetRatio)
        {
            float differentRatio = targetRatio / screenRatio;
            float rectX = (1f - differentRatio) / 2f;
            this.GetComponent<Camera>().rect = new Rect(rectX, 0, differentRatio, 1);
        }
    }

    private void Update()
    {
        if (_target == null)
        {
            return;
        }

        // Bounds are chosen before following, so the clamp uses the zone the target is in on this
        // frame.
        GetLevelBounds();
        FollowPlayer();
    }

    public void FindHero()
    {
        _target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void UpdateCameraTrigger()
    {
        // FindObjectsOfType returns only active objects, so this must be called again after zones
        // are enabled or disabled.
        cameraTriggers = FindObjectsOfType<CameraTrigger>();
    }

    protected virtual void FollowPlayer()
    {
        //使CameraTrigger控制生成的范围中的放大区域永远在Camera范围内
        posX = Mathf.Clamp(_target.position.x, _xMin, _xMax); 
        posY = Mathf.Clamp(_target.position.y, _yMin, _yMax); 

        //2020.11.21 修复Cat Star在上下跳动时画面的抖动
        if (InLevelBounds())
        {
            // Grid step is 1/16: 3.53 becomes round(56.48) / 16 = 3.5.
            posX = Mathf.Round(posX * 16f) / 16f;
            posY = Mathf.Round(posY * 16f) / 16f;
        }
        else
        {
            // When the camera is far from the clamped goal, for example after moving to a new
            // zone, it covers the fraction 10 * deltaTime of the gap each frame instead of
            // jumping.
            Vector3 target = new Vector3(posX, posY, -10);

            //相对camerar位置
            Vector3 current = Vector3.Lerp(transform.position, target, 10 * Time.deltaTime);

            //round 16pixle
            posX = Mathf.Round(current.x * 16f) / 16f;
            posY = Mathf.Round(current.y * 16f) / 16f;
        }

        this.transform.position = new Vector3(posX, posY, -10);
    }

    bool InLevelBounds()
    {
        // The camera counts as settled when it is within 0.5 units of the clamped goal; the
        // Vector2 conversion drops z.
        return Vector2.Distance(new Vector2(posX, posY), transform.position) < 0.5f;
    }

    void GetLevelBounds()
    {
        // The first zone that holds the target wins. A null entry, a zone of a removed section,
        // is passed over; with no zone found, the previous bounds stay in use.
        foreach (var cameraTrigger in cameraTriggers)
        {
            if (cameraTrigger == null)
            {
                continue;
            }

            float sizeX = cameraTrigger.GetComponent<BoxCollider2D>().size.x;
            float sizeY = cameraTrigger.GetComponent<BoxCollider2D>().size.y;
            float offsetX = cameraTrigger.GetComponent<BoxCollider2D>().offset.x;
            float offsetY = cameraTrigger.GetComponent<BoxCollider2D>().offset.y;

            float topY = cameraTrigger.transform.position.y + offsetY + (sizeY / 2);
            float bottomY = cameraTrigger.transform.position.y + offsetY - (sizeY / 2);
            float leftX = cameraTrigger.transform.position.x + offsetX - (sizeX / 2);
            float rightX = cameraTrigger.transform.position.x + offsetX + (sizeX / 2);

            if (_target.position.x > leftX && _target.position.x < rightX && _target.position.y > bottomY && _target.position.y < topY)
            {
                // Left and right are scaled by 25 units and up and down by 14, measured from the
                // trigger's position. For example, right = 2 puts _xMax 50 units to the right of
                // the trigger.
                _xMax = cameraTrigger.transform.position.x + cameraTrigger.right * 25;
                _xMin = cameraTrigger.transform.position.x - cameraTrigger.left * 25;
                _yMax = cameraTrigger.transform.position.y + cameraTrigger.up * 14;
                _yMin = cameraTrigger.transform.position.y - cameraTrigger.down * 14;

                break;
            }
        }//foreach
    }
}
