/*
 * Destroys its GameObject after TimeBeforeDestruction seconds, or on the first overlap when
 * HitDestruction is set, spawning DestroyEffect and playing DestroySfx on the way out.
 */
using UnityEngine;
using System.Collections;

public class Destroyer : OverlapArea2D {

    [Header("Destroyer")]
    public GameObject DestroyEffect;
    public AudioClip DestroySfx;
    public float TimeBeforeDestruction;
    public bool HitDestruction;

    WaitForSeconds _timeBeforeDestructionWFS;

    void Start()
    {
        // Zero turns the timed destruction off, leaving only HitDestruction.
        if(TimeBeforeDestruction != 0)
        {
            _timeBeforeDestructionWFS = new WaitForSeconds(TimeBeforeDestruction);

            StartCoroutine(Destruction());
        }
    }

    protected virtual IEnumerator Destruction()
    {
        yield return _timeBeforeDestructionWFS;

        GoDestroy();
    }

    void GoDestroy()
    {
        if (DestroyEffect != null)
        {
            GameObject effect = Instantiate(DestroyEffect, transform.position, transform.rotation);
            // The effect copies this object's parent and local scale, so it sits in the same
            // hierarchy at the same size.
            effect.transform.parent = transform.parent;
            effect.transform.localScale = transform.localScale;
        }

        if (DestroySfx != null)
        {
            // PlayClipAtPoint uses its own temporary AudioSource, so the sound keeps playing after
            // this object is destroyed below.
            AudioSource.PlayClipAtPoint(DestroySfx, transform.position);
        }

        Destroy(gameObject);
    }

    public override void DoSomething()
    {
        if (hitCount > 0)
        {
            if (HitDestruction) GoDestroy();
        }
    }
}
