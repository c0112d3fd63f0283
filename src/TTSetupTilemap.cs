using UnityEngine;

public class TTSetupTilemap : TilemapTrigger
{
	public int ID;
	public Vector2 v2;

	public override void DoSomething()
	{
		// Offset v2 is from the grandparent: v2 (20,0) with the grandparent at (40,5) spawns at
		// (60,5).
		GameObject parent= gameObject.transform.parent.parent.gameObject;

		Vector2 _v2 = new Vector2(v2.x + parent.transform.position.x, v2.y + parent.transform.position.y);

		GameObject.Find("LevelManager").GetComponent<LevelManager>().SetupTilemap(ID, _v2);
	}
}
