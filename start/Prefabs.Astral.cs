// The astral floor's boss rooms and the late bosses (Astral area): "Modules/SpecialRooms/AstralPreset/
// Boss1".."Boss4" and the rooms of "Modules/BossRooms/Level_N" with the events no floor's list names
// (BossBruteEvent, BruteKingEvent, StalkerBossEvent) and their bosses (the brute brothers, the brute
// king, the stalker); the pieces the rivals and the god's items fight with. Built from the game's
// own components, with blank art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // Where the brute king's two platforms stand, near the walls (he throws from nearer the middle)
    public const float BRUTE_KING_PLATFORM_X = 30.0f;
    // The rivals: each hero's boss class and the AI it fights with, its own where the game has one
    private static readonly Dictionary<EnemyType, Type[]> RIVALS = new Dictionary<EnemyType, Type[]>
    {
        { EnemyType.ENEMY_BossPlayerMemnon, new[] { typeof(BossMemnon), typeof(AI_BossPlayer) } },
        { EnemyType.ENEMY_BossPlayerTheseus, new[] { typeof(BossTheseus), typeof(AI_BossTheseus) } },
        { EnemyType.ENEMY_BossPlayerGilgamesh, new[] { typeof(BossGilgamesh), typeof(AI_BossGilgamesh) } },
        { EnemyType.ENEMY_BossPlayerChulainn, new[] { typeof(BossChulainn), typeof(AI_BossPlayer) } },
        { EnemyType.ENEMY_BossPlayerGhat, new[] { typeof(BossGhat), typeof(AI_BossGhat) } },
        { EnemyType.ENEMY_BossPlayerMidas, new[] { typeof(BossMidas), typeof(AI_BossPlayer) } },
        { EnemyType.ENEMY_BossPlayerHanuman, new[] { typeof(BossHanuman), typeof(AI_BossHanuman) } },
    };

    static partial void RegisterAstral()
    {
        Host.RegisterResource(EnemyType.ENEMY_BossBruteAOE.ResourcePath(), BruteBrother(EnemyType.ENEMY_BossBruteAOE));
        Host.RegisterResource(EnemyType.ENEMY_BossBruteAreaDenial.ResourcePath(), BruteBrother(EnemyType.ENEMY_BossBruteAreaDenial));
        Host.RegisterResource("Characters/Enemies/BossBrute", BruteKing());
        Host.RegisterResource(EnemyType.ENEMY_BossStalker.ResourcePath(), StalkerBoss());

        // The astral boss rooms: entered from the side, left by the astral pad forward
        Host.RegisterResource("Modules/SpecialRooms/AstralPreset/Boss1", BruteBrothersRoom("L"));
        Host.RegisterResource("Modules/SpecialRooms/AstralPreset/Boss2", BruteKingRoom("R"));
        Host.RegisterResource("Modules/SpecialRooms/AstralPreset/Boss3", StalkerRoom("L"));
        Host.RegisterResource("Modules/SpecialRooms/AstralPreset/Boss4", SistersRoom("R"));

        // The "BossRooms/Level_N" rooms: entered from behind, left by the level exit; the floor
        // bosses' and the rival's and god's rooms are those of their own names, the fight rooms
        // (Kamikaze, Tremors) the Rooms area's, entered from behind
        Dictionary<string, Func<GameObject>> rooms = new Dictionary<string, Func<GameObject>>
        {
            { "BruteBoss", () => BruteBrothersRoom("B") },
            { "BruteKing", () => BruteKingRoom("B") },
            { "BossStalker", () => StalkerRoom("B") },
            { "GruntBoss", () => Resources.Load("Modules/BossRooms/Grunty") as GameObject },
            { "DragonBoss", () => Resources.Load("Modules/BossRooms/Burrower") as GameObject },
            { "FlySisters", () => Resources.Load("Modules/BossRooms/Sisters") as GameObject },
            { "TurretBoss", () => Resources.Load("Modules/BossRooms/Automaton") as GameObject },
            { "AlchBoss", () => Resources.Load("Modules/BossRooms/Alchemist") as GameObject },
            { "SnailBoss", () => Resources.Load("Modules/BossRooms/Hermit") as GameObject },
            { "HumbabaBoss", () => Resources.Load("Modules/BossRooms/Humbaba") as GameObject },
            { "WormBoss", () => Resources.Load("Modules/BossRooms/Maw") as GameObject },
            { "PlayerBoss", () => Resources.Load("Modules/BossRooms/Player") as GameObject },
            { "Kamikaze", () => Resources.Load("Modules/SpecialRooms/HighDifficultyBack/KamikazeBack") as GameObject },
            { "Tremors", () => Resources.Load("Modules/SpecialRooms/HighDifficultyBack/TremorsBack") as GameObject },
            { "FinalBoss", () => Resources.Load("Modules/SpecialRooms/AstralPreset/FinalBoss") as GameObject },
        };
        Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
        for (int level = 1; level <= 8; ++level)
        {
            string folder = "Modules/BossRooms/Level_" + level;
            foreach (string file in ResourcePaths.FilesInPath(folder))
            {
                if (!built.ContainsKey(file))
                {
                    built[file] = rooms[file]();
                }
                Host.RegisterResource(folder + "/" + file, built[file]);
            }
        }
    }

    // Where a late boss room's bosses stand: the far side from the way in (the back door is right
    // of the middle)
    private static float FarSide(string a_entry)
    {
        return a_entry == "L" ? 1.0f : -1.0f;
    }

    // The brute brothers' room: where each stands, where the rocks rise from the floor, burst from
    // the walls and fall from the ceiling, and the paths of their jumps
    private static GameObject BruteBrothersRoom(string a_entry)
    {
        GameObject room;
        float side = FarSide(a_entry);
        BossBruteEvent fight = BossRoom<BossBruteEvent>("BruteBoss", new Vector3(side * 20.0f, 2.0f, 0.0f), out room, a_entry);
        fight.BossSpawnPosition2 = Point(room, "BossSpawnPosition2", new Vector3(side * 28.0f, 2.0f, 0.0f)).gameObject;
        fight.GroundRockSpawns = Row(room, "GroundRockSpawn", 5, 0.0f);
        fight.CeilingRockSpawns = Row(room, "CeilingRockSpawn", 6, ROOM_HEIGHT - 10.0f);
        fight.WallRockSpawns = new[] { Point(room, "WallRockSpawnLeft", new Vector3(-ROOM_HALF_WIDTH + 2.0f, 3.0f, 0.0f)), Point(room, "WallRockSpawnRight", new Vector3(ROOM_HALF_WIDTH - 2.0f, 3.0f, 0.0f)) };
        // The brothers' jumps across the room, high (AOE) and low (area denial)
        JumpPath(room, "TopJumpPath", 25.0f);
        JumpPath(room, "BotJumpPath", 10.0f);
        return room;
    }

    // The brute king's room: where he stands, the arena's centre, the two platforms he punishes
    // and where he stands below them, where he throws from, the pads shown when he falls, his loot
    private static GameObject BruteKingRoom(string a_entry)
    {
        GameObject room;
        BruteKingEvent fight = BossRoom<BruteKingEvent>("BruteKing", new Vector3(FarSide(a_entry) * 20.0f, 2.0f, 0.0f), out room, a_entry);
        fight.m_bruteSpawnPoint = room.transform.FindChild("BossSpawnPosition");
        fight.m_leftJumpad = room.transform.FindChild("JumpPad").gameObject;
        fight.m_rightJumpad = room.transform.FindChild("OtherJumpPad").gameObject;
        fight.m_loot = BossChest();
        fight.m_shockwavePosition = Point(room, "ShockwavePosition", Vector3.zero);
        fight.m_leftPlatformPosition = Point(room, "LeftPlatformPosition", new Vector3(-BRUTE_KING_PLATFORM_X, 0.0f, 0.0f));
        fight.m_rightPlatformPosition = Point(room, "RightPlatformPosition", new Vector3(BRUTE_KING_PLATFORM_X, 0.0f, 0.0f));
        fight.m_leftRainPosition = Point(room, "LeftRainPosition", new Vector3(-15.0f, 0.0f, 0.0f));
        fight.m_rightRainPosition = Point(room, "RightRainPosition", new Vector3(15.0f, 0.0f, 0.0f));
        fight.m_leftPlatform = Platform(room, "LeftPlatform", -BRUTE_KING_PLATFORM_X);
        fight.m_rightPlatform = Platform(room, "RightPlatform", BRUTE_KING_PLATFORM_X);
        return room;
    }

    // The stalker's room: where it stands, its omni-dash marks and eyes, where its shield stalkers come
    private static GameObject StalkerRoom(string a_entry)
    {
        GameObject room;
        StalkerBossEvent fight = BossRoom<StalkerBossEvent>("BossStalker", new Vector3(FarSide(a_entry) * 20.0f, 2.0f, 0.0f), out room, a_entry);
        fight.OmniDashStalkerPositions = Corners(room, "OmniDashStalkerPosition", 0.0f);
        fight.OmniDashEyePositions = Corners(room, "OmniDashEyePosition", 5.0f);
        fight.MinionSpawnPositions = new[] { Point(room, "MinionSpawnPosition0", new Vector3(-25.0f, 2.0f, 0.0f)), Point(room, "MinionSpawnPosition1", new Vector3(25.0f, 2.0f, 0.0f)) };
        return room;
    }

    // a_count points evenly across the room at height a_y
    private static Transform[] Row(GameObject a_room, string a_name, int a_count, float a_y)
    {
        Transform[] points = new Transform[a_count];
        for (int i = 0; i < a_count; ++i)
        {
            points[i] = Point(a_room, a_name + i, new Vector3(-30.0f + 60.0f * i / (a_count - 1), a_y, 0.0f));
        }
        return points;
    }

    // Three points up a wall at a_x
    private static Transform[] Column(GameObject a_room, string a_name, float a_x)
    {
        Transform[] points = new Transform[3];
        for (int i = 0; i < points.Length; ++i)
        {
            points[i] = Point(a_room, a_name + i, new Vector3(a_x, 3.0f + 8.0f * i, 0.0f));
        }
        return points;
    }

    // Four points near the room's corners, a_inset in from them
    private static Transform[] Corners(GameObject a_room, string a_name, float a_inset)
    {
        Transform[] points = new Transform[4];
        for (int i = 0; i < 4; ++i)
        {
            float x = (i % 2 == 0 ? -1.0f : 1.0f) * (ROOM_HALF_WIDTH - 5.0f - a_inset);
            points[i] = Point(a_room, a_name + i, new Vector3(x, i < 2 ? a_inset : ROOM_HEIGHT / 2.0f + a_inset, 0.0f));
        }
        return points;
    }

    // A named jump path across the room (iTweenPath), from wall to wall over a_height
    private static void JumpPath(GameObject a_room, string a_name, float a_height)
    {
        iTweenPath path = Child(a_room, a_name, typeof(iTweenPath)).GetComponent<iTweenPath>();
        path.pathName = a_name;
        path.nodes = new List<Vector3> { new Vector3(-30.0f, 0.0f, 0.0f), new Vector3(0.0f, a_height, 0.0f), new Vector3(30.0f, 0.0f, 0.0f) };
    }

    // A platform over the floor at a_x
    private static Collider Platform(GameObject a_room, string a_name, float a_x)
    {
        GameObject platform = Child(a_room, a_name, typeof(BoxCollider));
        platform.transform.localPosition = new Vector3(a_x, 12.0f, 0.0f);
        platform.GetComponent<BoxCollider>().size = new Vector3(14.0f, 1.0f, 10.0f);
        return platform.GetComponent<Collider>();
    }

    // A brute brother (Bosses/BossBruteAOE, Bosses/BossBruteAreaDenial): BossBrute with its AI, the
    // damage zone of its jump, the hand it throws from and its rock and boulder spells
    private static GameObject BruteBrother(EnemyType a_type)
    {
        // Guessed: each brother's health, the blow of a rock and of a boulder
        BossBrute brute = Boss<BossBrute>(a_type, typeof(AI_BossBrute), 2000, null);
        brute.RockSpell = Spell(typeof(Spell_BruteRock));
        brute.RockSpell.GetComponent<Spell>().m_spellDamage = 50;
        brute.BoulderSpell = Spell(typeof(Spell_BruteRock));
        brute.BoulderSpell.GetComponent<Spell>().m_spellDamage = 100;
        brute.ThrowHand = Point(brute.gameObject, "ThrowHand", new Vector3(1.5f, 4.0f, 0.0f));
        GameObject zone = Child(brute.gameObject, "DamageZone", typeof(BoxCollider), typeof(DamageZone));
        zone.GetComponent<BoxCollider>().isTrigger = true;
        zone.GetComponent<BoxCollider>().size = new Vector3(4.0f, 4.0f, 4.0f);
        return brute.gameObject;
    }

    // The brute king (Characters/Enemies/BossBrute): a Brute with the king's AI and the fire his
    // shockwaves leave
    private static GameObject BruteKing()
    {
        // Guessed: the king's health, and how long a flame of his burns
        GameObject boss = BrutePrefab("BossBrute", 3000, typeof(AI_BruteKing));
        boss.GetComponent<AI_BruteKing>().m_fireObj = FirePrefab("BruteKingFire", 5.0f);
        return boss;
    }

    // The stalker boss (Bosses/StalkerBoss): a stalker of the BossStalker class
    private static GameObject StalkerBoss()
    {
        // Guessed: its health
        return StalkerPrefab("StalkerBoss", EnemyType.ENEMY_BossStalker, 2500, typeof(BossStalker));
    }

    // What the rivals fight with besides their spells: the pots they throw, the fire pillars of
    // their dash, and each hero's own: Chulainn's fires, Midas's golden rocks, Theseus's sword
    private static void RivalPieces(BossPlayer a_rival)
    {
        a_rival.m_potPrefab = Container("BossPlayerPot", typeof(BossPlayerPot));
        GameObject pillar = Prefab("FirePillar", typeof(BoxCollider), typeof(IcePillar));
        pillar.GetComponent<BoxCollider>().isTrigger = true;
        pillar.GetComponent<BoxCollider>().size = new Vector3(3.0f, 10.0f, 4.0f);
        a_rival.m_firePillarPrefab = pillar;
        BossChulainn chulainn = a_rival as BossChulainn;
        BossMidas midas = a_rival as BossMidas;
        BossTheseus theseus = a_rival as BossTheseus;
        BossHanuman hanuman = a_rival as BossHanuman;
        if (chulainn != null)
        {
            chulainn.m_firePrefab = ChulainnFire();
        }
        if (midas != null)
        {
            midas.FallingObjectPrefab = Container("BossMidasRock", typeof(BossMidasRock));
        }
        if (theseus != null)
        {
            theseus.m_swordPrefab = Prefab("TheseusSword", typeof(MeshRenderer));
        }
        if (hanuman != null)
        {
            hanuman.ChulainnFirePrefab = ChulainnFire();
            hanuman.MidasFallingObjectPrefab = Container("BossMidasRock", typeof(BossMidasRock));
            hanuman.m_swordPrefab = Prefab("TheseusSword", typeof(MeshRenderer));
        }
    }

    // A thrown thing: its root (SeasonalContainer) holding, as its first child, the body with a_type
    private static GameObject Container(string a_name, Type a_type)
    {
        GameObject root = Prefab(a_name);
        root.tag = "SeasonalContainer";
        GameObject body = Child(root, a_name, typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), a_type);
        body.GetComponent<Collider>().isTrigger = true;
        return root;
    }

    // Chulainn's fire: the spawner and the fireballs it drops
    private static GameObject ChulainnFire()
    {
        GameObject fireball = Prefab("BossChulainnFireball", typeof(SphereCollider), typeof(Rigidbody), typeof(BossChulainnFireball));
        fireball.GetComponent<Collider>().isTrigger = true;
        GameObject spawner = Prefab("BossChulainnFire", typeof(BossChulainnFireballSpawner));
        spawner.GetComponent<BossChulainnFireballSpawner>().m_fireballObj = fireball;
        return spawner;
    }

    // What the god's blessing casts besides spells: Serket's poison, Shamash's flames, Kamoho's blade
    private static void GodItemPieces(BossFinalItem a_item)
    {
        BossFinalAspect aspect = a_item as BossFinalAspect;
        if (aspect == null)
        {
            return;
        }
        GameObject poison = Prefab("SerketPoison", typeof(SphereCollider), typeof(PoisonCloud));
        poison.GetComponent<Collider>().isTrigger = true;
        aspect.m_serketPoisonPrefab = poison;
        aspect.m_shamashFirePrefab = FirePrefab("ShamashFire", 7.0f);
        GameObject blade = Prefab("KamohoHazard", typeof(BoxCollider), typeof(BossFinalKamohoAttack));
        blade.GetComponent<BoxCollider>().isTrigger = true;
        blade.GetComponent<BoxCollider>().size = new Vector3(2.0f, 6.0f, 4.0f);
        aspect.m_kamohoHazardPrefab = blade;
        // Itzli's blessing fades in with its second part
        aspect.m_itzliAspect = Child(a_item.gameObject, "m_itzliAspect", typeof(MeshRenderer));
        Child(aspect.m_itzliAspect, "Part", typeof(MeshRenderer));
    }
}
