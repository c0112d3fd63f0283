/*
 * Asks the LevelManager to spawn tilemap ID at v2 offset from this trigger's grandparent; for
 * example, v2 (5, 0) with the grandparent at (20, 3) gives (25, 3).
 */
using UnityEngine;

public class TTSetupTilemap : TilemapTrigger
{
	public int ID;
	public Vector2 v2;

	public override void DoSomething()
	{
		GameObject grandparent= gameObject.transform.parent.parent.gameObject;

		Vector2 position = new Vector2(v2.x + grandparent.transform.position.x, v2.y + grandparent.transform.position.y);

		GameObject.Find("LevelManager").GetComponent<LevelManager>().SetupTilemap(ID, position);
	}
}
