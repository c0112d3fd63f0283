using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part of the animator controllers: enters the AIs' decision state and fires the
/// animation events of the states that the scripts trigger, a little time into each state.
/// </summary>
public class Director
{
    const string Decide = "decide";

    static readonly AIAutoDecision decision = new AIAutoDecision();

    // The boss's states: seconds into the state, and the event or the return to the decision.
    static readonly Dictionary<string, (float, string)[]> bossStates = new Dictionary<string, (float, string)[]>
    {
        ["Shoot"] = new[] { (0.3f, "Shoot0"), (1f, Decide) },
        ["Attack"] = new[] { (1f, Decide) },
        ["Idle"] = new[] { (0.5f, Decide) },
        ["Spell2"] = new[] { (0.5f, "StartFireRing") },
        ["Shoot2"] = new[] { (0.3f, "Shoot1"), (0.8f, "FireRingCount0") },
    };

    readonly Dictionary<Animator, int> seen = new Dictionary<Animator, int>();
    readonly List<(float at, Animator animator, string message)> due = new List<(float, Animator, string)>();

    public void Step()
    {
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
        {
            bool isAI = animator.GetComponent<AI>() != null;
            if (!seen.TryGetValue(animator, out int count) && isAI)
            {
                Schedule(animator, 0.5f, Decide);
            }
            seen[animator] = animator.triggers.Count;
            for (int i = count; i < animator.triggers.Count; i++)
            {
                string state = animator.triggers[i];
                if (state == "Death")
                {
                    due.RemoveAll(d => d.animator == animator);
                }
                else if (isAI && bossStates.TryGetValue(state, out var events))
                {
                    foreach (var (seconds, message) in events) Schedule(animator, seconds, message);
                }
                else if (animator.GetComponent<StandStarP>() != null)
                {
                    // StarP's states switch a Damager on and off, or fire two guns.
                    Schedule(animator, 0.1f, "Anim" + state + "0");
                    Schedule(animator, 0.3f, "Anim" + state + "1");
                }
            }
        }

        foreach (var entry in due.FindAll(d => d.at <= Time.time))
        {
            due.Remove(entry);
            if (!entry.animator) continue;
            if (entry.message != Decide)
            {
                entry.animator.gameObject.SendMessage(entry.message);
                continue;
            }
            int before = entry.animator.triggers.Count;
            decision.OnStateEnter(entry.animator, default, 0);
            // With no move chosen, the controller idles and comes back to the decision.
            if (entry.animator.triggers.Count == before) Schedule(entry.animator, 1f, Decide);
        }
    }

    void Schedule(Animator animator, float seconds, string message)
    {
        due.Add((Time.time + seconds, animator, message));
    }
}
