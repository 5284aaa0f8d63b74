// The tools area: the BattleRoom sandbox's room and panel (BattleRoomGUI's arrays and spawn points)
// and iTween's sample scene, built from the game's own components with blank art.
using System;
using UnityEngine;

public static partial class Prefabs
{
    // The heroes, enemies and pickups the sandbox's panel offers
    private static GameObject[] s_battleRoomHeroes;
    private static GameObject[] s_battleRoomEnemies;
    private static GameObject[] s_battleRoomPickups;
    private static readonly string[] BATTLE_ROOM_ENEMIES = { "Grunt", "ShieldGrunt", "FlySmall", "Fly", "FireFly", "LoveBug", "SpitFly", "MamaFly", "GruntMage", "Worm", "SpitWorm", "SuicideGrunt", "SuicideGruntFast", "BurningSuicideGrunt", "MegaSuicideGrunt", "Alchemist", "IceAlchemist", "LightningAlchemist", "Stalker", "Brute", "DemonPot" };

    static partial void RegisterTools()
    {
        s_battleRoomHeroes = Array.ConvertAll(Scenes.HEROES, Hero);
        // The Grunt first, then every other fighting enemy of the Enemies area
        s_battleRoomEnemies = Array.ConvertAll(BATTLE_ROOM_ENEMIES, a_name => Resources.Load("Characters/Enemies/" + a_name) as GameObject);
        s_battleRoomPickups = new GameObject[] { Resources.Load("Loot/Health") as GameObject, Resources.Load("Loot/Influence") as GameObject, Resources.Load("Loot/Breaths/BreathOfRaijin") as GameObject, FollowerPickup() };
    }

    // The sandbox: its room (bounds, floor, an enemy spawn point for re-theming with enemies) and
    // the panel's heroes, enemies, pickups and spawn points
    public static void FillBattleRoom(BattleRoomGUI a_gui)
    {
        GameObject room = a_gui.gameObject;
        Scenes.Blank(room.AddComponent<ModuleInfo>());
        room.transform.FindChild("LeftBoundary").localPosition = new Vector3(-ROOM_HALF_WIDTH, 0.0f, 0.0f);
        room.transform.FindChild("RightBoundary").localPosition = new Vector3(ROOM_HALF_WIDTH, 0.0f, 0.0f);
        room.transform.FindChild("TopBoundary").localPosition = new Vector3(0.0f, ROOM_HEIGHT, 0.0f);
        Solid(room, "FlatLarge", new Vector3(0.0f, -1.0f, 0.0f), new Vector3(ROOM_HALF_WIDTH * 2.0f, 2.0f, 20.0f));
        EnemySpawnPoint(room, new Vector3(20.0f, 1.0f, 0.0f), ArchetypeSpawner.Archetype.Grunt);
        Waypoints(room, ROOM_HALF_WIDTH, WAYPOINT_Y);
        a_gui.m_playerSpawnPoint = Spawn(room, "PlayerSpawn", -10.0f);
        a_gui.m_enemySpawnPoint = Spawn(room, "EnemySpawn", 10.0f);
        a_gui.m_pickupSpawnPoint = Spawn(room, "PickupSpawn", -5.0f);
        a_gui.m_players = s_battleRoomHeroes;
        a_gui.m_enemies = s_battleRoomEnemies;
        a_gui.m_pickups = s_battleRoomPickups;
    }

    private static Transform Spawn(GameObject a_room, string a_name, float a_x)
    {
        Transform point = Scenes.Child(a_room, a_name).transform;
        point.localPosition = new Vector3(a_x, 1.0f, 0.0f);
        return point;
    }

    // The sample scene bundled with iTween: a camera, a cube that moves, one that turns, and the info panel
    public static void ITweenSample()
    {
        Scenes.Root("Main Camera", "MainCamera").AddComponent<Camera>();
        Scenes.Root("MoveSample").AddComponent<MoveSample>();
        GameObject rotate = Scenes.Root("RotateSample");
        rotate.transform.position = new Vector3(0.0f, 3.0f, 0.0f);
        rotate.AddComponent<RotateSample>();
        Scenes.Root("SampleInfo").AddComponent<SampleInfo>();
    }
}
