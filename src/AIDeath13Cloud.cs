/*
 * Moves a spawned cloud once toward the player, held within 2 units either side of its spawn and 1
 * to 3 units below it, then stops and triggers its attack.
 */
using UnityEngine;

public class AIDeath13Cloud : AI
{
	private bool moving = true;
	private Vector2 targetPosition;

	public override void Awake()
	{
		base.Awake();
		GetShootComponent();
		// Example: spawn (0, 10) and player (5, 0) give target (2, 7).
		float clampX = Mathf.Clamp(AlertTarget.transform.position.x, transform.position.x - 2.0f, transform.position.x + 2.0f);
		float clampY = Mathf.Clamp(AlertTarget.transform.position.y, transform.position.y - 3.0f, transform.position.y - 1.0f);
		targetPosition = new Vector2(clampX, clampY);
	}
	public override void DecisionAction()
	{
		if (moving)
		{
			MoveTowardsVector2(targetPosition, 1f);
			if (DistanceXY(targetPosition) == 0)
			{
				moving = false;
				SetTriggerAttack();
			}
		}
	}
	private void Shoot0() => Shoot(0, AlertTarget);
}
