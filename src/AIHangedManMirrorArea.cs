/*
 * Turns the area's hit count into a flag: 1 while exactly one hit is present, 0 after that ends,
 * and -1 before it is first seen.
 */
using UnityEngine;

public class AIHangedManMirrorArea : OverlapArea2D
{
	[Header("AIHangedManMirrorArea")]
	public Transform mirrorTransform;
	public int player1HitCount = -1;
	public override void DoSomething()
	{
		if (hitCount == 1 && player1HitCount != 1) player1HitCount = 1;
		else if (hitCount != 1 && player1HitCount == 1) player1HitCount = 0;
	}
}
