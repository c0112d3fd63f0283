/*
 * Patrols without turning while StartingCondition holds, firing attacks 0 and 1 on separate timers
 * whenever each reaches zero. When the condition fails, it neither moves nor fires.
 */
using UnityEngine;

public class AIPatrolCorsair : AIPatrol
{
	public override void Awake()
	{
		base.Awake();
		GetShootComponent();
	}
	public override void Update()
	{
		base.Update();
		AttackTimer2();
	}
	public override void AutoDecision()
	{
		decision = Decision.Action;
		if (StartingCondition()) moving = true;
		else moving = false;
	}
	public override void DecisionAction()
	{
		if (moving)
		{
			Patrol(false);
			if (attackTimer[0] == 0)
			{
				attackTimer[0] = attackSpeed[0];
				Shoot(0, AlertTarget);
			}
			if (attackTimer[1] == 0)
			{
				attackTimer[1] = attackSpeed[1];
				Shoot(1, AlertTarget);
			}
		}
	}
}
