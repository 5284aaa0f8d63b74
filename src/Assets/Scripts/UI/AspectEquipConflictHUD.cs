/*
 * Holds only the ConflictType enum: none, weapon, spell, Max.
 */
using UnityEngine;

public class AspectEquipConflictHUD : MonoBehaviour
{
    public enum ConflictType
    {
        CONFLICT_None,
        CONFLICT_Weapon,
        CONFLICT_Spell,

        CONFLICT_Max
    }
}
