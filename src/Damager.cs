/*
 * Hurts units on the Player1 and Player2 layers among the hitCount colliders the OverlapArea2D
 * base left in m_OverlapResults. In melee mode each collider is hurt once until UnitsListClear
 * empties unitsList; otherwise every DoSomething call that finds it hurts it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Damager : OverlapArea2D {
    [Header("Damager")]
    public int damage = 1;
    public bool ignoreInvincibility;
    public List<Collider2D> unitsList = new List<Collider2D>(); 
    public bool meleeAttack;

    public override void DoSomething()
    {
        for (int i = 0; i < hitCount; i++)
        {
            // Damage reads this shared field, so it must be set before the call.
            m_LastHit = m_OverlapResults[i];

            if (m_LastHit.gameObject.layer == LayerMask.NameToLayer("Player1") || m_LastHit.gameObject.layer == LayerMask.NameToLayer("Player2"))
            {
                if (meleeAttack)
                {
                    if (unitsList.Contains(m_LastHit)) continue;

                    unitsList.Add(m_LastHit);

                    Damage();
                }
                else
                {
                    Damage();
                }

            }
        }  
    }

    void Damage()
    {
        Unit unit = m_LastHit.GetComponent<Unit>();

        if (ignoreInvincibility)
        {
            unit.InvulnerableFalse();
        }

        unit.Damage(damage);
    }

    public void UnitsListClear()
    {
        unitsList.Clear();
    }
}
