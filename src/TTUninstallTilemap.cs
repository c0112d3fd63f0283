/*
 * Asks the LevelManager to remove the previous tilemap when the trigger fires.
 */
using UnityEngine;

public class TTUninstallTilemap : TilemapTrigger
{
	public override void DoSomething()
	{
		GameObject.Find("LevelManager").GetComponent<LevelManager>().UninstallTilemap();
	}

}
