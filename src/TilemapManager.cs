/*
 * Keeps the last two spawned tilemaps: SetupTilemap instantiates Tilemaps[id] and shifts the old
 * current one into preTilemap, which UninstallTilemap destroys.
 */
using UnityEngine;

public class TilemapManager : MonoBehaviour
{
	public GameObject[] Tilemaps;
	public GameObject preTilemap;
	public GameObject currTilemap;

	public void SetupTilemap(int id , Vector2 position)
	{
		GameObject newTilemap = Instantiate(Tilemaps[id], position, Quaternion.identity);

		preTilemap = currTilemap;
		currTilemap = newTilemap;
	}

	public void UninstallTilemap()
	{
		Destroy(preTilemap);
	}
}
