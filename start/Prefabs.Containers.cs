// What ordinary rooms hold (Containers area): the "ContainerSpawnPoint"-tagged points of the plain
// rooms ("Modules/E...") whose ContainerSpawn picks one of its containers when the room is first
// entered: pots, bombs, room chests, spike traps, jump pads and the altar to a bonus room; the
// rooms' one-way platform; the seasonal level pieces ("SeasonalAssets/LevelPieces/...") blank.
// Built from the game's own components, with blank art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // Where the container spawn points of a plain room stand (on the floor), and the one over the
    // one-way platform
    public static readonly float[] CONTAINER_X = { -30.0f, -6.0f, 6.0f, 26.0f };
    public const float PLATFORM_X = -24.0f;
    public const float PLATFORM_TOP = 10.0f;

    private static readonly Dictionary<string, GameObject> s_containers = new Dictionary<string, GameObject>();

    static partial void RegisterContainers()
    {
        Blanks("SeasonalAssets/LevelPieces", typeof(GameObject));
        s_containers.Clear();
        foreach (GameObject container in new[] { Breakable("Pot", typeof(Pot)), Breakable("Bomb", typeof(Barrel)), RoomChest("ChestRandom", false), RoomChest("ChestRandomLocked", true), SpikeTrap(), JumpPadContainer(), BonusAltar() })
        {
            s_containers[container.name] = container;
        }
        HashSet<GameObject> rooms = new HashSet<GameObject>();
        foreach (string path in ResourcePaths.FilepathsInDirectoryRecursive("Modules/E"))
        {
            GameObject room = Resources.Load(path) as GameObject;
            if (room != null && rooms.Add(room))
            {
                FillPlainRoom(room);
            }
        }
    }

    // A container as the spawn points hold it ("Pot", "Bomb", "ChestRandom", "ChestRandomLocked",
    // "Spike", "JumpPad", "BonusAltar")
    public static GameObject Container(string a_name)
    {
        return s_containers[a_name];
    }

    // A plain room's pieces: the one-way platform and the container spawn points, each with the
    // containers it may hold and their chances (guessed; what is left of 1 holds nothing)
    private static void FillPlainRoom(GameObject a_room)
    {
        OneWay(a_room, new Vector3(PLATFORM_X, PLATFORM_TOP, 0.0f), 12.0f);
        ContainerSpawnPoint(a_room, CONTAINER_X[0], 2.0f, "Pot", 0.45f, "Bomb", 0.15f, "ChestRandom", 0.1f);
        ContainerSpawnPoint(a_room, CONTAINER_X[1], 2.0f, "Pot", 0.4f, "Spike", 0.2f, "ChestRandomLocked", 0.1f);
        ContainerSpawnPoint(a_room, CONTAINER_X[2], 2.0f, "Pot", 0.4f, "ChestRandom", 0.2f, "Bomb", 0.1f);
        ContainerSpawnPoint(a_room, CONTAINER_X[3], 2.0f, "Pot", 0.35f, "Spike", 0.15f, "BonusAltar", 0.1f);
        ContainerSpawnPoint(a_room, PLATFORM_X, PLATFORM_TOP + 2.0f, "Pot", 0.4f, "JumpPad", 0.3f);
    }

    // A "ContainerSpawnPoint"-tagged point with its ContainerSpawn: pairs of container name (or
    // container) and chance
    public static ContainerSpawn ContainerSpawnPoint(GameObject a_room, float a_x, float a_y, params object[] a_choices)
    {
        GameObject point = Child(a_room, "ContainerSpawn", typeof(ContainerSpawn));
        point.tag = "ContainerSpawnPoint";
        point.transform.localPosition = new Vector3(a_x, a_y, 0.0f);
        ContainerSpawn spawn = point.GetComponent<ContainerSpawn>();
        spawn.m_possibleContainers = new GameObject[a_choices.Length / 2];
        spawn.m_spawnChances = new float[a_choices.Length / 2];
        for (int i = 0; i < spawn.m_spawnChances.Length; ++i)
        {
            spawn.m_possibleContainers[i] = a_choices[2 * i] as GameObject ?? Container((string)a_choices[2 * i]);
            spawn.m_spawnChances[i] = (float)a_choices[2 * i + 1];
        }
        return spawn;
    }

    // A one-way platform: the "OneWay"-tagged solid slab named after its seasonal piece, and under
    // it the trigger (kept through the re-skin) that lets characters rising into it pass
    private static void OneWay(GameObject a_room, Vector3 a_top, float a_width)
    {
        GameObject platform = Child(a_room, "Oneway", typeof(BoxCollider));
        platform.tag = "OneWay";
        platform.transform.localPosition = a_top - new Vector3(0.0f, 0.5f, 0.0f);
        platform.GetComponent<BoxCollider>().size = new Vector3(a_width, 1.0f, 20.0f);
        GameObject below = Child(platform, "OneWayTrigger", typeof(BoxCollider), typeof(OneWayPlatform));
        below.tag = "NoSwap";
        below.layer = 2;
        BoxCollider trigger = below.GetComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = new Vector3(0.0f, -2.55f, 0.0f);
        trigger.size = new Vector3(a_width, 5.0f, 20.0f);
    }

    // The root a container is spawned as, which the pieces inside look up
    private static GameObject ContainerRoot(string a_name)
    {
        GameObject root = Prefab(a_name);
        root.tag = "SeasonalContainer";
        return root;
    }

    // A pot or a bomb: the "DynamicObject" the heroes' blows find (on the interactive objects'
    // layer) with its body, renderer and trigger. Its body rests on the floor behind the line the
    // characters walk, so that it does not block them (the game's physics layers let them pass).
    private static GameObject Breakable(string a_name, Type a_objectType)
    {
        GameObject root = ContainerRoot(a_name);
        GameObject body = Child(root, a_name + "Object", typeof(Rigidbody), typeof(BoxCollider), typeof(BoxCollider), typeof(MeshRenderer), a_objectType);
        body.tag = "DynamicObject";
        body.layer = 27;
        BoxCollider[] colliders = body.GetComponents<BoxCollider>();
        colliders[0].center = new Vector3(0.0f, 1.5f, 2.0f);
        colliders[0].size = new Vector3(1.6f, 3.0f, 1.0f);
        colliders[1].isTrigger = true;
        colliders[1].center = new Vector3(0.0f, 1.5f, 0.0f);
        colliders[1].size = new Vector3(2.0f, 3.0f, 2.0f);
        return root;
    }

    // A room chest: a chest of room loot, locked or not, on the interactive objects' layer
    private static GameObject RoomChest(string a_name, bool a_locked)
    {
        GameObject chest = ChestPrefab(typeof(GenericRoomLootChest), a_locked);
        chest.name = a_name;
        chest.transform.FindChild("Chest").gameObject.layer = 27;
        return chest;
    }

    // A spike trap: the plate (a BoobyTrap) that, a moment after a hero or an enemy steps on it,
    // raises its ground spikes out of the floor and later lowers them again
    private static GameObject SpikeTrap()
    {
        GameObject root = ContainerRoot("Spike");
        GameObject plate = FloorTrigger(root, "SpikeTrap", typeof(BoobyTrap));
        BoobyTrap trap = plate.GetComponent<BoobyTrap>();
        GameObject spikes = Child(plate, "Spikes", typeof(BoxCollider), typeof(MeshRenderer), typeof(Spikes));
        spikes.transform.localPosition = Vector3.down * trap.m_spikeHeight;
        BoxCollider blades = spikes.GetComponent<BoxCollider>();
        blades.isTrigger = true;
        blades.center = new Vector3(0.0f, -trap.m_spikeHeight / 2.0f, 0.0f);
        blades.size = new Vector3(3.0f, trap.m_spikeHeight, 4.0f);
        spikes.GetComponent<Spikes>().isGroundSpike = true;
        trap.m_triggeredObject = spikes;
        return root;
    }

    // A jump pad with the emitter it plays when something bounces off it
    private static GameObject JumpPadContainer()
    {
        GameObject root = ContainerRoot("JumpPad");
        GameObject pad = FloorTrigger(root, "JumpPad", typeof(JumpPad), typeof(MeshRenderer));
        // Guessed: how hard the pad throws (a hero's own jump is 35)
        pad.GetComponent<JumpPad>().m_jumpHeight = 60.0f;
        Child(pad, "FX_JumpPadHitEmitter", typeof(ParticleSystem));
        return root;
    }

    // The altar to a bonus room: a special exit, which the spawn point hands to the room
    private static GameObject BonusAltar()
    {
        GameObject root = Prefab("BonusAltar");
        Exit(root, Direction.DIRECTION_Special, 0.0f, ExitPoints.TransitionType.TRANSITION_BonusModule);
        return root;
    }

    // Waves that sweep a room (Raijin's trial) from its right wall to its left one, and from the
    // right wall again: spiked triggers that hurt and push back whoever they meet, each carried by
    // a mover (guessed: two of them, their size, speed and the wait that sets them apart)
    public static GameObject Waves(GameObject a_room)
    {
        GameObject waves = Child(a_room, "Waves");
        for (int i = 0; i < 2; ++i)
        {
            GameObject wave = TriggerBox(waves, "Wave" + i, ROOM_HALF_WIDTH, new Vector3(2.0f, 4.0f, 4.0f), typeof(SpikedPlatform), typeof(mover), typeof(MeshRenderer));
            mover track = wave.GetComponent<mover>();
            track.m_upDown = false;
            track.m_reverse = true;
            track.m_oneWayLoop = true;
            track.m_travelDistance = 2.0f * ROOM_HALF_WIDTH;
            track.m_travelSpeed = 10.0f;
            track.m_moveDelay = i * track.m_travelDistance / track.m_travelSpeed / 2.0f;
        }
        return waves;
    }

    // A flat trigger lying on the floor, left out of ray casts
    private static GameObject FloorTrigger(GameObject a_parent, string a_name, params Type[] a_components)
    {
        GameObject box = TriggerBox(a_parent, a_name, 0.0f, new Vector3(3.0f, 1.0f, 4.0f), a_components);
        box.layer = 2;
        return box;
    }
}
