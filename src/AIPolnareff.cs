/*
 * Boss-style AI that picks a spell, a dash or a melee attack each time AutoDecision runs, then
 * carries out movement in DecisionAction using three flags. MoveStart, MoveToOut and MoveToRight
 * only set state. DecisionAction moves toward targetPosition or an EdgePoint on each call, and on
 * arrival clears the flag and fires an animator trigger. AttackTimer runs the spell cooldown every
 * Update.
 */
using UnityEngine;

public class AIPolnareff : AI
{
    [Header("Polnareff")]
    public GameObject DashEffect;
    /// <summary>
    /// EdgePoint[0] and [1] bound the dash in x, and [1] and [2] are the destinations of the
    /// right-edge walk and the exit path.
    /// </summary>
    public GameObject[] EdgePoint;

    bool moving = false;
    bool moveToOut = false;
    bool moveToRight = false;

    /// <summary>
    /// Dash destination chosen by MoveStart; y stays at the height the dash started from.
    /// </summary>
    Vector2 targetPosition = Vector2.zero;

    public override void Awake()
    {
        base.Awake();
        GetShootComponent();
    }

    public override void Update()
    {
        base.Update();
        AttackTimer();
    }

    protected void AttackTimer()
    {
        // Counts down in seconds. The else branch snaps a negative remainder to exactly 0 one
        // frame after crossing, which the == 0 test in AutoDecision needs.
        if (attackTimer[0] > 0)
        {
            attackTimer[0] -= Time.deltaTime;
        }
        else
        {
            attackTimer[0] = 0;
        }
    }

    public override void AutoDecision()
    {
        decision = Decision.Action;

        // The spell only comes off cooldown once health is below 32. Otherwise the AI walks in
        // when the target is more than 5 units away in x, and attacks when it is closer.
        if (attackTimer[0] == 0 & CurrentHealth < 32)
        {
            attackTimer[0] = attackSpeed[0];
            SetTriggerSpell();
        }
        else if (DistanceX(AlertTarget.transform.position) > 5)
        {
            SetTriggerMove();
            LookAtVector2(targetPosition);
        }
        else SetTriggerAttack();
    }

    /// <summary>
    /// Checked in priority order, so only one movement runs per frame: the exit path, then the walk
    /// to the right edge, then the dash to targetPosition.
    /// </summary>
    public override void DecisionAction()
    {
        if (moveToOut)
        {
            LookAtTarget(EdgePoint[0]);

            MoveTowardsVector2(EdgePoint[2].transform.position, 1.5f);

            if (DistanceXY(EdgePoint[2].transform.position) == 0)
            {
                moveToOut = false;

                SetTriggerShoot();
            }
        }
        else if(moveToRight)
        {
            LookAtTarget(EdgePoint[1]);

            MoveTowardsVector2(EdgePoint[1].transform.position, 1.5f);

            if (DistanceXY(EdgePoint[1].transform.position) == 0)
            {
                moveToRight = false;

                SetTriggerIdle();
            }
        }
        else if (moving)
        {
            MoveTowardsVector2(targetPosition, 1);
              
            if (DistanceXY(targetPosition) == 0)
            {
                SetTriggerIdle();

                moving = false;
            }
        }
        else if (AlertTarget != null) LookAtTarget(AlertTarget);
    }

    void MoveStart()
    {
        float dashX;

        // Tests whether the target lies on the side being faced, where a positive x offset matches
        // facing right. Facing right at x 0 with the target at x 4 gives dashX 7, past the target;
        // with the target behind, the dash goes 3 units ahead instead.
        if (((AlertTarget.transform.position.x - transform.position.x) > 0) == isFacingRight)
        {
            dashX = isFacingRight ? AlertTarget.transform.position.x + 3 : AlertTarget.transform.position.x - 3;
        }
        else
        {
            dashX = isFacingRight ? transform.position.x + 3 : transform.position.x - 3;
        }

        // Keeps the dash between the left and right edge points; a right edge at x 6 turns 7 into
        // 6.
        dashX = Mathf.Clamp(dashX, EdgePoint[0].transform.position.x, EdgePoint[1].transform.position.x);
        targetPosition = new Vector2(dashX, transform.position.y);

        moving = true;

        Vector2 effectPosition = new Vector2(transform.position.x, transform.position.y - 0.5f);
        Instantiate(DashEffect, effectPosition, transform.rotation);
    }

    void MoveToOut()
    {
        moveToOut = true;
    }

    void MoveToRight()
    {
        moveToRight = true;
    }

    void Shoot0()
    {
        Shoot(0, null);
    }

    void Shoot1()
    {
        Shoot(1, null);
    }

    void Shoot2()
    {
        Shoot(2, null);
    }
}
