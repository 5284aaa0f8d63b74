// The special rooms' prefabs (Rooms area): the off-map shops under "Modules/SpecialRooms/ShopRoom"
// and the event rooms under "Modules/SpecialRooms/<Low|Mid|High>Difficulty<Side>", built on the
// Level area's plain room with the game's own room-event, altar and shop components and the child
// names and tags their code reads (trials, fights, traps and the gallery in Prefabs.Rooms.Trials.cs;
// treasure, bonus and start rooms in Prefabs.Rooms.Bonus.cs). Rooms of kinds not built here stay
// the Level area's plain rooms.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // Where the shop's four spawn points (and the altars under them) stand, and their height
    public static readonly float[] SHOP_SPAWN_X = { -20.0f, -10.0f, 10.0f, 20.0f };
    public const float SHOP_SPAWN_Y = 5.0f;
    // Where an event room's altar, machine or first chest stands
    public const float EVENT_X = 0.0f;
    public const float CHEST_SPACING = 8.0f;

    private static readonly string[] SHOP_SPAWN_POINTS = { "SpawnPoint_Bonus", "SpawnPoint_Health", "SpawnPoint_Spirit", "SpawnPoint_Spell" };
    private static readonly string[] EVENT_SIDES = { "Forward", "Back", "Left", "Right" };

    static partial void RegisterRooms()
    {
        foreach (string file in ResourcePaths.FilesInPath("Modules/SpecialRooms/ShopRoom"))
        {
            Host.RegisterResource("Modules/SpecialRooms/ShopRoom/" + file, file == "BloodShop" ? Shop(file, typeof(BloodShopRoom), typeof(BloodShopRoomAltar)) : Shop(file, typeof(ShopRoom), typeof(ShopRoomAltar)));
        }

        // The event room kinds built here, by the file name less its side, and the builder of each
        Dictionary<string, Func<string, string, GameObject>> kinds = new Dictionary<string, Func<string, string, GameObject>>
        {
            { "Agni", (a_name, a_exit) => AltarRoom(a_name, a_exit, typeof(AgniRoom), typeof(AgniAltar)) },
            { "Lugh", (a_name, a_exit) => AltarRoom(a_name, a_exit, typeof(LughRoom), typeof(LughAltar)) },
            { "CasinoRoom", (a_name, a_exit) => CasinoRoom(a_name, a_exit, typeof(CasinoRoom)) },
            { "BloodCasinoRoom", (a_name, a_exit) => CasinoRoom(a_name, a_exit, typeof(BloodCasinoRoom)) },
            { "ThreeChest", (a_name, a_exit) => ChestRoom(a_name, a_exit, typeof(ThreeChestRoom), 3, typeof(GenericRoomLootChest)) },
            { "Jackpot", (a_name, a_exit) => ChestRoom(a_name, a_exit, typeof(JackpotRoom), 2, typeof(Chest)) },
        };
        TrialKinds(kinds);
        EventRooms(kinds);
        RegisterBonusRooms();
    }

    // Registers the event room files of the kinds given (by the file name less its side), each
    // built once by its kind's builder
    private static void EventRooms(Dictionary<string, Func<string, string, GameObject>> a_kinds)
    {
        Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
        foreach (string difficulty in new[] { "Low", "Mid", "High" })
        {
            foreach (string side in EVENT_SIDES)
            {
                string folder = "Modules/SpecialRooms/" + difficulty + "Difficulty" + side;
                foreach (string file in ResourcePaths.FilesInPath(folder))
                {
                    // The file name up to its side ("AgniBack", "BattleRoomBack_MB", "SG_Back_Medium")
                    string kind = file.Contains(side) ? file.Substring(0, file.IndexOf(side, StringComparison.Ordinal)) : file;
                    Func<string, string, GameObject> build;
                    if (!a_kinds.TryGetValue(kind, out build))
                    {
                        continue;
                    }
                    GameObject room;
                    if (!built.TryGetValue(file, out room))
                    {
                        room = build(file, side.Substring(0, 1));
                        built[file] = room;
                    }
                    Host.RegisterResource(folder + "/" + file, room);
                }
            }
        }
    }

    // The room's event: a "RoomEvent"-tagged child holding the event component, named for the editor
    private static GameObject RoomEventObject(GameObject a_room, string a_name, params Type[] a_components)
    {
        GameObject holder = Child(a_room, a_name, a_components);
        holder.tag = "RoomEvent";
        holder.GetComponent<RoomEvent>().EventName = a_name;
        return holder;
    }

    // A trigger box standing on the floor at a_x
    private static GameObject TriggerBox(GameObject a_parent, string a_name, float a_x, Vector3 a_size, params Type[] a_components)
    {
        List<Type> types = new List<Type> { typeof(BoxCollider) };
        types.AddRange(a_components);
        GameObject box = Child(a_parent, a_name, types.ToArray());
        box.transform.localPosition = new Vector3(a_x, 0.0f, 0.0f);
        BoxCollider collider = box.GetComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.center = new Vector3(0.0f, a_size.y / 2.0f, 0.0f);
        collider.size = a_size;
        return box;
    }

    private static Transform Point(GameObject a_parent, string a_name, Vector3 a_position)
    {
        GameObject point = Child(a_parent, a_name);
        point.transform.localPosition = a_position;
        return point.transform;
    }

    // An off-map shop: the return altar, and under each "SpawnPoint_*" of the shop event an altar
    // tagged "ShopRoomAltar" (its first child the particles it lights) that the pickup finds below it.
    private static GameObject Shop(string a_name, Type a_shopType, Type a_altarType)
    {
        GameObject room = Room(a_name, "", false, ExitPoints.TransitionType.TRANSITION_Return);
        GameObject shop = RoomEventObject(room, "Shop", a_shopType);
        for (int i = 0; i < SHOP_SPAWN_POINTS.Length; ++i)
        {
            Point(shop, SHOP_SPAWN_POINTS[i], new Vector3(SHOP_SPAWN_X[i], SHOP_SPAWN_Y, 0.0f));
            GameObject altar = TriggerBox(room, "ShopAltar" + i, SHOP_SPAWN_X[i], new Vector3(3.0f, SHOP_SPAWN_Y - 1.0f, 4.0f), a_altarType);
            altar.tag = "ShopRoomAltar";
            Child(altar, "Particles", typeof(ParticleSystem));
        }
        return room;
    }

    // A god's room: the event and its altar, a trigger the hero walks into, in the event's field
    // a_altarField (as the altar's component, or its object); hidden until the event raises it
    private static GameObject AltarRoom(string a_name, string a_exit, Type a_roomType, Type a_altarType, string a_altarField = "m_altar")
    {
        GameObject room = Room(a_name, a_exit, false);
        GameObject holder = RoomEventObject(room, a_roomType.Name, a_roomType);
        GameObject altar = TriggerBox(holder, a_altarType.Name, EVENT_X, new Vector3(4.0f, 6.0f, 4.0f), a_altarType, typeof(MeshRenderer));
        System.Reflection.FieldInfo field = a_roomType.GetField(a_altarField);
        field.SetValue(holder.GetComponent(a_roomType), field.FieldType == typeof(GameObject) ? (object)altar : altar.GetComponent(a_altarType));
        altar.SetActive(false);
        return room;
    }

    // A slot machine: the event is the machine (trigger and animation), with its loot spawn point
    // above it and two trap spawn points; good loot is hearts, influence or a spirit, bad a Grunt.
    private static GameObject CasinoRoom(string a_name, string a_exit, Type a_casinoType)
    {
        GameObject room = Room(a_name, a_exit, false);
        RoomEvent casino = EventBox(room, new Vector3(4.0f, 8.0f, 4.0f), a_casinoType, typeof(Animation));
        Transform loot = Point(casino.gameObject, "LootSpawnPoint", new Vector3(0.0f, 10.0f, 0.0f));
        Transform[] enemies = TrapPoints(room);
        LootType[] good = { LootType.LOOT_HalfHeart, LootType.LOOT_FullHeart, LootType.LOOT_Influence, LootType.LOOT_Spirit };
        float[] goodChances = { 0.3f, 0.2f, 0.4f, 0.1f };
        GameObject[] bad = { Resources.Load(EnemyType.ENEMY_Grunt.ResourcePath()) as GameObject };
        float[] badChances = { 1.0f };
        foreach (KeyValuePair<string, object> field in new Dictionary<string, object> { { "m_favorableLoot", good }, { "m_favorableSpawnChances", goodChances }, { "m_unfavorableLoot", bad }, { "m_unfavorableSpawnChances", badChances }, { "m_lootSpawnPoint", loot }, { "m_enemySpawnPoints", enemies } })
        {
            a_casinoType.GetField(field.Key).SetValue(casino, field.Value);
        }
        return room;
    }

    // A room of a_count unlocked chests at its chest spawn points: room-loot chests to choose from,
    // or empty ones whose reward the room gives
    private static GameObject ChestRoom(string a_name, string a_exit, Type a_roomType, int a_count, Type a_chestType)
    {
        GameObject room = Room(a_name, a_exit, false);
        GameObject holder = RoomEventObject(room, a_roomType.Name, a_roomType);
        Transform[] points = new Transform[a_count];
        for (int i = 0; i < a_count; ++i)
        {
            points[i] = Point(holder, "ChestSpawnPoint_" + (i + 1), new Vector3(EVENT_X + (i - (a_count - 1) / 2.0f) * CHEST_SPACING, 0.5f, 0.0f));
        }
        RoomEvent roomEvent = holder.GetComponent<RoomEvent>();
        a_roomType.GetField("m_chestSpawnPoints").SetValue(roomEvent, points);
        a_roomType.GetField("m_chestType").SetValue(roomEvent, ChestPrefab(a_chestType, false));
        return room;
    }
}
