/*
 * Fires projectiles for guns configured as Gun entries. StartShoot turns a gun's setting into a
 * base angle, fans RaycastAccurate rays around it, and starts a ContinuousFire coroutine per ray.
 * Each coroutine fires NumberOfBullet shots spaced in time through FireBullet, which plays the
 * gun's sound, spawns the bullet with a rotation and sets its velocity.
 */
using UnityEngine;
using System.Collections;

public class Shoot : MonoBehaviour
{
    public Gun[] guns;

    SoundManager soundManager;

    private void Awake()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }

    public void StartShoot(int gun, bool isFacingRight = true, GameObject Target = null)
    {
        int ShootAngle = GetShootAngle(guns[gun].ShootAngle, guns[gun].shootAngleType, isFacingRight, Target);

        // Centres the fan on the base angle: 3 rays 15 degrees apart around 30 give 15, 30 and 45.
        // Integer division makes an even count lean upward, so 4 rays give 15 to 60.
        int angle = ShootAngle - (((guns[gun].RaycastAccurate - 1) / 2) * guns[gun].AngleDistance);

        for (int j = 0; j < guns[gun].RaycastAccurate; j++)
        {
            int finalAngle = angle + j * guns[gun].AngleDistance;

            StartCoroutine(ContinuousFire(gun, finalAngle));
        }
    }

    int GetShootAngle(int shootAngle, Gun.ShootAngleType type, bool isFacingRight, GameObject Target)
    {
        int angle = 0;

        if (type == Gun.ShootAngleType.ShootAngle)
        {
            if (isFacingRight)
            {
                angle = shootAngle;
            }
            else
            {
                // Facing left mirrors the angle across the vertical, so 30 becomes 150.
                angle = 180 - shootAngle;
            }
        }
        else if (type == Gun.ShootAngleType.Target)
        {
            // Angle to Target in degrees, truncated to an int; facing is ignored and Target must
            // be set.
            angle =  (int)(System.Math.Atan2((Target.transform.position.y - gameObject.transform.position.y), (Target.transform.position.x - gameObject.transform.position.x)) * 180 / System.Math.PI);
        }

        return angle;
    }

    IEnumerator ContinuousFire(int gun, int angle)
    {
        // The first shot is immediate, so a NumberOfBullet of 0 or 1 still fires once; 3 shots 0.1
        // s apart fire at 0, 0.1 and 0.2 s.
        FireBullet(gun, angle);

        if (guns[gun].NumberOfBullet > 1)
        {
            for (int i = 0; i < guns[gun].NumberOfBullet - 1; i++)
            {
                yield return new WaitForSeconds(guns[gun].DistanceOfBullet);

                FireBullet(gun, angle);
            }
        }
    }

    public void FireBullet(int gun, int angle)
    {
        if (guns[gun].BulletAudio != null)
        {
            soundManager.PlaySE(guns[gun].BulletAudio, gameObject.transform.position, false);
        }

        float rotationY = 0;
        float rotationZ = 0;

        // FreezeYZ keeps the spawn rotation at zero, and FreezeZ only flips the bullet around Y
        // when it heads left. Otherwise the left case also tilts it, so 150 degrees becomes Y 180
        // and Z 30.
        if (!guns[gun].FreezeYZ)
        {
            if (guns[gun].FreezeZ)
            {
                if (IntToCos(angle) >= 0) rotationY = 0;
                else rotationY = 180;
            }
            else
            {
                if (IntToCos(angle) >= 0)
                {
                    rotationY = 0;
                    rotationZ = angle;
                }
                else
                {
                    rotationY = 180;
                    rotationZ = 180 - angle;
                }
            }
        }

        Rigidbody2D bullet = Instantiate(guns[gun].Bullet, guns[gun].ShootPoint.position, Quaternion.Euler(new Vector3(0, rotationY, rotationZ)));

        float radian = IntToRadian(angle);

        // Velocity is Speed along the firing angle, independent of the spawn rotation.
        float x = Mathf.Cos(radian) * guns[gun].Speed;
        float y = Mathf.Sin(radian) * guns[gun].Speed;

        bullet.velocity = new Vector2(x, y); 
    }

    float IntToRadian(int shootAngle)
    {
        return (shootAngle / 180f) * Mathf.PI;
    }

    float IntToCos(int shootAngle)
    {
        return Mathf.Cos((shootAngle / 180f) * Mathf.PI);
    }

} [System.Serializable]
public class Gun
{
    [Header("bullet")]
    public Rigidbody2D Bullet;
    public AudioClip BulletAudio;
    public bool FreezeYZ;
    public bool FreezeZ;

    [Header("gun")]
    public Transform ShootPoint;
    public ShootAngleType shootAngleType;
    /// <summary>
    /// Degrees counterclockwise from the +x axis when facing right.
    /// </summary>
    public int ShootAngle;
    public float Speed;

    [Header("M")]
    public int NumberOfBullet;
    /// <summary>
    /// Seconds between shots of one ray.
    /// </summary>
    public float DistanceOfBullet;
    public int AngleDistance;

    [Header("S")]
    public int RaycastAccurate = 1;

    public enum ShootAngleType { ShootAngle, Target }
}
