using UnityEngine;

/// <summary>
/// This is how all layers used in the project are summarized.
/// </summary>
internal static class Layer {
    /// <summary>
    /// Values are Unity layer indices and must match the project's layer settings; built-in layers
    /// 0, 1, 2 and 4 keep Unity's own numbers.
    /// </summary>
    public static int Default {
        get { return 0; }
    }
    public static int TransparentFX {
        get { return 1; }
    }

    public static int IgnoreRaycast {
        get { return 2; }
    }

    /// <summary>
    /// Water and other indoor/cave liquids
    /// </summary>
    public static int Water {
        get { return 4; }
    }

    public static int CorpseFront {
        get { return 8; }
    }

    /// <summary>
    /// Projectiles for all spells cast
    /// </summary>
    public static int SpellProjectiles {
        get { return 9; }
    }

    public static int PlayerOne {
        get { return 10; }
    }

    public static int Enemies {
        get { return 11; }
    }

    public static int IgnoreCharacters {
        get { return 12; }
    }

    public static int EnemyProjectiles {
        get { return 13; }
    }

    /// <summary>
    /// Any loot for the players to pick up. No interaction
    /// with any enemies.
    /// </summary>
    public static int Loot {
        get { return 14; }
    }

    public static int PlayerTwo {
        get { return 15; }
    }

    public static int Corpse {
        get { return 16; }
    }

    /// <summary>
    /// Interactive terrain for walking enemies and followers such as drop above or jump from below
    /// </summary>
    public static int EnemyOneWay {
        get { return 17; }
    }

    /// <summary>
    /// GUI for specifically the Main Camera
    /// </summary>
    public static int MainCameraGui {
        get { return 18; }
    }

    /// <summary>
    /// GUI for Minimap which is to be rendered only by MinimapCamera
    /// </summary>
    public static int MinimapGui {
        get { return 19; }
    }

    public static int Background {
        get { return 20; }
    }

    public static int PlayerDash {
        get { return 21; }
    }

    public static int OnlyHitEnemies {
        get { return 22; }
    }

    public static int Particles {
        get { return 23; }
    }

    public static int FrontPerspective {
        get { return 24; }
    }

    public static int FrontMostOrtho {
        get { return 25; }
    }

    public static int BetweenPlayerAndEnemy {
        get { return 26; }
    }
    
    public static int InteractiveObjects {
        get { return 27; }
    }

    public static int BetweenEnemyAndEnvironment {
        get { return 28; }
    }

    public static int BackPerspective {
        get { return 29; }
    }

    public static int Extensions {
        get { return 30; }
    }

    public static int MidgroundPerspective {
        // Index 31 is the sign bit, so any mask that includes this layer is negative as an int.
        get { return 31; }
    }

    /// <summary>
    /// Shift binds tighter than |, so each term is one layer bit, and ~ turns the list into "every
    /// layer except these".
    /// </summary>
    public static int FlyAttackRaycastMask = ~(1 << IgnoreRaycast | 1 << OnlyHitEnemies |
        1 << Water | 1 << Corpse | 1 << Loot);

    public static int SpellProjectileLayerMask =
        ~(1 << IgnoreRaycast | 1 << Water | 1 << Particles | 1 << EnemyProjectiles |
        1 << Corpse | 1 << PlayerDash | 1 << Loot | 1 << SpellProjectiles |
        1 << IgnoreCharacters);

    /// <summary>
    /// PlayerDash counts as a player, so a dashing player is still recognised.
    /// </summary>
    public static bool IsPlayer(int a_layer) {
        if (a_layer == PlayerOne || a_layer == PlayerTwo || a_layer == PlayerDash) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Exact complement of MageLineOfEffectMask: the same three layers, inverted.
    /// </summary>
    public static int MagnetLineOfSightMask = ~(1 << CorpseFront |
        1 << Extensions | 1 << Default);
    public static int MageLineOfEffectMask = 1 << Default | 1 << Extensions | 1 << CorpseFront;
    /// <summary>
    /// Example: 1 &lt;&lt; 2 | 1 &lt;&lt; 16 is 65540, so the mask is -65541, with every bit set
    /// except 2 and 16.
    /// </summary>
    public static int PatrolLineOfSightMask = ~(1 << IgnoreRaycast | 1 << Corpse);
}
