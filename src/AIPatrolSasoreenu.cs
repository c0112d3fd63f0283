/*
 * Burrows and resurfaces around its start position. When more than 12 units from the player on x
 * it digs 3 units below the start height. When nearer, it walks toward the player within its
 * patrol range and then digs in. Once underground, it rises again if the player comes within 12
 * units, and far away it stays down. AutoDecision picks a target and sets a flag; DecisionAction
 * serves the first set flag in the order underground, target, ground.
 */
using UnityEngine;

public class AIPatrolSasoreenu : AIPatrol
{
	private bool underground;
	private bool moveToUnderground;
	private Vector2 UndergroundV2;
	private bool moveToTarget;
	private Vector2 TargetV2;
	private bool moveToGround;
	private Vector2 GroundV2;

	public override void AutoDecision()
	{
		decision = Decision.Action;
		if (DistanceX(AlertTarget.transform.position) > 12 && !underground)
		{
			SetTriggerAttack();
			UndergroundV2 = new Vector2(transform.position.x, initPosition.y - 3.0f);
			LookAtVector2(UndergroundV2);
			moveToUnderground = true;
		}
		else if (DistanceX(AlertTarget.transform.position) <= 12 && !underground)
		{
			SetTriggerMove();
			// The walk stays between initPosition.x + PatrolV2.x and initPosition.x. Example:
			// start x 10, PatrolV2.x -6 and player x 2 clamp to 4.
			float clampX = Mathf.Clamp(AlertTarget.transform.position.x, initPosition.x + PatrolV2.x, initPosition.x);
			TargetV2 = new Vector2(clampX, transform.position.y);
			LookAtVector2(TargetV2);
			moveToTarget = true;
		}
		else if (DistanceX(AlertTarget.transform.position) <= 12 && underground)
		{
			SetTriggerAttack();
			GroundV2 = new Vector2(transform.position.x, initPosition.y);
			LookAtVector2(GroundV2);
			moveToGround = true;
		}
	}
	public override void DecisionAction()
	{
		if (moveToUnderground)
		{
			MoveTowardsVector2(UndergroundV2, 0.5f);
			if (DistanceXY(UndergroundV2) == 0)
			{
				underground = true;
				moveToUnderground = false;
				SetTriggerIdle();
			}
		}
		else if (moveToTarget)
		{
			MoveTowardsVector2(TargetV2, 1f);
			if (DistanceXY(TargetV2) == 0)
			{
				moveToTarget = false;
				SetTriggerAttack();
				UndergroundV2 = new Vector2(transform.position.x, transform.position.y - 3.0f);
				LookAtVector2(UndergroundV2);
				moveToUnderground = true;
			}
		}
		else if (moveToGround)
		{
			MoveTowardsVector2(GroundV2, 0.5f);
			if (DistanceXY(GroundV2) == 0)
			{
				underground = false;
				moveToGround = false;
				SetTriggerIdle();
			}
		}
	}
}
