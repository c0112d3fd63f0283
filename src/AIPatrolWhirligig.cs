/*
 * Patrols back and forth, facing each new target, while StartingCondition holds; without it,
 * DecisionAction does nothing.
 */
using UnityEngine;

public class AIPatrolWhirligig : AIPatrol
{
    public override void AutoDecision()
    {
        decision = Decision.Action;
        if (StartingCondition()) moving = true;
        else moving = false;
    }
    public override void DecisionAction()
    {
        if (moving)
        {
            Patrol(true);
        }
    }
}
