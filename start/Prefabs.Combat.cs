// The fighting prefabs' designer values: a hero's start weapon and spell, and the Grunt's staff;
// and the particle effects ParticleManager spawns, blank, with the children it looks into.
using System;
using UnityEngine;

public static partial class Prefabs
{
    // The staff the Grunt (registered by the level area) swings: in reach of a hero beside it
    static partial void RegisterCombat()
    {
        GameObject particle = Particle("Particle");
        foreach (string path in ResourcePaths.FilepathsInDirectoryRecursive(ParticleManager.PARTICLE_ROOT))
        {
            if (!path.StartsWith("Particle/Textures", StringComparison.Ordinal))
            {
                Host.RegisterResource(path, particle);
            }
        }
        Weapon staff = Child(Grunt(), "Staff", typeof(Weapon)).GetComponent<Weapon>();
        staff.m_weaponType = global::Weapon.WeaponType.TYPE_Staff;
        staff.m_damage = 25;
        staff.m_range = 6.0f;
        staff.m_launchFactor = 20;
        staff.m_windUpTime = 0.5f;
        staff.m_swingTime = 0.3f;
        staff.m_followUpTime = 0.4f;
    }

    // The designer values of a hero's start weapon (a light five-swing combo that staggers and
    // launches) and start spell
    private static void Arm(Player a_player)
    {
        Weapon weapon = a_player.m_startWeapon.GetComponentInChildren<Weapon>();
        weapon.m_damage = 50;
        weapon.m_staggerDamage = 25;
        weapon.m_launchFactor = 60;
        weapon.m_maxComboSwings = 5;
        weapon.m_weaponSwingType = global::Weapon.WeaponSwingType.TYPE_Light;
        weapon.m_swingTime = global::Weapon.LIGHT_WEAPON_SWING_TIME;
        weapon.m_mandatoryRecoveryTime = 0.15f;
        weapon.m_interuptRecoveryTime = 0.35f;
        Spell spell = a_player.m_startSpell.GetComponent<Spell>();
        spell.m_manaCost = 10;
        spell.m_spellDamage = 50;
        spell.m_staggerDamage = 10;
        spell.m_tier = global::Spell.SpellTier.TIER_I;
    }

    // A blank particle effect: a system with its renderer, and child systems under the names
    // ParticleManager finds (hit dust, spell poof and pieces, impacts, spell and Kali heads)
    private static GameObject Particle(string a_name)
    {
        GameObject particle = Prefab(a_name, typeof(ParticleSystem), typeof(MeshRenderer));
        foreach (string child in new string[] { "FX_hitDust", "FX_SpellPoof", "FX_Impact", "FX_ImpactTall", "SPELL_Kamoho", "SPELL_Tiamat", "KALI_Head" })
        {
            Child(particle, child, typeof(ParticleSystem), typeof(MeshRenderer));
        }
        Child(particle.transform.FindChild("FX_SpellPoof").gameObject, "FX_Pieces", typeof(ParticleSystem), typeof(MeshRenderer));
        return particle;
    }
}
