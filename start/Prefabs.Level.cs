// The floor's prefabs (Level area): plain room modules under "Modules/..." with the tagged
// boundaries, floor, exits (ExitTrigger + ExitPoints + LockedDoor), enemy spawn points and room
// events that Module and LevelManager look for; the enemies under "Characters/Enemies/...";
// the boss rooms and bosses. Built from the game's own components, with blank art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // Half the width of a plain room, and its height
    public const float ROOM_HALF_WIDTH = 40.0f;
    public const float ROOM_HEIGHT = 40.0f;
    // Where the exits sit along the floor
    public const float SIDE_EXIT_X = 36.0f;
    public const float DEPTH_EXIT_X = 12.0f;
    public const float SPECIAL_EXIT_X = 24.0f;
    // Where the enemies of a plain room spawn
    public static readonly float[] ENEMY_SPAWN_X = { -20.0f, 0.0f, 20.0f };

    private static GameObject s_grunt;

    static partial void RegisterLevel()
    {
        s_grunt = GruntPrefab("Grunt", EnemyType.ENEMY_Grunt, 200);
        Host.RegisterResource(EnemyType.ENEMY_Grunt.ResourcePath(), s_grunt);
        Host.RegisterResource(EnemyType.ENEMY_ShieldGrunt.ResourcePath(), GruntPrefab("ShieldGrunt", EnemyType.ENEMY_ShieldGrunt, 300));
        // The golden grunt always drops influence
        GameObject golden = GruntPrefab("GoldenGrunt", EnemyType.ENEMY_GoldenGrunt, 200);
        golden.GetComponent<Grunt>().m_chanceToDropInfluence = 1.0f;
        golden.GetComponent<Grunt>().m_amountOfInluenceToDrop = 10;
        Host.RegisterResource(EnemyType.ENEMY_GoldenGrunt.ResourcePath(), golden);

        foreach (string folder in ModuleFolders())
        {
            if (folder.StartsWith("SpecialRooms/TutorialRoom", StringComparison.Ordinal))
            {
                continue;
            }
            GameObject room = ModuleRoom(folder);
            if (room == null)
            {
                continue;
            }
            foreach (string file in ResourcePaths.FilesInPath("Modules/" + folder))
            {
                Host.RegisterResource("Modules/" + folder + "/" + file, room);
            }
        }
        Host.RegisterResource("Modules/SpecialRooms/BonusRoom/SecretMoneyRoom", SecretMoneyRoom());
        Host.RegisterResource("Modules/SpecialRooms/BonusRoom/SecretItemRoom", SecretItemRoom());
        Host.RegisterResource("Modules/SpecialRooms/BonusRoom/SecretBreathRoom", GiftRoom(typeof(SecretBreathRoom), "BreathSpawnPoint"));
        foreach (EnemyType rival in new[] { EnemyType.ENEMY_BossPlayerMemnon, EnemyType.ENEMY_BossPlayerTheseus, EnemyType.ENEMY_BossPlayerGilgamesh, EnemyType.ENEMY_BossPlayerChulainn, EnemyType.ENEMY_BossPlayerGhat, EnemyType.ENEMY_BossPlayerMidas, EnemyType.ENEMY_BossPlayerHanuman })
        {
            Host.RegisterResource(rival.ResourcePath(), BossPlayerPrefab(rival));
        }
        Host.RegisterResource("Modules/BossRooms/Player", PlayerBossRoom());
        // The astral floor's fixed rooms: start, four respites, then the god (the boss rooms are the
        // Astral area's)
        Host.RegisterResource("Modules/SpecialRooms/AstralPreset/Start", Room("Room_AstralStart", "R", false));
        for (int i = 1; i <= 4; ++i)
        {
            Host.RegisterResource("Modules/SpecialRooms/AstralPreset/Respite" + i, RespiteRoom(i % 2 == 1 ? "LB" : "RB"));
        }
        Host.RegisterResource("Modules/SpecialRooms/AstralPreset/FinalBoss", FinalBossRoom());
        Host.RegisterResource(EnemyType.ENEMY_FinalBoss.ResourcePath(), FinalBoss());
        Host.RegisterResource("Modules/CutsceneRooms/PlayerBossCutscene", PlayerBossCutsceneRoom());
    }

    // A rival hero: its BossPlayer class with its own AI, the dash damage zone, cast point, hand
    // and hip bone the code looks up, a start weapon, the spells it casts and the pieces it throws
    private static GameObject BossPlayerPrefab(EnemyType a_type)
    {
        string name = a_type.ResourcePath().Substring(a_type.ResourcePath().LastIndexOf('/') + 1);
        GameObject boss = Prefab(name);
        Rival(boss, a_type, true);
        return boss;
    }

    // The rival's body on a_body; only a fighting one gets its AI
    private static void Rival(GameObject a_body, EnemyType a_type, bool a_fights)
    {
        Type bossType = RIVALS[a_type][0];
        foreach (Type component in new[] { typeof(CharacterController), bossType, typeof(Movement), typeof(Animation), a_fights ? RIVALS[a_type][1] : null })
        {
            if (component != null)
            {
                Scenes.Blank(a_body.AddComponent(component));
            }
        }
        a_body.tag = "Enemy";
        a_body.layer = 11;
        CharacterController controller = a_body.GetComponent<CharacterController>();
        controller.height = 4.0f;
        controller.radius = 1.0f;
        controller.center = new Vector3(0.0f, controller.height / 2.0f, 0.0f);
        Child(a_body, "Renderer", typeof(SkinnedMeshRenderer));
        BossPlayer rival = a_body.GetComponent<BossPlayer>();
        rival.m_type = a_type;
        rival.m_eMaxHealth = 3000;
        GameObject zone = Child(a_body, "DashDamageZone", typeof(BoxCollider), typeof(DamageZone));
        zone.GetComponent<BoxCollider>().isTrigger = true;
        // Guessed: the reach of its dashing blade, and the hand it casts and throws from
        zone.GetComponent<BoxCollider>().center = new Vector3(0.0f, 2.0f, 0.0f);
        zone.GetComponent<BoxCollider>().size = new Vector3(4.0f, 4.0f, 4.0f);
        rival.m_spellCastPoint = Point(a_body, "SpellCastPoint", new Vector3(0.0f, 2.5f, 0.0f));
        rival.m_leftHand = Child(a_body, "LeftHand").transform;
        Child(Child(a_body, "joints"), "Hips").transform.localPosition = new Vector3(0.0f, 2.0f, 0.0f);
        rival.m_startWeapon = Weapon(global::Weapon.WeaponType.TYPE_Generic);
        rival.m_startSpell = Spell(typeof(Spell_Bullet));
        rival.m_tiamatBreathPrefab = RivalBreath(Breath.BreathType.BREATH_Tiamat);
        rival.m_serketBreathPrefab = RivalBreath(Breath.BreathType.BREATH_Serket);
        RivalPieces(rival);
        foreach (System.Reflection.FieldInfo field in bossType.GetFields())
        {
            if (field.FieldType == typeof(GameObject) && field.Name.EndsWith("SpellPrefab", StringComparison.Ordinal))
            {
                field.SetValue(rival, Spell(typeof(Spell_Bullet)));
            }
        }
    }

    // The breath a rival holds up in its hand
    private static GameObject RivalBreath(Breath.BreathType a_type)
    {
        GameObject breath = Prefab("BreathOf" + a_type.ToString().Substring("BREATH_".Length), typeof(SphereCollider), typeof(MeshRenderer), typeof(Pickup_Breath));
        breath.GetComponent<Collider>().isTrigger = true;
        breath.GetComponent<Pickup_Breath>().m_breathType = a_type;
        return breath;
    }

    // The rival's room on floor 7: its event with where the rival stands and dashes, the spawn
    // points of the rivals' attacks, and the jump pad (the level exit) shown when it is over
    private static GameObject PlayerBossRoom()
    {
        GameObject room;
        // The rival starts facing left, towards the way in
        PlayerBossEvent fight = BossRoom<PlayerBossEvent>("PlayerBoss", new Vector3(30.0f, 2.0f, 0.0f), out room);
        fight.DashTrailLeft = Point(room, "DashTrailLeft", new Vector3(-ROOM_HALF_WIDTH + 4.0f, 0.0f, 0.0f));
        fight.DashTrailRight = Point(room, "DashTrailRight", new Vector3(ROOM_HALF_WIDTH - 4.0f, 0.0f, 0.0f));
        // Chulainn's four fires over the floor, Gilgamesh's rocks out of each wall, Midas's ten
        // golden rocks from the ceiling
        fight.ChulainnFireSpawns = Row(room, "ChulainnFireSpawn", 4, 2.0f);
        fight.GilgameshLeftRockSpawns = Column(room, "GilgameshLeftRockSpawn", -ROOM_HALF_WIDTH + 2.0f);
        fight.GilgameshRightRockSpawns = Column(room, "GilgameshRightRockSpawn", ROOM_HALF_WIDTH - 2.0f);
        fight.MidasRainSpawns = Row(room, "MidasRainSpawn", 10, ROOM_HEIGHT - 5.0f);
        return room;
    }

    // Where the beaten rival tells the story: the rivals as the cutscene shows them, the way in
    // and an altar back
    private static GameObject PlayerBossCutsceneRoom()
    {
        GameObject room = Room("Room_PlayerBossCutscene", "B", false, ExitPoints.TransitionType.TRANSITION_Return);
        GilgameshBossCutscene cutscene = Event<GilgameshBossCutscene>(room, "PlayerBossCutscene");
        cutscene.m_Gilgamesh = CutsceneRival(room, EnemyType.ENEMY_BossPlayerGilgamesh);
        cutscene.m_Chulainn = CutsceneRival(room, EnemyType.ENEMY_BossPlayerChulainn);
        return room;
    }

    // A rival as the cutscene shows it: its body without the fighting mind
    private static GameObject CutsceneRival(GameObject a_room, EnemyType a_type)
    {
        GameObject rival = Child(a_room, a_type.ToString().Substring("ENEMY_BossPlayer".Length));
        rival.transform.localPosition = new Vector3(-10.0f, 0.0f, 0.0f);
        Rival(rival, a_type, false);
        return rival;
    }

    // A respite: its event with where the breath, the spirit and the hearts appear
    private static GameObject RespiteRoom(string a_exits)
    {
        GameObject room = Room("Room_Respite" + a_exits, a_exits, false);
        RespiteRoom respite = Event<RespiteRoom>(room, "Respite");
        respite.m_HealthSpawnPoints = Points(room, "HealthSpawnPoint", 2);
        respite.m_breathSpawnPoint = Points(room, "BreathSpawnPoint", 1)[0];
        respite.m_SpiritSpawnPoint = Points(room, "SpiritSpawnPoint", 1)[0];
        return room;
    }

    // The god's room: the event with where the god stands, the paths its weapon, spell and
    // blessing fly, the room's corners, and the way in (which closes behind the hero)
    private static GameObject FinalBossRoom()
    {
        GameObject room = Room("Room_FinalBoss", "L", false);
        FinalBossEvent fight = Event<FinalBossEvent>(room, "FinalBoss");
        fight.BossSpawnPosition = Child(room, "BossSpawnPosition");
        fight.BossSpawnPosition.transform.localPosition = new Vector3(20.0f, 2.0f, 0.0f);
        fight.ItemAttackPositions = Points(room, "ItemAttackPosition", 3);
        fight.ItemIdlePath = Points(room, "ItemIdlePoint", 4);
        fight.WhirlwindPoints = Points(room, "WhirlwindPoint", 4);
        fight.BottomLeftPoint = Child(room, "BottomLeftPoint").transform;
        fight.BottomLeftPoint.localPosition = new Vector3(-ROOM_HALF_WIDTH, 0.0f, 0.0f);
        fight.TopRightPoint = Child(room, "TopRightPoint").transform;
        fight.TopRightPoint.localPosition = new Vector3(ROOM_HALF_WIDTH, ROOM_HEIGHT, 0.0f);
        fight.LeftExit = room.transform.FindChild("LeftExit_Normal").gameObject;
        return room;
    }

    // The reigning god: BossFinal with its AI, its second renderer, shield and hip bone, and the
    // weapon, spell and blessing it fights with
    private static GameObject FinalBoss()
    {
        GameObject boss = EnemyPrefab("BossFinal", typeof(BossFinal), typeof(AI_BossFinal));
        boss.AddComponent<CapsuleCollider>();
        boss.AddComponent<Animation>();
        BossFinal god = boss.GetComponent<BossFinal>();
        god.m_type = EnemyType.ENEMY_FinalBoss;
        god.m_eMaxHealth = 5000;
        Child(boss, "Renderer2", typeof(SkinnedMeshRenderer));
        god.m_shield = Child(boss, "Shield", typeof(MeshRenderer));
        Child(Child(boss, "joints"), "Hips").transform.localPosition = new Vector3(0.0f, 2.0f, 0.0f);
        god.m_weaponPrefab = FinalItem(typeof(BossFinalWeapon), typeof(AI_BossFinalWeapon));
        god.m_spellPrefab = FinalItem(typeof(BossFinalSpell), typeof(AI_BossFinalSpell));
        god.m_aspectPrefab = FinalItem(typeof(BossFinalAspect), typeof(AI_BossFinalAspect));
        return boss;
    }

    // One of the god's flying items: its class and its own AI, an "Animator" child; renderers, damage
    // zones and spells where its fields ask for them
    private static GameObject FinalItem(Type a_itemType, Type a_aiType)
    {
        GameObject item = EnemyPrefab(a_itemType.Name, a_itemType, a_aiType);
        item.AddComponent<Animation>();
        Child(item, "Animator");
        BossFinalItem final = item.GetComponent<BossFinalItem>();
        final.m_eMaxHealth = 500;
        final.m_startSpell = Spell(typeof(Spell_Bullet));
        GodItemPieces(final);
        foreach (System.Reflection.FieldInfo field in a_itemType.GetFields())
        {
            if (field.GetValue(final) != null)
            {
                continue;
            }
            if (field.FieldType == typeof(DamageZone))
            {
                GameObject zone = Child(item, field.Name, typeof(BoxCollider), typeof(DamageZone));
                zone.GetComponent<Collider>().isTrigger = true;
                field.SetValue(final, zone.GetComponent<DamageZone>());
            }
            else if (field.FieldType == typeof(GameObject) && field.Name.Contains("Spell"))
            {
                field.SetValue(final, Spell(typeof(Spell_Bullet)));
            }
            else if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(final, Child(item, field.Name, typeof(MeshRenderer)));
            }
        }
        return item;
    }

    // A boss chest: the SeasonalContainer-tagged body and the chest's trigger with its animation
    private static GameObject BossChest()
    {
        GameObject root = Prefab("BossChest", typeof(Rigidbody), typeof(BoxCollider));
        root.tag = "SeasonalContainer";
        // Its body behind the line the characters walk, so that it lands without blocking them
        root.GetComponent<BoxCollider>().center = new Vector3(0.0f, 0.0f, 2.0f);
        GameObject chest = Child(root, "Chest", typeof(BoxCollider), typeof(Animation), typeof(BossChest));
        chest.GetComponent<BoxCollider>().isTrigger = true;
        chest.GetComponent<BoxCollider>().size = new Vector3(3.0f, 3.0f, 3.0f);
        Child(root, "EffectSpawnPoint").tag = "EffectSpawnPoint";
        return root;
    }

    // A grunt with its AI, the designer's stats its Start reads, the animation it rides the
    // Burrower with and its launch collider
    private static GameObject GruntPrefab(string a_name, EnemyType a_type, int a_health)
    {
        GameObject enemy = EnemyPrefab(a_name, typeof(Grunt), typeof(AI_Grunt));
        enemy.AddComponent<Animation>();
        LaunchCollider(enemy);
        Grunt grunt = enemy.GetComponent<Grunt>();
        grunt.m_type = a_type;
        grunt.m_eMaxHealth = a_health;
        grunt.m_eMeleePower = 25;
        grunt.m_eKnockbackTime = 0.5f;
        grunt.m_eDashTime = 0.3f;
        return enemy;
    }

    // A room's event: on a "RoomEvent"-tagged child, saved under its event name
    private static T Event<T>(GameObject a_room, string a_eventName) where T : RoomEvent
    {
        T roomEvent = RoomEventObject(a_room, typeof(T).Name, typeof(T)).GetComponent<T>();
        roomEvent.EventName = a_eventName;
        return roomEvent;
    }

    // A bonus room: the way back, and its event tagged RoomEvent
    public static T BonusRoom<T>(string a_name, out GameObject a_room) where T : RoomEvent
    {
        a_room = Room("Room_" + a_name, "", false, ExitPoints.TransitionType.TRANSITION_Return);
        return RoomEventObject(a_room, a_name, typeof(T)).GetComponent<T>();
    }

    private static Transform[] Points(GameObject a_room, string a_name, int a_count)
    {
        Transform[] points = new Transform[a_count];
        for (int i = 0; i < a_count; ++i)
        {
            points[i] = Child(a_room, a_name + i).transform;
            points[i].localPosition = new Vector3(-10.0f + 10.0f * i, 2.0f, 0.0f);
        }
        return points;
    }

    private static GameObject SecretMoneyRoom()
    {
        GameObject room;
        BonusRoom<SecretMoneyRoom>("SecretMoneyRoom", out room).m_itemSpawnPoints = Points(room, "InfluenceSpawnPoint", 3);
        return room;
    }

    private static GameObject SecretItemRoom()
    {
        GameObject room;
        BonusRoom<SecretItemRoom>("SecretItemRoom", out room).m_itemSpawnPoint = Points(room, "ItemSpawnPoint", 1)[0];
        return room;
    }

    // The registered Grunt (Characters/Enemies/Grunt), for other areas' tests and rooms
    public static GameObject Grunt()
    {
        return s_grunt;
    }

    private static IEnumerable<string> ModuleFolders()
    {
        HashSet<string> folders = new HashSet<string>();
        foreach (string path in ResourcePaths.FilepathsInDirectoryRecursive("Modules/"))
        {
            string folder = path.Substring("Modules/".Length, path.LastIndexOf('/') - "Modules/".Length);
            if (folders.Add(folder))
            {
                yield return folder;
            }
        }
    }

    // A plain room for a module folder: its exits follow the module type the folder serves.
    private static GameObject ModuleRoom(string a_folder)
    {
        string name = a_folder.Substring(a_folder.LastIndexOf('/') + 1);
        if (a_folder.StartsWith("E", StringComparison.Ordinal) && a_folder.Contains("_"))
        {
            return Room("Room_E" + name.Substring(name.IndexOf('_') + 1), name.Substring(name.IndexOf('_') + 1), true);
        }
        switch (a_folder)
        {
            case "Start":
                return Room("Room_Start", "F", false);
            case "SpecialRooms/BonusRoom":
            case "SpecialRooms/ShopRoom":
                return Room("Room_" + name, "", false, ExitPoints.TransitionType.TRANSITION_Return);
            case "SpecialRooms/AstralLeftRight":
                return Room("Room_" + name, "LR", true);
        }
        if (a_folder.StartsWith("SpecialRooms/", StringComparison.Ordinal))
        {
            // Dead ends: treasure, shop entrance and event rooms, named after their one exit
            foreach (string side in new[] { "Forward", "Back", "Left", "Right" })
            {
                if (name.EndsWith(side, StringComparison.Ordinal))
                {
                    bool shop = name.StartsWith("Shop", StringComparison.Ordinal);
                    return Room("Room_" + name, side.Substring(0, 1), false, shop ? ExitPoints.TransitionType.TRANSITION_Shop : (ExitPoints.TransitionType?)null);
                }
            }
        }
        return null;
    }

    // A room: floor, walls and camera boundaries; an exit for each letter of a_exits (L, R, F, B);
    // enemy spawn points when a_enemies; a special exit (altar) of the given transition.
    public static GameObject Room(string a_name, string a_exits, bool a_enemies, ExitPoints.TransitionType? a_special = null)
    {
        GameObject room = Prefab(a_name, typeof(ModuleInfo));
        Solid(room, "FlatLarge", new Vector3(0.0f, -1.0f, 0.0f), new Vector3(ROOM_HALF_WIDTH * 2.0f + 4.0f, 2.0f, 20.0f));
        Solid(room, "PillarXLarge", new Vector3(-ROOM_HALF_WIDTH - 1.0f, ROOM_HEIGHT / 2.0f, 0.0f), new Vector3(2.0f, ROOM_HEIGHT, 20.0f));
        Solid(room, "PillarXLarge", new Vector3(ROOM_HALF_WIDTH + 1.0f, ROOM_HEIGHT / 2.0f, 0.0f), new Vector3(2.0f, ROOM_HEIGHT, 20.0f));
        Boundary(room, "LeftCameraBoundary", new Vector3(-ROOM_HALF_WIDTH, 0.0f, 0.0f));
        Boundary(room, "RightCameraBoundary", new Vector3(ROOM_HALF_WIDTH, 0.0f, 0.0f));
        Boundary(room, "TopCameraBoundary", new Vector3(0.0f, ROOM_HEIGHT, 0.0f));
        Boundary(room, "BottomCameraBoundary", new Vector3(0.0f, -5.0f, 0.0f));
        foreach (char exit in a_exits)
        {
            switch (exit)
            {
                case 'L': Exit(room, Direction.DIRECTION_Left, -SIDE_EXIT_X, ExitPoints.TransitionType.TRANSITION_Normal); break;
                case 'R': Exit(room, Direction.DIRECTION_Right, SIDE_EXIT_X, ExitPoints.TransitionType.TRANSITION_Normal); break;
                case 'F': Exit(room, Direction.DIRECTION_Forward, -DEPTH_EXIT_X, ExitPoints.TransitionType.TRANSITION_Normal); break;
                case 'B': Exit(room, Direction.DIRECTION_Back, DEPTH_EXIT_X, ExitPoints.TransitionType.TRANSITION_Normal); break;
            }
        }
        if (a_special.HasValue)
        {
            Exit(room, Direction.DIRECTION_Special, a_exits.Length == 0 ? 0.0f : SPECIAL_EXIT_X, a_special.Value);
        }
        if (a_enemies)
        {
            for (int i = 0; i < ENEMY_SPAWN_X.Length; ++i)
            {
                EnemySpawnPoint(room, new Vector3(ENEMY_SPAWN_X[i], 2.0f, 0.0f), ENEMY_MIXES[i]);
            }
        }
        Waypoints(room, ROOM_HALF_WIDTH, WAYPOINT_Y);
        return room;
    }

    public static GameObject EnemySpawnPoint(GameObject a_room, Vector3 a_position, params ArchetypeSpawner.Archetype[] a_types)
    {
        GameObject point = Child(a_room, "EnemySpawnPoint", typeof(ArchetypeSpawner));
        point.tag = "EnemySpawnPoint";
        point.transform.localPosition = a_position;
        point.GetComponent<ArchetypeSpawner>().SpawnTypes = a_types;
        return point;
    }

    private static void Solid(GameObject a_room, string a_name, Vector3 a_center, Vector3 a_size)
    {
        GameObject solid = Child(a_room, a_name, typeof(BoxCollider));
        // The room's ground and walls (named as the seasonal level pieces), which the AIs and
        // launched bodies know by this tag
        solid.tag = "Seasonal";
        solid.transform.localPosition = a_center;
        solid.GetComponent<BoxCollider>().size = a_size;
    }

    private static void Boundary(GameObject a_room, string a_tag, Vector3 a_position)
    {
        GameObject boundary = Child(a_room, a_tag);
        boundary.tag = a_tag;
        boundary.transform.localPosition = a_position;
    }

    // An exit: "<Dir>Exit" holding the door (LockedDoor with its lock) and "Gate/Trigger", the
    // ExitTrigger-tagged trigger with ExitPoints (ExitPoints looks for the door two levels up).
    // A special exit is an altar: its first child carries the renderer it lights up.
    public static ExitPoints Exit(GameObject a_room, Direction a_direction, float a_x, ExitPoints.TransitionType a_transition)
    {
        GameObject exit = Child(a_room, a_direction.ToString().Substring("DIRECTION_".Length) + "Exit_" + a_transition.ToString().Substring("TRANSITION_".Length));
        exit.transform.localPosition = new Vector3(a_x, 0.0f, 0.0f);
        GameObject gate = Child(exit, "Gate");
        GameObject trigger = Child(gate, "Trigger", typeof(BoxCollider), typeof(ExitPoints), typeof(Animation));
        trigger.tag = "ExitTrigger";
        trigger.layer = 2;
        BoxCollider box = trigger.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0.0f, 3.0f, 0.0f);
        box.size = new Vector3(6.0f, 6.0f, 20.0f);
        Child(trigger, "Altar", typeof(MeshRenderer));
        ExitPoints points = trigger.GetComponent<ExitPoints>();
        points.m_controlDirection = a_direction;
        points.m_transitionType = a_transition;
        if (a_transition == ExitPoints.TransitionType.TRANSITION_Normal)
        {
            GameObject door = Child(exit, "Door", typeof(MeshRenderer), typeof(LockedDoor));
            LockedDoor locked = door.GetComponent<LockedDoor>();
            GameObject padlock = Child(door, "Lock", typeof(BoxCollider), typeof(MeshRenderer));
            padlock.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
            padlock.SetActive(false);
            locked.m_lock = padlock;
            locked.m_exitPoint = points;
            points.m_portcullis = locked;
        }
        return points;
    }

    // An enemy: its class and AI with the CharacterController and Movement they drive, the
    // "Renderer" child whose material the code reads, on the Enemies layer, tagged Enemy.
    public static GameObject EnemyPrefab(string a_name, Type a_enemyType, Type a_aiType, Type a_movementType = null)
    {
        GameObject enemy = Prefab(a_name, typeof(CharacterController), a_enemyType, a_movementType ?? typeof(Movement));
        if (a_aiType != null)
        {
            Scenes.Blank(enemy.AddComponent(a_aiType));
        }
        enemy.tag = "Enemy";
        enemy.layer = 11;
        CharacterController controller = enemy.GetComponent<CharacterController>();
        controller.height = 4.0f;
        controller.radius = 1.0f;
        controller.center = new Vector3(0.0f, controller.height / 2.0f, 0.0f);
        Child(enemy, "Renderer", typeof(SkinnedMeshRenderer));
        return enemy;
    }
}
