/*
 * Patrols with turning, and a Faller drops once when the player is within 2 units on x and up to
 * 10 units below. It then falls 20 units at multSpeed and destroys itself.
 */
using UnityEngine;

public class AIPatrolKoukerQ : AIPatrol
{
	[Header("Falling")]
	public bool Faller;
	private bool isFalling;
	public float multSpeed;
	public override void AutoDecision()
	{
		decision = Decision.Action;
		if (StartingCondition()) moving = true;
		else moving = false;
		// Example: enemy y 5 and player y -3 give -8, inside the 0 to -10 window.
		if (Faller && !isFalling && DistanceX(AlertTarget.transform.position) < 2 && AlertTarget.transform.position.y - transform.position.y < 0 && AlertTarget.transform.position.y - transform.position.y > -10)
		{
			SetTriggerAttack();
			targetPosition = new Vector2(transform.position.x, transform.position.y - 20.0f);
			isFalling = true;
		}
	}
	public override void DecisionAction()
	{
		if (isFalling)
		{
			MoveTowardsVector2(targetPosition, multSpeed);
			if (DistanceXY(targetPosition) == 0)
			{
				isFalling = false;
				Destroy(gameObject);
			}
		}
		// Patrol runs only when not falling, if moving is set.
		else if (moving)
		{
			Patrol(true);
		}
	}
}
