/*
 * Classifies DamageType values for parrying and effect handling. Each method is a switch that
 * returns true for a fixed set and false for everything else, including values added later.
 * CanParry is the broad parry set. The narrower parry methods each pick a subset of it:
 * projectiles, worm spit, spells, destroyable and non-destroyable. Melee appears only in the broad
 * set. The remaining methods flag hazards, lasting effects and breath attacks.
 */
using UnityEngine;

public static class DamageTypeExtension
{
    public static bool CanParry(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_Melee:
            case DamageType.DAMAGE_Spell:
            case DamageType.DAMAGE_GenericProjectile:
            case DamageType.DAMAGE_FlamingProjectile:
			case DamageType.DAMAGE_LivingSpit:
            case DamageType.DAMAGE_DancingProjectile:
            case DamageType.DAMAGE_Slime:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Generic, flaming and spell damage, which is the union of the worm spit and spell checks
    /// below.
    /// </summary>
    public static bool CanParryProjectile(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_GenericProjectile:
            case DamageType.DAMAGE_FlamingProjectile:
            case DamageType.DAMAGE_Spell:
                return true;
            default:
                return false;
        }
    }

    public static bool CanParryProjectileWormspit(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_GenericProjectile:
            case DamageType.DAMAGE_FlamingProjectile:
                return true;
            default:
                return false;
        }
    }

    public static bool CanParryProjectileSpell(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_Spell:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Living spit and dancing projectiles are the destroyable parries, and slime is the only
    /// non-destroyable one. Together with the projectile set, these cover all of CanParry except
    /// melee.
    /// </summary>
    public static bool CanParryDestroyable(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_LivingSpit:
            case DamageType.DAMAGE_DancingProjectile:
                return true;
            default:
                return false;
        }
    }

    public static bool CanParryNonDestroyable(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_Slime:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Only spikes count as a hazard.
    /// </summary>
    public static bool IsHazard(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_Spikes:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Living spit is both persistent and parryable, and Loki breath is both persistent and a
    /// breath type, so these groups overlap.
    /// </summary>
    public static bool IsPersistant(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_LokiBreath:
			case DamageType.DAMAGE_LivingSpit:
            case DamageType.DAMAGE_GranBwa:
            case DamageType.DAMAGE_FireDOT:
            case DamageType.DAMAGE_PoisonDOT:
            case DamageType.DAMAGE_PoisonAura:
                return true;
            default:
                return false;
        }
    }

    public static bool IsBreath(this DamageType a_type)
    {
        switch (a_type)
        {
            case DamageType.DAMAGE_GenericBreath:
            case DamageType.DAMAGE_LokiBreath:
                return true;
            default:
                return false;
        }
    }
}
