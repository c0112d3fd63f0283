/*
 * Patrols with turning while StartingCondition holds, and starts the shoot animation each time its
 * timer reaches zero. Shoot0, Shoot1 and Shoot2 fire attacks 0, 1 and 2 at the player.
 */
using UnityEngine;

public class AIPatrolPostBox : AIPatrol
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
	private void Shoot1() => Shoot(1, AlertTarget);
	private void Shoot2() => Shoot(2, AlertTarget);
}
