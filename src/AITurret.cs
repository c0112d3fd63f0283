/*
 * Turret AI that fires gun 0 at AlertTarget whenever a decision finds its first cooldown at zero,
 * optionally turning toward the target first.
 */
using UnityEngine;

public class AITurret : AI
{
    [Header("AITurret")]
    public bool LookAtPlayer = true;

    public override void Awake()
    {
        base.Awake();
        GetShootComponent();
    }

    public override void Update()
    {
        base.Update();
        AttackTimer1();
    }

    public override void AutoDecision()
    {
        decision = Decision.Action;

        // No shot and no cooldown reset happen until StartingCondition passes.
        if (!StartingCondition()) return;

        if (attackTimer[0] == 0)
        {
            if (LookAtPlayer)
            {
                LookAtTarget(AlertTarget);
            }

            attackTimer[0] = attackSpeed[0];
            SetTriggerShoot();
        }  
    }

    public void Shoot0()
    {
        Shoot(0, AlertTarget);
    }
}
