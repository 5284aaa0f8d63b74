/*
 * Extension methods on ProjectileType that give each projectile a resource path and flags for
 * which kinds of objects it collides with.
 */
using System;
using UnityEngine;

public static class ProjectileTypeExtensions {
    public static string ResourcePath(this ProjectileType a_projectile)
    {
        switch (a_projectile)
        {
            case ProjectileType.PROJECTILE_WormSpit: return "Weapons/Projectiles/Worm Spit";
            case ProjectileType.PROJECTILE_FlySpit: return "Weapons/Projectiles/Fly Spit";
            case ProjectileType.PROJECTILE_BruteRock: return "Weapons/Projectiles/BruteRock";
            case ProjectileType.PROJECTILE_BruteBomb: return "Weapons/Projectiles/BruteBomb";
            case ProjectileType.PROJECTILE_FireBomb: return "Weapons/Projectiles/BruteFireBomb";
            case ProjectileType.PROJECTILE_DissolvePot: return "Weapons/Projectiles/DissolvePot";
        }

        // Any type without a case throws instead of returning a path, so every new projectile
        // value needs an entry here before it is loaded.
        throw new System.Exception("Invalid Projectile Type");
    }

    /// <summary>
    /// Only worm spit and fly spit count as spit; every other type returns false.
    /// </summary>
    public static bool IsSpit(this ProjectileType a_projectile)
    {
		switch(a_projectile)
		{
			case ProjectileType.PROJECTILE_WormSpit:
			case ProjectileType.PROJECTILE_FlySpit:
				return true;
		}
		return false;
    }

    /// <summary>
    /// DissolvePot is the only type excluded here, and it is also excluded from dynamic objects and
    /// miscellaneous hits.
    /// </summary>
    public static bool HitsCharacters(this ProjectileType a_projectile)
    {
        switch (a_projectile)
        {
            case ProjectileType.PROJECTILE_DissolvePot: return false;
        }
        return true;
    }

    public static bool HitsDynamicObjects(this ProjectileType a_projectile)
    {
        switch (a_projectile)
        {
            case ProjectileType.PROJECTILE_DissolvePot: return false;
        }
        return true;
    }

    public static bool HitsSeasonal(this ProjectileType a_projectile)
    {
        // No type is excluded from seasonal hits.
        return true;
    }

    public static bool HitsMiscellaneous(this ProjectileType a_projectile)
    {
        switch (a_projectile)
        {
            case ProjectileType.PROJECTILE_DissolvePot: return false;
        }
        return true;
    }

}
