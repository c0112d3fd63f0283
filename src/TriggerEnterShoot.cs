/*
 * Sets the Animator's Shoot trigger on DoSomething; AnimShoot fires gun 0 at AlertTarget.
 */
using UnityEngine;

public class TriggerEnterShoot : TriggerEnter {
    public override void DoSomething()
    {
        GetComponent<Animator>().SetTrigger("Shoot");
    }
    void AnimShoot()
    {
        GetComponent<Shoot>().StartShoot(0, true, AlertTarget);
    }
}
