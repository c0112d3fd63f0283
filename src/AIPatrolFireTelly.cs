/*
 * Patrols with turning while StartingCondition holds, and starts the shoot animation whenever its
 * single timer reaches zero. Shoot0 fires attack 0 at the player.
 */
using UnityEngine;

public class AIPatrolFireTelly : AIPatrol
{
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
		if (StartingCondition()) moving = true;
		else moving = false;
	}
	public override void DecisionAction()
	{
		if (moving)
		{
			Patrol(true);
			if (attackTimer[0] == 0)
			{
				attackTimer[0] = attackSpeed[0];
				SetTriggerShoot();
			}
		}
	}
	private void Shoot0() => Shoot(0, AlertTarget);
}
