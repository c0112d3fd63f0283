/*
 * Mana pool and shared cooldown for player attacks, with cost and attackSpeed indexed by the
 * attack action. AbleToAttack checks both, and CostToAttack spends mana, redraws mpSlider and
 * starts the cooldown. Mana refills by 1 each manaRegen seconds, and the attack methods only
 * forward to playerStand.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    public UISlider mpSlider;
    public PlayerStand playerStand;

    [Header("Data")]
    public int maxValue;
    public int value;
    public int[] cost;
    public float[] attackSpeed;

    float attackTimer;

    public float manaRegen;
    float manaTimer;

    void Start()
    {
        value = maxValue;

        mpSlider.UpdateSlider(maxValue, value);
    }

    void Update()
    {
        AttackTimer();
        ManaTimer();

        // ManaTimer snaps the timer to exactly 0, so with manaRegen 2 one point returns about
        // every 2 seconds; the timer restarts even while mana is full.
        if(manaTimer == 0)
        {
            manaTimer = manaRegen;

            Heal(1);
        }
    }

    void AttackTimer()
    {
        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
        }
        else
        {
            attackTimer = 0;
        }
    }

    void ManaTimer()
    {
        if (manaTimer > 0)
        {
            manaTimer -= Time.deltaTime;
        }
        else
        {
            manaTimer = 0;
        }
    }

    public void Heal(int p)
    {
        // Full mana returns before the slider update; otherwise the result is clamped to
        // 0..maxValue.
        if (value == maxValue) return;

        value += p;
        value = Mathf.Clamp(value, 0, maxValue);

        mpSlider.UpdateSlider(maxValue, value);
    }

    public bool AbleToAttack(int attackAction)
    {
        // Any running cooldown blocks every action, since one timer serves them all.
        if (attackTimer != 0) return false;

        if(value < cost[attackAction]) return false;

        return true;
    }

    public void CostToAttack(int attackAction)
    {
        value -= cost[attackAction];

        mpSlider.UpdateSlider(maxValue, value);

        // The cooldown length depends on the action just used.
        attackTimer = attackSpeed[attackAction];
    }

    public void Attack(bool isFacingRight)
    {
        playerStand.SetTriggerAttack(isFacingRight);
    }

    public void MoveAttack(bool isFacingRight)
    {
        playerStand.SetTriggerMoveAttack(isFacingRight);
    }

    public void JumpAttack(bool isFacingRight)
    {
        playerStand.SetTriggerJumpAttack(isFacingRight);
    }

    public void JumpJump(bool isFacingRight)
    {
        playerStand.SetTriggerJumpJump(isFacingRight);
    }

    public void Spell(bool isFacingRight)
    {
        playerStand.SetTriggerSpell(isFacingRight);
    }
}
