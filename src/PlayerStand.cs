/*
 * Base for the player's stand: each SetTrigger method stores the facing it is given and fires the
 * matching Animator trigger. Subclasses read IsFacingRight later in their Anim methods, so an
 * attack keeps the facing it started with.
 */
using UnityEngine;

public class PlayerStand : MonoBehaviour
{
    protected bool IsFacingRight;
    protected Animator animator;
    protected Shoot shoot;
    
    public void Awake()
    {
        // Animator and Shoot are taken from this same GameObject.
        animator = GetComponent<Animator>();
        shoot = GetComponent<Shoot>();
    }

    public void SetTriggerAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Attack");
    }

    public void SetTriggerMoveAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("MoveAttack");
    }

    public void SetTriggerJumpAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpAttack");
    }

    public void SetTriggerJumpJump(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpJump");
    }

    public void SetTriggerSpell(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Spell");
    }
}
