// Test helpers of the Astral area: the hero, made strong, fights a boss with the keyboard,
// walking up to it and swinging, kept standing by the health the test gives.
using System;
using UnityEngine;

public static partial class Play
{
    // The first hero with as many hearts as a hero can hold and a weapon of a_damage
    public static Player StrongHero(int a_damage)
    {
        Player hero = Hero();
        hero.MaxHealth = int.MaxValue / 2;
        hero.CurrentHealth = hero.MaxHealth;
        hero.EquippedMeleeWeapon.m_damage = a_damage;
        return hero;
    }

    // Walks up to the foe a_foe names and swings at it until none is left (a_foe gives null);
    // true if that happened within a_maxFrames. The hero's health is topped up when it runs low;
    // a_hurt tells whether the foes hurt the hero meanwhile.
    public static bool Fight(Func<Character> a_foe, out bool a_hurt, int a_maxFrames = 3600)
    {
        Player hero = Hero();
        int health = hero.CurrentHealth;
        a_hurt = false;
        for (int frame = 0; frame < a_maxFrames; frame += 12)
        {
            Character foe = a_foe();
            a_hurt |= hero.CurrentHealth < health;
            if (foe == null)
            {
                return true;
            }
            if (hero.CurrentHealth < hero.MaxHealth / 2)
            {
                hero.CurrentHealth = hero.MaxHealth;
            }
            health = hero.CurrentHealth;
            float dx = foe.transform.position.x - hero.transform.position.x;
            KeyCode toward = dx > 0.0f ? KeyCode.RightArrow : KeyCode.LeftArrow;
            if (Math.Abs(dx) > 3.0f)
            {
                Hold(toward, 11);
            }
            else
            {
                Tap(toward);
                Tap(KeyCode.Y);
                Frames(8);
            }
        }
        return a_foe() == null;
    }
}
