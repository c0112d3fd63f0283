/*
 * Stand with melee hitboxes and projectile guns. Each Anim...0 method empties a Damager's hit list
 * and activates it, and the matching Anim...1 method deactivates it, so every swing can hit each
 * target once. The JumpJumpArt and spell methods fire Shoot guns by index.
 */
using UnityEngine;

public class StandStarP : PlayerStand
{
    //Attack
    public Damager damagerAttack;
    public Damager damagerMoveAttack;
    public Damager damagerJumpAttack;
    public Damager damagerJumpJump;    

    public void AnimAttack0()
    {
        // Clearing before activation lets targets struck by the previous swing be hit again.
        damagerAttack.UnitsListClear();
        damagerAttack.gameObject.SetActive(true);
    }

    public void AnimAttack1()
    {
        damagerAttack.gameObject.SetActive(false);
    }

    public void AnimMoveAttack0()
    {
        damagerMoveAttack.UnitsListClear();
        damagerMoveAttack.gameObject.SetActive(true);
    }

    public void AnimMoveAttack1()
    {
        damagerMoveAttack.gameObject.SetActive(false);
    }

    public void AnimJumpAttack0()
    {
        damagerJumpAttack.UnitsListClear();
        damagerJumpAttack.gameObject.SetActive(true);
    }

    public void AnimJumpAttack1()
    {
        damagerJumpAttack.gameObject.SetActive(false);
    }

    public void AnimJumpJump0()
    {
        damagerJumpJump.UnitsListClear();
        damagerJumpJump.gameObject.SetActive(true);
    }

    public void AnimJumpJump1()
    {
        damagerJumpJump.gameObject.SetActive(false);
    }

    public void AnimJumpJumpArt()
    {
        // Gun 3 always uses its unmirrored angle, whatever the facing.
        shoot.StartShoot(3, true, null);
    }

    //Spell
    public void AnimSpell0()
    {
        shoot.StartShoot(0, IsFacingRight, null);
    }

    public void AnimSpell1()
    {
        shoot.StartShoot(1, IsFacingRight, null);
    }

    public void AnimSpell2()
    {
        shoot.StartShoot(2, IsFacingRight, null);
    }
}
