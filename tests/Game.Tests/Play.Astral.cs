// Test helper of the Astral area: a boss's first blow, awaited before the hero fights back.
using UnityEngine;

public static partial class Play
{
    // Whether a blow lands on the first hero, who stands waiting, within a_maxFrames
    public static bool HitWhileWaiting(int a_maxFrames = 1200)
    {
        Player hero = Hero();
        int health = hero.CurrentHealth;
        return Until(() => hero.CurrentHealth < health, a_maxFrames);
    }
}
