// The rooms that give (Rooms area): the treasure rooms ("Modules/SpecialRooms/Treasure<Side>")
// with their chest, the secret shop, heal and spirit rooms among the bonus rooms
// ("Modules/SpecialRooms/BonusRoom") that a hidden altar leads to, the start room's event and
// resurrection altar, and the loot of a cleared room. Built on the Level area's rooms with the
// game's own components.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // Where the start room's resurrection altar stands (a guess: away from its way out)
    public const float RESURRECTION_ALTAR_X = 20.0f;

    // How far beside the way back a gift room's row of gifts starts, from -10 (its Points)
    public const float GIFT_OFFSET = 20.0f;

    private const string BONUS_ROOMS = "Modules/SpecialRooms/BonusRoom/";

    private static void RegisterBonusRooms()
    {
        // A treasure room's locked chest is set down by a container spawn point, on the first
        // visit only (Module.SetupPersistentObjects)
        foreach (string side in EVENT_SIDES)
        {
            string folder = "Modules/SpecialRooms/Treasure" + side;
            foreach (string file in ResourcePaths.FilesInPath(folder))
            {
                ContainerSpawnPoint(Resources.Load(folder + "/" + file) as GameObject, EVENT_X, 2.0f, ChestPrefab(typeof(TreasureRoomChest), true), 1.0f);
            }
        }

        // The bonus rooms a hidden altar picks from: money, item and breath (the Level area's),
        // and three copies of the secret shop's file, the shop and (by elimination: nothing else
        // names them) the heal and spirit rooms
        Host.RegisterResource(BONUS_ROOMS + "SecretShop", Shop("SecretShop", typeof(SecretShopRoom), typeof(ShopRoomAltar)));
        GameObject heal;
        BonusRoom<SecretHealRoom>("SecretHealRoom", out heal);
        Host.RegisterResource(BONUS_ROOMS + "SecretShop 1", heal);
        Host.RegisterResource(BONUS_ROOMS + "SecretShop 2", GiftRoom(typeof(SecretSpiritRoom), "SpiritSpawnPoint"));

        // Every floor's start room: the event that lowers the heroes in on floor 1, and the altar
        // a fallen partner is revived at (it removes itself in single player)
        HashSet<GameObject> starts = new HashSet<GameObject>();
        foreach (string file in ResourcePaths.FilesInPath("Modules/Start"))
        {
            starts.Add(Resources.Load("Modules/Start/" + file) as GameObject);
        }
        foreach (GameObject start in starts)
        {
            Event<StartRoomEvent>(start, "Start");
            Volume(start, "ResurrectionAltar", RESURRECTION_ALTAR_X, new Vector3(4.0f, 6.0f, 4.0f), typeof(ResurrectionAltar), typeof(MeshRenderer));
        }

        // Each room whose enemies come from its spawn points drops loot when it is cleared (and
        // runs the heroes' weapon and blessing hooks of a cleared room): a half heart, influence
        // or a stat chest that falls to the floor, or nothing (chances guessed)
        GameObject[] loot = { Resources.Load("Loot/HealthHalf") as GameObject, Resources.Load("Loot/Influence") as GameObject, ChestPrefab(typeof(GenericStatChest), false) };
        HashSet<GameObject> fights = new HashSet<GameObject>();
        foreach (string path in ResourcePaths.FilepathsInDirectoryRecursive("Modules/"))
        {
            GameObject room = Resources.Load(path) as GameObject;
            if (room.GetComponentInChildren<ArchetypeSpawner>() != null && fights.Add(room))
            {
                SpawnLootOnCompletion completion = Event<SpawnLootOnCompletion>(room, "CompletionLoot");
                completion.m_loot = loot;
                completion.m_spawnChances = new[] { 0.15f, 0.15f, 0.05f };
            }
        }
    }

    // A bonus room of three gifts to choose one of (breaths, spirits): where each appears, with its
    // glow, in a row beside the way back (the hero comes in at the altar and takes none unasked)
    private static GameObject GiftRoom(Type a_roomType, string a_point)
    {
        GameObject room = Room("Room_" + a_roomType.Name, "", false, ExitPoints.TransitionType.TRANSITION_Return);
        RoomEvent gift = RoomEventObject(room, a_roomType.Name, a_roomType).GetComponent<RoomEvent>();
        Transform[] points = Points(room, a_point, 3);
        foreach (Transform point in points)
        {
            point.localPosition += Vector3.right * GIFT_OFFSET;
        }
        a_roomType.GetField("m_itemSpawnPoints").SetValue(gift, points);
        a_roomType.GetField("m_particles").SetValue(gift, Array.ConvertAll(points, a_spawn => Child(a_spawn.gameObject, "Glow", typeof(MeshRenderer))));
        return room;
    }
}
