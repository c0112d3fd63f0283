/*
 * Fires gun 0 from this object's Shoot component, facing right, each time the trigger fires.
 */
using UnityEngine;

public class TTFlameWall : TilemapTrigger
{
	public override void DoSomething()
	{
		GetComponent<Shoot>().StartShoot(0, true);
	}
}
