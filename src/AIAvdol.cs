/*
 * Boss that cycles through a shot, a short dash and a jump attack, switching to a fire-ring run
 * when health is below 32 and attackTimer[0] has reached 0. AutoDecision only sets animation
 * triggers and targets. DecisionAction then moves the boss each frame, giving fireRing priority
 * over jumpAttack over attackMove. StartFireRing begins a run, and FireRingCount0 closes each
 * pass, stopping after three.
 */
using UnityEngine;

public class AIAvdol : AI
{
	[Header("Avdol")]
	public GameObject[] EdgePoint;
	int state;

	bool attackMove;
	Vector2 attackV2;

	bool jumpAttack;
	int jumpAttackStep;
	Vector2 jumpAttackV2;
	Vector2 jumpAttackLandV2;

	bool fireRing;
	int fireRingStep;
	int fireRingTimes;
	Vector2 targetPosition;
	bool initLeft;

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

	//Auto/Action
	public override void AutoDecision()
	{
		base.AutoDecision();

		decision = Decision.Action;

		// Low health with a ready timer takes priority and restarts the cooldown from
		// attackSpeed[0]; otherwise state cycles from 0 to 1 to 2 and back to 0.
		if (CurrentHealth < 32 && attackTimer[0] == 0)
		{
			attackTimer[0] = attackSpeed[0];

			SetTriggerSpell2();
		}
		else
		{
			if (state == 0)
			{
				SetTriggerShoot();
				state = 1;
			}
			else if (state == 1)
			{
				SetTriggerAttack();

				// The dash target is 2 units ahead at the same height; for example, x 10 facing
				// left gives x 8.
				float targetX = isFacingRight ? transform.position.x + 2 : transform.position.x - 2;
				attackV2 = new Vector2(targetX, gameObject.transform.position.y);
				LookAtVector2(attackV2);
				attackMove = true;
				state = 2;
			}
			else if (state == 2)
			{
				float targetX = isFacingRight ? transform.position.x + 5 : transform.position.x - 5;
				jumpAttackV2 = new Vector2(targetX, gameObject.transform.position.y + 6);


				// The landing point is 10 units ahead; if it falls outside EdgePoint[0] to
				// EdgePoint[1], the jump is skipped but state still returns to 0.
				targetX = isFacingRight ? transform.position.x + 10 : transform.position.x - 10;
				jumpAttackLandV2 = new Vector2(targetX, gameObject.transform.position.y);

				if (targetX < EdgePoint[0].transform.position.x || targetX > EdgePoint[1].transform.position.x)
				{
					state = 0;
				}
				else
				{
					SetTriggerJump();
					LookAtVector2(jumpAttackV2);
					jumpAttack = true;
					state = 0;
				}
			}
		}
	}

	public override void DecisionAction()
	{
		if (fireRing)
		{
			if (fireRingStep == 0)
			{
				MoveTowardsVector2(EdgePoint[2].transform.position, 1.2f);

				// MoveTowards stops exactly on the target, so the equality test ends each leg.
				if (DistanceXY(EdgePoint[2].transform.position) == 0)
				{
					// When initLeft is set, passes 0 and 2 head to EdgePoint[0] and pass 1 to
					// EdgePoint[1]; otherwise it is the reverse.
					if (initLeft && fireRingTimes == 0)
					{
						targetPosition = EdgePoint[0].transform.position;
					}
					else if (initLeft && fireRingTimes == 2)
					{
						targetPosition = EdgePoint[0].transform.position;
					}
					else if (!initLeft && fireRingTimes == 1)
					{
						targetPosition = EdgePoint[0].transform.position;
					}
					else
					{
						targetPosition = EdgePoint[1].transform.position;
					}

					LookAtVector2(targetPosition);
					fireRingStep = 1;
				}
			}
			else if (fireRingStep == 1)
			{
				MoveTowardsVector2(targetPosition, 1.2f);

				if (DistanceXY(targetPosition) == 0)
				{
					fireRingStep = 2;
				}
			}
			else if (fireRingStep == 2)
			{
				// Step 3 has no branch, so the boss waits until FireRingCount0 resets the step to
				// 0 for the next pass.
				fireRingStep = 3;
				Turnaround();
				SetTriggerShoot2();
			}
		}
		else if (jumpAttack)
		{
			if (jumpAttackStep == 0)
			{
				MoveTowardsVector2(jumpAttackV2, 1.2f);

				if (DistanceXY(jumpAttackV2) == 0)
				{
					jumpAttackStep = 1;
					LookAtVector2(jumpAttackLandV2);
					SetTriggerJumpAttack();
				}
			}
			else if (jumpAttackStep == 1)
			{
				MoveTowardsVector2(jumpAttackLandV2, 1.2f);

				if (DistanceXY(jumpAttackLandV2) == 0)
				{
					jumpAttackStep = 0;
					jumpAttack = false;
					SetTriggerIdle();
				}
			}
		}
		else if (attackMove)
		{
			MoveTowardsVector2(attackV2, 1f);
			if (DistanceXY(attackV2) == 0)
			{
				attackMove = false;
			}
		}
		else
		{
			if (AlertTarget != null)
			{
				LookAtTarget(AlertTarget);
			}
		}
	}

	void Shoot0()
	{
		Shoot(0, null);
	}

	void Shoot1()
	{
		Shoot(1, null);
	}

	void Shoot2()
	{
		Shoot(2, null);
	}

	void StartFireRing()
	{
		float toLeftEdge = Mathf.Abs(transform.position.x - EdgePoint[0].transform.position.x);
		float toRightEdge = Mathf.Abs(transform.position.x - EdgePoint[1].transform.position.x);

		// initLeft is true when the boss is farther from EdgePoint[0] than from EdgePoint[1].
		initLeft = toLeftEdge > toRightEdge;

		LookAtVector2(EdgePoint[2].transform.position);

		fireRing = true;
	}

	void FireRingCount0()
	{
		fireRingTimes++;

		// After the third pass the ring stops and the counter resets, so the next fire ring starts
		// again from pass 0.
		if (fireRingTimes == 3)
		{
			fireRing = false;
			fireRingTimes = 0;
			SetTriggerIdle();
		}

		fireRingStep = 0;
	}
}
