// The event rooms that test the hero (Rooms area): the gods' trials (AspectTrialRoom), the fight
// rooms (FightRoom), Gran Bwa's binding (BoundRoom), the trap (TrapItemRoom) and the shooting
// gallery (ShootingGallery), each on the Level area's plain room with the children, points and
// prefabs the event's fields name. The enemies are the Enemies area's, the pots the Containers area's.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // Where a fight room's waves come in, either side of the trigger that starts them
    public static readonly float[] FIGHT_SPAWN_X = { -20.0f, 20.0f };
    // Where the gallery's floor breaks missed pots: beyond 8 either side of its middle
    public const float GALLERY_MISS_X = (ROOM_HALF_WIDTH + 8.0f) / 2.0f;

    // The event room kinds of this file, by the file name up to its side
    private static void TrialKinds(Dictionary<string, Func<string, string, GameObject>> a_kinds)
    {
        // The trial files have no class of their own: each is the gods' trial of its god
        a_kinds["Hermes"] = (a_name, a_exit) => TrialRoom(a_name, a_exit, AspectTrialRoom.TrialType.TYPE_Hermes);
        a_kinds["Loki"] = (a_name, a_exit) => TrialRoom(a_name, a_exit, AspectTrialRoom.TrialType.TYPE_Loki);
        a_kinds["Skadi"] = (a_name, a_exit) => TrialRoom(a_name, a_exit, AspectTrialRoom.TrialType.TYPE_Skadi);
        a_kinds["Zeph"] = (a_name, a_exit) => TrialRoom(a_name, a_exit, AspectTrialRoom.TrialType.TYPE_Zephyrus);
        // The battle rooms are Hachiman's fight ("prove your strength"); the waves are a guess:
        // Grunts, then a Grunt and a shield Grunt
        EnemyType[][] hachiman = { new[] { EnemyType.ENEMY_Grunt, EnemyType.ENEMY_ShieldGrunt }, new[] { EnemyType.ENEMY_Grunt, EnemyType.ENEMY_Grunt } };
        a_kinds["BattleRoom"] = (a_name, a_exit) => FightRoom(a_name, a_exit, global::FightRoom.FightRoomType.TYPE_Hachiman, hachiman);
        // The files without a class of their own are the fight rooms their enemies name: flies
        // (Swarm), worms (Tremors) and bombers (Kamikaze, "you smell gunpowder"); waves guessed
        EnemyType[][] flies = { new[] { EnemyType.ENEMY_SmallFly, EnemyType.ENEMY_Fly }, new[] { EnemyType.ENEMY_SmallFly, EnemyType.ENEMY_SpitFly } };
        a_kinds["Swarm"] = (a_name, a_exit) => FightRoom(a_name, a_exit, global::FightRoom.FightRoomType.TYPE_Flies, flies);
        EnemyType[][] worms = { new[] { EnemyType.ENEMY_Worm, EnemyType.ENEMY_SpitWorm }, new[] { EnemyType.ENEMY_Worm, EnemyType.ENEMY_Worm } };
        a_kinds["Tremors"] = (a_name, a_exit) => FightRoom(a_name, a_exit, global::FightRoom.FightRoomType.TYPE_Worms, worms);
        EnemyType[][] zealots = { new[] { EnemyType.ENEMY_SuicideGrunt, EnemyType.ENEMY_SuicideGruntFast }, new[] { EnemyType.ENEMY_SuicideGrunt, EnemyType.ENEMY_SuicideGruntFast } };
        a_kinds["Kamikaze"] = (a_name, a_exit) => FightRoom(a_name, a_exit, global::FightRoom.FightRoomType.TYPE_Zealots, zealots);
        a_kinds["Bound"] = BoundRoom;
        a_kinds["Trap"] = TrapRoom;
        // The gallery's files: "ShootingGallery<Side>" and the medium ones "SG_<Side>_Medium"
        a_kinds["ShootingGallery"] = GalleryRoom;
        a_kinds["SG_"] = GalleryRoom;
    }

    // The event (the first component) on a trigger box standing at the floor's middle, tagged RoomEvent
    private static RoomEvent EventBox(GameObject a_room, Vector3 a_size, params Type[] a_components)
    {
        GameObject box = Volume(a_room, a_components[0].Name, EVENT_X, a_size, a_components);
        box.tag = "RoomEvent";
        RoomEvent roomEvent = box.GetComponent<RoomEvent>();
        roomEvent.EventName = a_components[0].Name;
        return roomEvent;
    }

    // A trigger box the hero walks into, on the IgnoreRaycast layer (2) as the exits' triggers (casts
    // and spells pass through it)
    private static GameObject Volume(GameObject a_room, string a_name, float a_x, Vector3 a_size, params Type[] a_components)
    {
        GameObject box = TriggerBox(a_room, a_name, a_x, a_size, a_components);
        box.layer = 2;
        return box;
    }

    // A god's trial: the goal the god's power reaches is a trigger at the floor's middle (the
    // course to it is art: one blank piece that breaks when the goal is reached), with the point
    // the god's blessing appears at
    private static GameObject TrialRoom(string a_name, string a_exit, AspectTrialRoom.TrialType a_type)
    {
        GameObject room = Room(a_name, a_exit, false);
        AspectTrialRoom trial = (AspectTrialRoom)EventBox(room, new Vector3(4.0f, 6.0f, 4.0f), typeof(AspectTrialRoom));
        trial.m_trialType = a_type;
        trial.m_aspectSpawnPoint = Point(trial.gameObject, "AspectSpawnPoint", new Vector3(0.0f, 3.0f, 0.0f));
        trial.m_objectsToDestroy = new[] { Child(room, "TrialCourse", typeof(MeshRenderer)) };
        return room;
    }

    // A fight room: the trigger over the floor's middle that starts the waves, a spawn point each
    // side with its row of enemies (a_waves[point][wave]), where the loot and Hachiman's blessing
    // appear. The arena has no jump pads (a plain room has no pit to leave).
    private static GameObject FightRoom(string a_name, string a_exit, FightRoom.FightRoomType a_type, EnemyType[][] a_waves)
    {
        GameObject room = Room(a_name, a_exit, false);
        FightRoom fight = (FightRoom)EventBox(room, new Vector3(8.0f, 6.0f, 4.0f), typeof(FightRoom));
        fight.m_fightRoomType = a_type;
        fight.m_spawnPoints = new GameObject[a_waves.Length];
        fight.m_EnemySpawns = new Row[a_waves.Length];
        for (int i = 0; i < a_waves.Length; ++i)
        {
            fight.m_spawnPoints[i] = Point(room, "SpawnPoint_" + (i + 1), new Vector3(FIGHT_SPAWN_X[i], 2.0f, 0.0f)).gameObject;
            fight.m_EnemySpawns[i] = new Row { Enemies = Array.ConvertAll(a_waves[i], a_enemy => Resources.Load(a_enemy.ResourcePath()) as GameObject) };
        }
        fight.LootSpawnPoint = Point(room, "LootSpawnPoint", new Vector3(EVENT_X, 3.0f, 0.0f)).gameObject;
        fight.m_aspectSpawnPoint = Point(room, "AspectSpawnPoint", new Vector3(EVENT_X + 6.0f, 3.0f, 0.0f));
        fight.m_jumpPads = new JumpPad[0];
        return room;
    }

    // A trap: the bait at the floor's middle with its glow, and the two points the ambush (a Grunt
    // or a shield Grunt at each, a guess) appears at when the bait is taken
    private static GameObject TrapRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        TrapItemRoom trap = Event<TrapItemRoom>(room, "Trap");
        trap.m_itemSpawnPoint = Point(trap.gameObject, "ItemSpawnPoint", new Vector3(EVENT_X, 3.0f, 0.0f));
        trap.m_particle = Child(trap.gameObject, "Glow", typeof(ParticleSystem));
        trap.m_enemies = new[] { Resources.Load(EnemyType.ENEMY_Grunt.ResourcePath()) as GameObject, Resources.Load(EnemyType.ENEMY_ShieldGrunt.ResourcePath()) as GameObject };
        trap.m_enemySpawnPoints = TrapPoints(room);
        return room;
    }

    // Where a room's trap enemies appear (the casino's bad pulls, the trap's ambush)
    private static Transform[] TrapPoints(GameObject a_room)
    {
        return new[] { Point(a_room, "TrapSpawnPoint_1", new Vector3(-15.0f, 1.0f, 0.0f)), Point(a_room, "TrapSpawnPoint_2", new Vector3(15.0f, 1.0f, 0.0f)) };
    }

    // Gran Bwa's binding: the trigger at the floor's middle that binds the hero there (with its
    // particle), the grunt mages' two spawn points, the pit's kill zone under the floor (where the
    // blessing would appear) and the reward: a chest that proves the hero's strength
    private static GameObject BoundRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        BoundRoom bound = Event<BoundRoom>(room, "Bound");
        bound.m_enemies = new[] { Resources.Load(EnemyType.ENEMY_GruntMage.ResourcePath()) as GameObject };
        bound.m_spawnPoints = Array.ConvertAll(FIGHT_SPAWN_X, a_x => Point(room, "SpawnPoint", new Vector3(a_x, 2.0f, 0.0f)).gameObject);
        bound.m_aspectSpawnPoint = Point(room, "AspectSpawnPoint", new Vector3(EVENT_X, -10.0f, 0.0f));
        BoundRoomTrigger bind = Volume(room, "BindTrigger", EVENT_X, new Vector3(4.0f, 6.0f, 4.0f), typeof(BoundRoomTrigger)).GetComponent<BoundRoomTrigger>();
        bind.m_roomEvent = bound;
        bind.m_bindPosition = bind.transform;
        bind.m_bindParticle = Child(bind.gameObject, "BindParticle", typeof(ParticleSystem));
        bind.m_bindParticle.SetActive(false);
        bound.m_bindTrigger = bind;
        bound.EventLoot = new[] { ChestPrefab(typeof(Event_ProveYourStrengthChest), false) };
        bound.EventLoot_Chances = new[] { 1.0f };
        bound.EventLootSpawnPoint = Point(room, "EventLootSpawnPoint", new Vector3(EVENT_X + CHEST_SPACING, 0.5f, 0.0f)).gameObject;
        return room;
    }

    // The shooting gallery: the trigger at the floor's middle that starts it, the target at one
    // of two points far off (a golden Grunt that one pot fells, as the prize for the first pot
    // says: health guessed), three pots to shoot at it set down beside the trigger, where the
    // prize appears, and on the floor either side the triggers that break a pot that missed and
    // lies there (so that the next one comes; after two seconds, guessed)
    private static GameObject GalleryRoom(string a_name, string a_exit)
    {
        GameObject room = Room(a_name, a_exit, false);
        ShootingGallery gallery = (ShootingGallery)EventBox(room, new Vector3(4.0f, 6.0f, 4.0f), typeof(ShootingGallery));
        // Three tries: the code takes the third pot for the first one shot
        gallery.m_tries = 3;
        gallery.m_spawnPoints = new[] { Point(room, "TargetPoint", new Vector3(-30.0f, 2.0f, 0.0f)).gameObject, Point(room, "TargetPoint", new Vector3(30.0f, 2.0f, 0.0f)).gameObject };
        gallery.m_target = GruntPrefab("GalleryTarget", EnemyType.ENEMY_GoldenGrunt, 50);
        gallery.m_ammo = Container("Pot");
        gallery.m_ammoSpawnPoint = Point(room, "AmmoSpawnPoint", new Vector3(EVENT_X + 3.0f, 1.0f, 0.0f)).gameObject;
        gallery.LootSpawnPoint = Point(room, "LootSpawnPoint", new Vector3(EVENT_X, 3.0f, 0.0f)).gameObject;
        foreach (float x in new[] { -GALLERY_MISS_X, GALLERY_MISS_X })
        {
            Volume(room, "MissedPots", x, new Vector3(ROOM_HALF_WIDTH - 8.0f, 6.0f, 20.0f), typeof(SelfDestructTrigger)).GetComponent<SelfDestructTrigger>().m_destructTime = 2.0f;
        }
        return room;
    }
}
