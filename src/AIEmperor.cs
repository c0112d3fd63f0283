/*
 * Moves a boss around a ten-step waypoint loop, teleporting between some points and pausing at
 * others to shoot. AnimShoot0 alternates between two shot patterns across calls.
 */
using UnityEngine;

public class AIEmperor : AI
{
	[Header("Emperor")]
	public Transform[] state1Points = new Transform[11];
	private int shootType;
	public Shoot[] emperor13Gunner = new Shoot[3];

	public override void Awake()
	{
		base.Awake();
		GetShootComponent();
		LookAtTarget(AlertTarget);
	}
	public override void AutoDecision()
	{
		base.AutoDecision();
		decision = Decision.Action;
		currentState = 1;
	}
	public override void DecisionAction()
	{
		if (currentState == 1)
		{
			MoveTowardsVector2(state1Points[state1Step].transform.position, 1f);
			if (DistanceXY(state1Points[state1Step].transform.position) == 0)
			{
				LookAtTarget(AlertTarget);
				// Steps 0 to 9 loop. Arriving at 2 or 7 teleports to 3 or 8. Arriving at 0 or 5
				// switches to state 2 and shoots, and movement waits until currentState is 1
				// again, which AutoDecision and AnimJump both set.
				if (state1Step == 9) state1Step = 0;
				else if (state1Step == 2 || state1Step == 7)
				{
					state1Step++;
					transform.position = state1Points[state1Step].transform.position;
				}
				else if (state1Step == 0 || state1Step == 5)
				{
					state1Step++;
					currentState = 2;
					SetTriggerShoot();
				}
				else state1Step++;
			}
		}
	}
	private void AnimShoot0()
	{
		// Cycles 0 to 5: the first three calls fire attack 0; the next three fire attack 1 and
		// start all three gunners.
		if (shootType == 6) shootType = 0;
		if (shootType < 3)
		{
			Shoot(0, AlertTarget);
			shootType++;
		}
		else if (shootType < 6)
		{
			Shoot(1, AlertTarget);
			shootType++;
			emperor13Gunner[0].StartShoot(0, true);
			emperor13Gunner[1].StartShoot(0, true);
			emperor13Gunner[2].StartShoot(0, true);
		}
	}
	private void AnimJump()
	{
		currentState = 1;
	}
}
