// Test helpers of the Astral area: a strong hero, and a boss's first blow, awaited before the
// hero fights back.
using UnityEngine;

public static partial class Play
{
    // The first hero with as many hearts as a hero can hold and a weapon of a_damage
    public static Player StrongHero(int a_damage)
    {
        Player hero = Hero();
        // Half of int.MaxValue, so health added on top stays below overflow.
        hero.MaxHealth = int.MaxValue / 2;
        hero.CurrentHealth = hero.MaxHealth;
        hero.EquippedMeleeWeapon.m_damage = a_damage;
        return hero;
    }

    // Whether a blow lands on the first hero, who stands waiting, within a_maxFrames
    public static bool HitWhileWaiting(int a_maxFrames = 1200)
    {
        Player hero = Hero();
        int health = hero.CurrentHealth;
        // Any fall below the health at the start counts as a blow landed.
        return Until(() => hero.CurrentHealth < health, a_maxFrames);
    }
}
