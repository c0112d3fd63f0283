/*
 * Moves a boss between mirrors to strike the player. AutoDecision finds the mirror area reporting
 * the player, walks to its mirror transform if the boss is elsewhere, and attacks on cooldown once
 * there. The attack methods place and enable the sword at that area, then disable it.
 */
using UnityEngine;

public class AIHangedMan : AI
{
	[Header("HangedMan")]
	public Damager sword;
	private Transform target;
	private int currentPoint = -1;
	private int player1Point = -1;
	public AIHangedManMirrorArea[] aIHangedManMirrorAreas;
	public override void Update()
	{
		base.Update();
		AttackTimer1();
	}
	public override void AutoDecision()
	{
		base.AutoDecision();
		decision = Decision.Action;
		player1Point = -1;
		// If several areas report the player, the highest index wins.
		for (int i = 0; i < aIHangedManMirrorAreas.Length; i++)
		{
			if (aIHangedManMirrorAreas[i].player1HitCount == 1) player1Point = i;
		}
		if (player1Point == -1) SetTriggerIdle();
		else
		{
			if (currentPoint == player1Point)
			{
				if (attackTimer[0] == 0)
				{
					attackTimer[0] = attackSpeed[0];
					SetTriggerAttack();
				}
			}
			else
			{
				target = aIHangedManMirrorAreas[player1Point].mirrorTransform;
				LookAtVector2(target.position);
				SetTriggerMove();
				currentState = 1;
			}
		}
	}
	public override void DecisionAction()
	{
		if (currentState == 1)
		{
			MoveTowardsVector2(target.position, 1f);
			if (DistanceXY(target.position) == 0)
			{
				// Records the area index current at arrival, which later decides whether to attack
				// or move again.
				currentPoint = player1Point;
				currentState = 0;
				SetTriggerIdle();
			}
		}
	}
	private void AnimAttack0()
	{
		sword.transform.position = aIHangedManMirrorAreas[currentPoint].transform.position;
		sword.able = true;
	}
	private void AnimAttack1()
	{
		sword.able = false;
	}
}
