/*
 * Extents that CameraController scales into the camera bounds of this zone.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public float up;
    public float down;
    public float left;
    public float right;
}
