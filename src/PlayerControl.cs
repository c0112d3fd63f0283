/*
 * Player controller built on Unit. Each Update first refreshes the ground state, then, while
 * control is true, reads InputManager for walking, jumping, the B attack and the C spell. Attacks
 * go through PlayerWeapon, which checks mana and cooldown before CostToAttack spends them, and the
 * stand animates the move. ReleaseControl, BeTheWorld and ControlTrue switch input handling off
 * and back on, and dying calls LevelManager.Lose.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : Unit
{
    [Header("PlayerControl")]
    public float jumpVelocity = 20;
    public float airJumpVelocity = 10;
    /// <summary>
    /// Counted in Update calls, not seconds. Ground refills it every grounded frame and lowers it
    /// by one per airborne frame.
    /// </summary>
    public int graceJumpTime = 25;

    bool moving = false;
    bool grounded = false;
    bool preGrounded;
    public Transform[] groundCheck;
    public AudioClip groundSfx;

    /// <summary>
    /// One extra mid-air jump, given back on each landing.
    /// </summary>
    bool airJump = false;
    int graceTimer;

    public float spellReleaseControl = 0.6f;
    bool control = true;

    //PlayerEquipment
    public AudioClip getItemSfx;

    //Component
    public PlayerWeapon playerWeapon;
    InputManager inputManager;

    public override void Awake()
    {
        base.Awake();

        inputManager = GameObject.Find("Control").GetComponent<InputManager>();
    }

    void Update()
    {
        // Runs before input so jumps and attacks see this frame's grounded and graceTimer values.
        Ground();

        if (control)
        {  
            HorizontalMovement();
            VerticalMovement();
            BButtonDown();
            CButtonDown();
        } 
    }
        
    void HorizontalMovement()
    {
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            Move(-1);
            Direction(1);
        }
        // Checked after left, so holding both arrows ends with rightward velocity and facing.
        if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            Move(1);
            Direction(0);
        }
        if (inputManager.ArrowLeft == 0 && inputManager.ArrowRight == 0)
        {
            Move(0);
        }
    }

    void VerticalMovement()
    {
        if (inputManager.AButton == InputManager.ButtonStates.ButtonDown)
        {
            // With graceJumpTime 25 the timer reads 24 on the first frame off a ledge, so a normal
            // jump stays allowed for 24 airborne frames. Zeroing it stops the grace from granting
            // a second ground jump.
            if (grounded || graceTimer > 0)
            {
                body2D.velocity = new Vector2(body2D.velocity.x, jumpVelocity);
                graceTimer = 0;
            }
            else if (airJump)
            {
                SetTriggerJumpJump();
                body2D.velocity = new Vector2(body2D.velocity.x, airJumpVelocity);
                airJump = false;

                // The air jump happens whatever the weapon check says; the JumpJump stand attack
                // only follows when mana and cooldown allow.
                if (playerWeapon.AbleToAttack((int)AttackAction.JumpJump))
                {
                    playerWeapon.CostToAttack((int)AttackAction.JumpJump);

                    playerWeapon.JumpJump(isFacingRight);
                }
            }                 
        }
        else if (inputManager.AButton == InputManager.ButtonStates.ButtonUp)
        {
            // Releasing jump while rising drops vertical speed to 0, so a short press gives a
            // lower jump.
            if (body2D.velocity.y>0)
            {
                body2D.velocity = new Vector2(body2D.velocity.x, 0f);
            }
        }
    }

    void BButtonDown()
    {
        if (inputManager.BButton == InputManager.ButtonStates.ButtonDown)
        {
            // Grounded and walking picks the move attack, grounded and still picks the plain
            // attack, and airborne picks the jump attack.
            if(grounded && moving)
            {
                if (playerWeapon.AbleToAttack((int)AttackAction.MoveAttack))
                {
                    playerWeapon.CostToAttack((int)AttackAction.MoveAttack);

                    playerWeapon.MoveAttack(isFacingRight);
                }
            }
            else if (grounded)
            {
                if (playerWeapon.AbleToAttack((int)AttackAction.Attack))
                {
                    playerWeapon.CostToAttack((int)AttackAction.Attack);
                    SetTriggerAttack();
                    playerWeapon.Attack(isFacingRight);
                }
            }
            else
            {
                if (playerWeapon.AbleToAttack((int)AttackAction.JumpAttack))
                {
                    playerWeapon.CostToAttack((int)AttackAction.JumpAttack);
                    SetTriggerJumpAttack();
                    playerWeapon.JumpAttack(isFacingRight);
                }
            }
        }
    }

    void CButtonDown()
    {
        if (inputManager.CButton == InputManager.ButtonStates.ButtonDown)
        {
            if (grounded)
            {
                if (playerWeapon.AbleToAttack((int)AttackAction.Spell))
                {
                    playerWeapon.CostToAttack((int)AttackAction.Spell);
                    SetTriggerSpell();
                    playerWeapon.Spell(isFacingRight);
                    // Input is locked for spellReleaseControl seconds, and DamageEnabled is
                    // started with 0.1 s more: 0.6 gives control back at 0.6 s and passes 0.7.
                    ReleaseControl(spellReleaseControl);
                    InvulnerableTrue();
                    StartCoroutine(DamageEnabled(spellReleaseControl + 0.1f));
                }
            }
        }
    }

    /// <summary>
    /// Undoes both ControlFlase and BeTheWorld by restoring a dynamic body and normal animator
    /// speed.
    /// </summary>
    public void ControlTrue()
    {
        control = true;
        body2D.bodyType = RigidbodyType2D.Dynamic;
        animator.speed = 1;
    }

    public void ControlFlase()
    {
        control = false;
        body2D.velocity = Vector2.zero;
        Move(0);
    }

    /// <summary>
    /// Freezes the player completely with a kinematic body and a paused animator; only ControlTrue
    /// brings it back.
    /// </summary>
    public void BeTheWorld()
    {
        control = false;
        body2D.velocity = Vector2.zero;
        Move(0);
        body2D.bodyType = RigidbodyType2D.Kinematic;
        animator.speed = 0;
    }

    public override void ReleaseControl(float controlTrue)
    {
        ControlFlase();

        // Each call starts its own coroutine, so with overlapping calls the first to finish turns
        // control back on.
        StartCoroutine(RestoreControlAfter(controlTrue));
    }

    IEnumerator RestoreControlAfter(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Skipped after death so a pending restore does not give a dead player input again.
        if(!death) ControlTrue();
    }

    public override void Death()
    {
        base.Death();

        GameObject.Find("LevelManager").GetComponent<LevelManager>().Lose();
    }

    void Move(int i)
    {
        // i is -1, 0 or 1; the x velocity becomes i times moveSpeed and vertical velocity is kept.
        moving = i != 0;
        body2D.velocity = new Vector2(i * moveSpeed, body2D.velocity.y);

        SetFloatMove(i);
    }
    void Direction(int i)
    {
        // 0 faces right with no rotation; 1 turns 180 degrees about Y to face left.
        transform.rotation = Quaternion.Euler(new Vector3(0, 180 * i, 0));
        isFacingRight = i == 0;
    }

    void Ground()
    {
        // Grounded if either line from the player's position to a groundCheck point crosses the
        // Platforms layer.
        grounded = Physics2D.Linecast(transform.position, groundCheck[0].position, 1 << LayerMask.NameToLayer("Platforms")) || Physics2D.Linecast(transform.position, groundCheck[1].position, 1 << LayerMask.NameToLayer("Platforms"));

        SetBoolGrounded(grounded);

        // Only the landing frame plays the sound and restores the air jump, which is why
        // preGrounded is updated after this test.
        if (grounded && !preGrounded)
        {
            soundManager.PlaySE(groundSfx, transform.position, false);
            airJump = true;
        }

        preGrounded = grounded;

        if (grounded)
        {
            graceTimer = graceJumpTime;         
        }
        else
        {
            graceTimer--;
        }
    }

    ////獲得道具  音效
    public void GetItemPlaySE()
    {
        soundManager.PlaySE(getItemSfx, transform.position, false);
    }
}
