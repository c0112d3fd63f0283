/*
 * Shared back-and-forth patrol for derived enemies. The first leg goes to the start position;
 * after that, each arrival sets the next target PatrolV2 forward or back from where the enemy
 * stands.
 */
using UnityEngine;

public class AIPatrol : AI
{
	[Header("AIPatrol")]
	public Vector2 PatrolV2;
	protected Vector2 targetPosition;
	protected bool moveToA = true;
	protected bool moving;
	public Vector2 FacingV2;

	public override void Awake()
	{
		base.Awake();
		GetInitPosition();
		targetPosition = initPosition;
	}
	protected void Patrol(bool turn)
	{
		MoveTowardsVector2(targetPosition, 1f);
		if (DistanceXY(targetPosition) == 0)
		{
			// Example: with PatrolV2 (4, 0), starting at (0, 0) targets (4, 0), then (0, 0).
			// FacingV2 (1, 0) while facing right adds 1, giving (5, 0).
			int multi = moveToA ? 1 : -1;
			targetPosition = new Vector2(transform.position.x + multi * PatrolV2.x, transform.position.y + multi * PatrolV2.y);
			if (FacingV2.x != 0 || FacingV2.y != 0)
			{
				int faceDir = isFacingRight ? 1 : -1;
				targetPosition = new Vector2(transform.position.x + multi * PatrolV2.x + faceDir * FacingV2.x, transform.position.y + multi * PatrolV2.y + faceDir * FacingV2.y);
			}
			if (turn) LookAtVector2(targetPosition);
			moveToA = !moveToA;
		}
	}
}
