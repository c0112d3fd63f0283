/*
 * Destroys the animated GameObject when the animator leaves the state carrying this behaviour.
 */
using UnityEngine;

public class AutoDestroy : StateMachineBehaviour {

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
