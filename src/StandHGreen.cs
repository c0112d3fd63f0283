/*
 * Stand whose Anim methods fire the Shoot component's guns by index, aimed with the facing stored
 * when the attack was triggered. The spell spawns two objects placed relative to the main camera.
 */
using UnityEngine;

public class StandHGreen : PlayerStand
{
    //Spell
    public GameObject HGreenSpellWeb;
    public GameObject HGreenSpellArtistic;
    
    public void AnimAttack0()
    {
        shoot.StartShoot(0, IsFacingRight, null);
    }

    public void AnimAttack1()
    {
        shoot.StartShoot(1, IsFacingRight, null);
    }

    public void AnimJumpAttack()
    {
        shoot.StartShoot(2, IsFacingRight, null);
    }

    public void AnimJumpJump()
    {
        shoot.StartShoot(3, IsFacingRight, null);
        // Gun 4 always uses its unmirrored angle, whatever the facing.
        shoot.StartShoot(4, true, null);
    }

    public void AnimSpell()
    {
        Vector2 cameraPosition = GameObject.FindGameObjectWithTag("MainCamera").transform.position;

        Instantiate(HGreenSpellWeb, cameraPosition, Quaternion.identity);

        // The second spell object appears 9 units right of the camera.
        Vector2 SpellArtisticPosition = new Vector2(cameraPosition.x + 9, cameraPosition.y);

        Instantiate(HGreenSpellArtistic, SpellArtisticPosition, Quaternion.identity);
    }

    public void AnimStandHGreenSpellWeb(int i)
    {
        shoot.StartShoot(i, true, null);
    }
}
