using UnityEngine;

public class TilemapManager : MonoBehaviour
{
	public GameObject[] Tilemaps;
	public GameObject preTilemap;
	public GameObject currTilemap;

	/// <summary>
	/// Only the previous and current sections are tracked. Each spawn shifts current into previous.
	/// </summary>
	public void SetupTilemap(int id , Vector2 vector2)
	{
		GameObject _tempTilemap = Instantiate(Tilemaps[id], vector2, Quaternion.identity);

		preTilemap = currTilemap;
		currTilemap = _tempTilemap;
	}

	public void UninstallTilemap()
	{
		Destroy(preTilemap);
	}
}
