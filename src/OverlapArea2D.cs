using UnityEngine;

public class OverlapArea2D : MonoBehaviour
{
    [Header("OverlapArea2D")]
    //Hit Rectangle
    public Vector2 offset;          // Offset of the bottom edge of the ray-casting rectengle
    public Vector2 size;            // Width of the ray-casting rectangle
    public bool able = true;        // Used if you want turn on/off script with dynamically.

    public bool canHitTriggers = false;     // Detects if find raycast is collider or not
    public LayerMask Layers;                // Collision detection filter

    /// <summary>
    /// At most 10 overlaps are kept per step, and hitCount never exceeds 10.
    /// </summary>
    protected readonly Collider2D[] m_OverlapResults = new Collider2D[10];
    protected int hitCount = 0;
    protected ContactFilter2D m_ContactFilter;
    protected Collider2D m_LastHit;

    void Awake()
    {
        // The filter is built once here. Changing Layers or canHitTriggers later has no effect.
        m_ContactFilter.layerMask = Layers;
        m_ContactFilter.useLayerMask = true;
        m_ContactFilter.useTriggers = canHitTriggers;
    }

    public virtual void FixedUpdate()
    {
        if (!able)
        {
            return;
        }

        //rayOriginPoint
        var lossyScale = (Vector2)transform.lossyScale;

        // Offset x is negated. Both offsets scale with lossyScale, so a flipped scale mirrors the
        // box.
        var adjust = new Vector2(-offset.x * lossyScale.x, offset.y * lossyScale.y);
        var scaledOffset = Vector2.Scale(size, lossyScale);
        // begin is one corner of the box and end is the opposite one, the scaled size apart.
        Vector2 begin = (Vector2)transform.position + adjust - (scaledOffset * 0.5f);

        //rayDirection
        Vector2 end = begin + scaledOffset;

        hitCount = Physics2D.OverlapArea(begin, end, m_ContactFilter, m_OverlapResults);

        // Override point. hitCount and m_OverlapResults hold this step's overlaps.
        DoSomething();
    }

    public virtual void DoSomething()
    {

    }
}
