/*
 * Casts a fan of 2D rays from a point beside a transform and returns the object that owns the
 * first hit. RaycastList bundles the settings a caller passes to RaycastCircle. Each ray goes
 * through SetRaycast, which can draw it and then casts it.
 */
using UnityEngine;

[System.Serializable]
public class RaycastList
{
    public Vector2 RaycastOriginOffset = Vector2.zero;
    public int InitAngle;           // Start angle to fire raycast
    public int RaycastAccurate;     // The vaule of the accuracy of the Ray projection.
    public float Distance;          // Shooting Range
}

public static class Raycast
{
    public static GameObject RaycastCircle(Transform transform, bool IsFacingRight, LayerMask TargetLayerMask, Vector2 RaycastOriginOffset, int InitAngle, int RaycastAccurate, float Distance, Color color)
    {
        Vector2 rayOriginPoint;
        // When facing left, the x offset is mirrored, so the origin stays on the side the object
        // faces.
        rayOriginPoint.x = IsFacingRight ? transform.position.x + RaycastOriginOffset.x : transform.position.x - RaycastOriginOffset.x;
        rayOriginPoint.y = transform.position.y + RaycastOriginOffset.y;

        // the casting loop
        for (int i = 0; i < RaycastAccurate; i++)
        {
            int angleToCheck;

            if (IsFacingRight)
            {
                angleToCheck = i + InitAngle;
            }
            else
            {
                // Angle steps are multiplied by 0.17453294, and 18 steps make 3.1415929, a half
                // turn. So 18 minus a step mirrors the ray across the vertical: InitAngle 2 at i =
                // 0 gives step 2 facing right and step 16 facing left.
                angleToCheck = 18 - (i + InitAngle);
            }

            float angleRadsToCheck = 0.17453294f * angleToCheck;
            Vector2 rayDirection;
            rayDirection.x = Mathf.Cos(angleRadsToCheck);
            rayDirection.y = Mathf.Sin(angleRadsToCheck);

            RaycastHit2D hit = SetRaycast(rayOriginPoint, rayDirection, Distance, TargetLayerMask, color, true);

            // Rays are tried in order and the first hit ends the loop, so later angles are not
            // cast. With RaycastAccurate 0, nothing is cast and null is returned.
            if (hit)
            {
                return hit.rigidbody.gameObject;
            }
        }

        return null;
    }

    public static RaycastHit2D SetRaycast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, Color color, bool drawGizmo = false)
    {
        if (drawGizmo)
        {
            // The drawn ray shows only in the editor and has no effect on the cast.
            Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        }

        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
}
