/*
 * While anything overlaps the area, the ground slides toward edgePoint[1] at moveSpeed; when
 * nothing does, it returns to edgePoint[0] three times as fast.
 */
using UnityEngine;

public class Sand : OverlapArea2D
{
	[Header("Sand")] public GameObject ground;
	public Transform[] edgePoint;
	public float moveSpeed;

	public override void DoSomething()
	{
		base.DoSomething();

		if (hitCount > 0)
		{
			if (ground.transform.position != edgePoint[1].position)
			{
				ground.transform.position = Vector2.MoveTowards(ground.transform.position, edgePoint[1].position, Time.deltaTime * moveSpeed);
			}
		}
		else
		{
			if (ground.transform.position != edgePoint[0].position)
			{
				ground.transform.position = Vector2.MoveTowards(ground.transform.position, edgePoint[0].position, Time.deltaTime * moveSpeed * 3);
			}
		}
	}
}
