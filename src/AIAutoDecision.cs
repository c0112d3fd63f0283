/*
 * Calls the parent AI's AutoDecision whenever the animator enters this state.
 */
using UnityEngine;

public class AIAutoDecision : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<AI>().AutoDecision();
    }
}
