/*
 * Balloon fires guns 0 to 3 together from this object's Shoot component, while BossIntroArtistic
 * only sets the animator's Shoot trigger.
 */
using UnityEngine;

public class TTShoot : TilemapTrigger
{
	public enum ShootType
	{
		Balloon,
		BossIntroArtistic
	}

	public ShootType shootType;
	public Animator animator;

	public override void DoSomething()
	{
		switch (shootType)
		{
			case ShootType.Balloon:

				ShootBalloon();
				break;

			case ShootType.BossIntroArtistic:

				animator.SetTrigger("Shoot");
				break;
		}
	}


	private void ShootBalloon()
	{
		Shoot shoot = GetComponent<Shoot>();
		shoot.StartShoot(0);
		shoot.StartShoot(1);
		shoot.StartShoot(2);
		shoot.StartShoot(3);
	}

	private void ShootBossIntroArtistic(int i)
	{
		// Fires the given gun facing right.
		GetComponent<Shoot>().StartShoot(i, true);
	}
}
