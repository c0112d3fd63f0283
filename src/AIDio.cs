/*
 * Drives a boss that, on each decision, picks a dive, a spell, a move, a melee attack or a shot,
 * in that priority. The dive and the spell are gated by health and by their own countdowns.
 * DecisionAction then carries out the three-phase dive or a horizontal walk toward the player, or
 * else just faces the player.
 */
using UnityEngine;

public class AIDio : AI
{
    [Header("Dio")]
    public GameObject Spell2Effect;
    private Vector2 targetPosition = Vector2.zero;
	private bool moving = false;
	private bool Spell2;
	private int Spell2Step;
	private Vector2 Spell2V2;
    public override void Awake()
    {
        base.Awake();
        GetShootComponent();
    }
    public override void Update()
    {
        base.Update();
        AttackTimer();
    }
	/// <summary>
	/// Counts both cooldowns down. A timer that passes zero goes negative for one frame and is set
	/// to exactly 0 on the next, which the == 0 checks rely on.
	/// </summary>
	protected void AttackTimer()
	{
		if (attackTimer[0] > 0) attackTimer[0] -= Time.deltaTime;
		else attackTimer[0] = 0;
		if (attackTimer[1] > 0) attackTimer[1] -= Time.deltaTime;
		else attackTimer[1] = 0;
	}
	public override void AutoDecision()
	{
		base.AutoDecision();
		decision = Decision.Action;
		// Below 32 health the dive wins whenever its timer is ready. Being exactly 5 units away on
		// x, or 2 or more away on y, falls through to the shot.
		if (attackTimer[1] == 0 && CurrentHealth < 32)
		{
			attackTimer[1] = attackSpeed[1];
			Spell2V2 = new Vector2(transform.position.x, transform.position.y + 12);
			SetTriggerSpell2();
			Spell2 = true;
		}
		else if (attackTimer[0] == 0 && CurrentHealth < 64)
		{
			attackTimer[0] = attackSpeed[0];
			SetTriggerSpell();
		}
		else if (DistanceX(AlertTarget.transform.position) > 5 && DistanceY(AlertTarget.transform.position) < 2)
		{
			SetTriggerMove();
			targetPosition = new Vector2(AlertTarget.transform.position.x, gameObject.transform.position.y);
			LookAtVector2(targetPosition);
			moving = true;
		}
		else if (DistanceX(AlertTarget.transform.position) < 5 && DistanceY(AlertTarget.transform.position) < 2)
		{
			SetTriggerAttack();
		}
		else SetTriggerShoot();
	}
	public override void DecisionAction()
	{
		if (Spell2)
		{
			// Dive: rise 12 units, drift toward the player's x at speed 0.2 until within 1.5, then
			// drop 12 units from there, spawn the effect and reset.
			if (Spell2Step == 0)
			{
				MoveTowardsVector2(Spell2V2, 1f);
				if (DistanceXY(Spell2V2) == 0)
				{
					Spell2Step = 1;
				}
			}
			else if (Spell2Step == 1)
			{
				Spell2V2 = new Vector2(AlertTarget.transform.position.x, transform.position.y);
				MoveTowardsVector2(Spell2V2, 0.2f);
				if (DistanceXY(Spell2V2) < 1.5f)
				{
					Spell2V2 = new Vector2(transform.position.x, transform.position.y - 12);
					SetTriggerShoot2();
					Spell2Step = 2;
				}
			}
			else if (Spell2Step == 2)
			{
				MoveTowardsVector2(Spell2V2, 1.25f);
				if (DistanceXY(Spell2V2) == 0)
				{
					Instantiate(Spell2Effect, transform.position, transform.rotation);
					Spell2Step = 0;
					Spell2 = false;
					SetTriggerIdle();
				}
			}
		}
		else if (moving)
		{
			MoveTowardsVector2(targetPosition, 1f);
			if (DistanceXY(targetPosition) == 0)
			{
				SetTriggerIdle();
				moving = false;
			}
		}
		else if (AlertTarget != null)
			LookAtTarget(AlertTarget);
	}
	private void Shoot0() => Shoot(0, AlertTarget);
	private void Shoot1() => Shoot(1, AlertTarget);
	private void Shoot2() => Shoot(2, AlertTarget);
	private void Shoot3() => Shoot(3, AlertTarget);
	private void DioTheWorld()
	{
		TheWorld("Player");
	}
}
