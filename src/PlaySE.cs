/*
 * Plays Sfx through the SoundManager object at the animated object's position whenever the
 * animator enters this state.
 */
using UnityEngine;

public class PlaySE : StateMachineBehaviour {

    public AudioClip Sfx;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(Sfx != null)
        {
            GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(Sfx, animator.gameObject.transform.position, false);
        }
    }
}
