/*
 * Patrols with turning while StartingCondition holds, and does nothing in DecisionAction
 * otherwise.
 */
using UnityEngine;

public class AIPatrolSpider : AIPatrol
{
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
		}
	}
}
