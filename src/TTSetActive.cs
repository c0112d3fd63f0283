/*
 * Sets every object in go to the active flag when the trigger fires: true enables them, false
 * disables them.
 */
using UnityEngine;

public class TTSetActive : TilemapTrigger
{
	public bool active = true;
	public GameObject[] go;

	public override void DoSomething()
	{
		for (int i = 0; i < go.Length; i++)
		{
			go[i].SetActive(active);
		}
	}
}
