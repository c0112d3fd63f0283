/*
 * When the player enters, saves this checkpoint's ID and its offset from its parent and shows a
 * tip, skipping both if it is already the current checkpoint.
 */
using UnityEngine;

public class TTCheckPoint : TilemapTrigger
{
	public int ID;
	public bool respawnFacingRight;

	public override void DoSomething()
	{
		if (TempData.GetCheckPointID() == ID)
		{
			return;
		}

		GameObject.Find("LevelManager").GetComponent<LevelManager>().TipsAction();

		Transform parent = transform.parent;

		TempData.SetCheckPoint(ID,transform.position.x - parent.position.x,transform.position.y - parent.position.y);
	}
}
