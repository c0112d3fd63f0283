/*
 * Runs a fire-ring cycle around five edge points, with EdgePoint[4] as the centre it faces and
 * shoots at. It moves to point 0 and shoots, then takes three legs whose targets depend on which
 * side of the centre it is on, and returns to shooting. fireRingStep holds the phase and moving
 * gates movement. AutoDecision, DecisionAction, ShootEnd and MoveTrue must therefore set both in
 * turn.
 */
using UnityEngine;

public class AIFirebird : AI
{
	[Header("Firebird")]
	public GameObject[] EdgePoint;
	private Vector2 targetPosition;
	private bool moving = false;
	private int fireRingStep = 0;
	private float movSpd = 1;
    public override void Awake()
    {
        base.Awake();
        GetShootComponent();
    }
	public override void AutoDecision()
	{
		decision = Decision.Action;
		if (fireRingStep == 0)
		{
			LookAtTarget(EdgePoint[4]);
			moving = true;
		}
		else if (fireRingStep == 1)
		{
			SetTriggerShoot();
			moving = false;
		}
	}
	public override void DecisionAction()
	{
		if (moving)
		{
			if (fireRingStep == 0)
			{
				MoveTowardsVector2(EdgePoint[0].transform.position, movSpd);
				if (DistanceXY(EdgePoint[0].transform.position) == 0)
				{
					moving = false;
					fireRingStep = 1;
				}
			}
			else if (fireRingStep == 2)
			{
				MoveTowardsVector2(targetPosition, movSpd);
				if (DistanceXY(targetPosition) == 0)
				{
					// moving is cleared here, so the faster step-3 leg starts only once MoveTrue
					// sets it again.
					moving = false;
					if (gameObject.transform.position.x > EdgePoint[4].transform.position.x) targetPosition = EdgePoint[2].transform.position;
					else targetPosition = EdgePoint[1].transform.position;
					movSpd = 2.0f;
					SetTriggerMove();
					fireRingStep = 3;
				}
			}
			else if (fireRingStep == 3)
			{
				MoveTowardsVector2(targetPosition, movSpd);
				if (DistanceXY(targetPosition) == 0)
				{
					LookAtTarget(EdgePoint[4]);
					if (gameObject.transform.position.x > EdgePoint[4].transform.position.x) targetPosition = EdgePoint[0].transform.position;
					else targetPosition = EdgePoint[3].transform.position;
					movSpd = 1.0f;
					SetTriggerIdle();
					fireRingStep = 4;
				}
			}
			else if (fireRingStep == 4)
			{
				MoveTowardsVector2(targetPosition, movSpd);
				if (DistanceXY(targetPosition) == 0)
				{
					moving = false;
					fireRingStep = 1;
				}
			}
		}
	}
	private void Shoot() => Shoot(0, EdgePoint[4]);
	private void ShootEnd()
	{
		// Each leg's target depends on the bird's side of the centre, tested at that moment. On
		// the right the choices are EdgePoint[1], then [2] at speed 2, then [0]; on the left they
		// are [2], [1], [3].
		if (gameObject.transform.position.x > EdgePoint[4].transform.position.x) targetPosition = EdgePoint[1].transform.position;
		else targetPosition = EdgePoint[2].transform.position;
		movSpd = 1.0f;
		moving = true;
		fireRingStep = 2;
	}
	private void MoveTrue() => moving = true;
}
