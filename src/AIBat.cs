/*
 * Bat enemy that waits at its spawn point until the player is within 4 units horizontally and 6
 * vertically below it, then chases. DecisionAction checks the return home first, then the overhead
 * hop, then the chase.
 */
using UnityEngine;

public class AIBat : AI
{
	private bool moveToInitPosition;
	private bool moveToPlayer;

	private bool moveToOverhead;
	private Vector2 OverheadPosition;

	public override void Awake()
	{
		base.Awake();

		GetInitPosition();
	}

	public override void AutoDecision()
	{
		decision = Decision.Action;

		if (DistanceX(AlertTarget.transform.position) < 4 &&
			DistanceY(AlertTarget.transform.position) < 6 &&
			transform.position.y > AlertTarget.transform.position.y)
		{
			SetTriggerMove();
			moveToPlayer = true;
		}
	}

	public override void DecisionAction()
	{
		if (moveToInitPosition)
		{
			if (DistanceXY(initPosition) == 0)
			{
				moveToInitPosition = false;
				SetTriggerIdle();
			}
			else
			{
				MoveTowardsVector2(initPosition, 1f);
			}
		}
		else if (moveToOverhead)
		{
			if (DistanceXY(OverheadPosition) == 0)
			{
				moveToOverhead = false;
				moveToPlayer = true;
			}
			else
			{
				MoveTowardsVector2(OverheadPosition, 1f);
			}
		}
		else if (moveToPlayer)
		{
			// Straying more than 12 units from initPosition sends the bat home; coming within 0.5
			// of the player makes it rise to 4 units above the player before chasing again.
			if (DistanceXY(initPosition) > 12f)
			{
				moveToInitPosition = true;
				moveToPlayer = false;
			}
			else if (DistanceXY(AlertTarget.transform.position) < 0.5f)
			{
				OverheadPosition = new Vector2(AlertTarget.transform.position.x, AlertTarget.transform.position.y+4);
				moveToOverhead = true;
				moveToPlayer = false;
			}
			else
			{
				MoveTowardsVector2(AlertTarget.transform.position, 1f);
			}
		}
	}
}
