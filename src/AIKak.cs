/*
 * A shooting enemy that only ticks its two attack timers and stays in the action decision.
 */
using UnityEngine;

public class AIKak : AI
{
	public override void Awake()
	{
		base.Awake();
		GetShootComponent();
	}
	public override void Update()
	{
		base.Update();
		AttackTimer2();
	}
	public override void AutoDecision()
	{
		base.AutoDecision();
		decision = Decision.Action;
	}
}
