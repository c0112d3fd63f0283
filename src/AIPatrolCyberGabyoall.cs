/*
 * Patrols with turning while StartingCondition holds, and triggers its move animation whenever the
 * player is within 2 units vertically.
 */
using UnityEngine;

public class AIPatrolCyberGabyoall : AIPatrol
{
	public override void AutoDecision()
	{
		decision = Decision.Action;
		if (StartingCondition()) moving = true;
		else moving = false;
		if (DistanceY(AlertTarget.transform.position) < 2) SetTriggerMove();
	}
	public override void DecisionAction()
	{
		if (moving)
		{
			Patrol(true);
		}
	}
}
