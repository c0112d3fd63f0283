/*
 * Drives a boss that first casts its web. After that, below 32 health and off cooldown, it leaps
 * to EdgePoint[0] for a second shot; otherwise it jumps to a random spot beside the player and
 * shoots. AutoDecision sets a target and a flag, and DecisionAction moves until exact arrival,
 * faces the player and triggers the shot.
 */
using UnityEngine;

public class AIKakyoin : AI
{
	[Header("Kakyoin")]
	public GameObject[] EdgePoint;
	public GameObject EmeraldWeb;
	private bool spell;
	private bool jumpShoot;
	private Vector2 jumpShootV2;
	private bool shoot2;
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
	public override void AutoDecision()
	{
		base.AutoDecision();
		decision = Decision.Action;
		if (!spell)
		{
			LookAtTarget(AlertTarget);
			SetTriggerSpell();
			spell = true;
		}
		else if (CurrentHealth < 32 && attackTimer[0] == 0)
		{
			attackTimer[0] = attackSpeed[0];
			SetTriggerJump();
			LookAtTarget(EdgePoint[0]);
			shoot2 = true;
		}
		else
		{
			float jumpShootX, jumpShootY;
			// With int arguments the upper bound is exclusive, so the x offset is 3, 4 or 5 and
			// the y offsets are 1 up or 2 down. Example: player x 10, boss x 4 and offset 4 give
			// 14, which is cut to EdgePoint[3].x if it lies beyond. EdgePoint[1].y is the lowest
			// height allowed.
			if (AlertTarget.transform.position.x > transform.position.x)
			{
				jumpShootX = AlertTarget.transform.position.x + Random.Range(3, 6);
				if (jumpShootX > EdgePoint[3].transform.position.x) jumpShootX = EdgePoint[3].transform.position.x;
			}
			else
			{
				jumpShootX = AlertTarget.transform.position.x - Random.Range(3, 6);
				if (jumpShootX < EdgePoint[2].transform.position.x) jumpShootX = EdgePoint[2].transform.position.x;
			}
			if (DistanceY(AlertTarget.transform.position) < 3)
			{
				jumpShootY = transform.position.y + Random.Range(1, 2);
				if (jumpShootY < EdgePoint[1].transform.position.y) jumpShootY = EdgePoint[1].transform.position.y;
			}
			else
			{
				jumpShootY = transform.position.y - Random.Range(2, 3);
				if (jumpShootY < EdgePoint[1].transform.position.y) jumpShootY = EdgePoint[1].transform.position.y;
			}
			jumpShootV2 = new Vector2(jumpShootX, jumpShootY);
			LookAtVector2(jumpShootV2);
			SetTriggerJump();
			jumpShoot = true;
		}
	}
	public override void DecisionAction()
	{
		if (shoot2)
		{
			MoveTowardsVector2(EdgePoint[0].transform.position, 2f);
			if (DistanceXY(EdgePoint[0].transform.position) == 0)
			{
				LookAtTarget(AlertTarget);
				SetTriggerShoot2();
				shoot2 = false;
			}
		}
		// This is not an else branch: if both flags are set, both moves run in the same call.
		if (jumpShoot)
		{
			MoveTowardsVector2(jumpShootV2, 1.5f);
			if (DistanceXY(jumpShootV2) == 0)
			{
				LookAtTarget(AlertTarget);
				SetTriggerShoot();
				jumpShoot = false;
			}
		}
	}
	public override void Death()
	{
		base.Death();
		EmeraldWeb.SetActive(false);
	}
	private void Spell() => EmeraldWeb.SetActive(true);
	private void Shoot() => Shoot(0, AlertTarget);
	private void Shoot2() => Shoot(1, AlertTarget);
}
