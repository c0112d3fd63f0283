/*
 * Runs the DoSomething hook, which subclasses fill in, when an object on the Player2 layer enters
 * this trigger, either once or on every entry.
 */
using UnityEngine;

public class TriggerEnter : MonoBehaviour
{
    public enum TriggerType
    {
        Once,
        Everytime
    };

    public TriggerType triggerType;

    private bool alreadyTriggered = false;

    protected GameObject AlertTarget;

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Stored for any entering object, but DoSomething runs only when it is on Player2.
        AlertTarget = collision.gameObject;

        if (AlertTarget.layer == LayerMask.NameToLayer("Player2"))
        {
            if ((TriggerType.Once == triggerType) && alreadyTriggered)
            {
                return;
            }
            // Set in both modes, but only Once reads it.
            alreadyTriggered = true;
            DoSomething();
        }
    }

    public virtual void DoSomething()
    {

    }
}
