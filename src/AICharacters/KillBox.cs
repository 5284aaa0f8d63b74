/*
 * Strikes any collider carrying an Enemy component for 500000 damage of type DAMAGE_None, both
 * when it enters this trigger and on every physics step it stays inside.
 */
using UnityEngine;

///<summary>
/// Script for KillBox that kills all enemies on trigger.
/// </summary>
public class KillBox : MonoBehaviour {
    public void OnTriggerEnter(Collider a_collider)
    {

        Enemy temp = a_collider.GetComponent<Enemy>();

        if (temp != null)
        {
            temp.TakeDamage(this, DamageType.DAMAGE_None, 500000, 0, Vector3.zero, 0.25f, true, true);
        }

    }

    /// <summary>
    /// Repeats the entry hit each step, so an enemy that survives the first hit keeps being struck
    /// until it leaves.
    /// </summary>
    public void OnTriggerStay(Collider a_collider)
    {
        Enemy temp = a_collider.GetComponent<Enemy>();

        if (temp != null)
        {
            temp.TakeDamage(this, DamageType.DAMAGE_None, 500000, 0, Vector3.zero, 0.25f, true, true);
        }
    }
}
