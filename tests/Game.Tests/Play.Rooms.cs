// Test helper of the Rooms area: makes the room beyond the start room's forward exit a special
// room (its module type and prefab) and walks the hero in through that exit, as the floor's own
// rooms are entered; walks the hero along the floor with the arrow keys.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public static partial class Play
{
    public static Module EnterBeyondStart(string a_path, Module.ModuleType a_type)
    {
        GameManager manager = Manager;
        Module start = manager.Level.CurrentModule;
        // The forward neighbour's type, lock and prefab are replaced while the hero is still in
        // the start room.
        Module room = manager.Level.Modules[start.X, start.Z + 1];
        room.Type = a_type;
        room.IsLocked = false;
        room.Prefab = Resources.Load(a_path) as GameObject;
        // Throws when the start room has no forward exit.
        ExitPoints exit = start.GeometryInstance.GetComponentsInChildren<ExitPoints>().First(a_exit => a_exit.m_controlDirection == Direction.DIRECTION_Forward);
        WalkTo(exit.transform.position.x);
        Host.SetKey(KeyCode.UpArrow, true);
        // Up stays held at the exit until the new room is active, for up to 600 frames.
        bool entered = Until(() => manager.Level.CurrentModule == room && manager.State == GameManager.GameState.STATE_Active, 600);
        Host.SetKey(KeyCode.UpArrow, false);
        Assert.True(entered, "the hero did not enter " + a_path);
        Frames(2);
        return room;
    }

    // The event room of a kind ("Agni", "CasinoRoom"...) in its low-difficulty form with a back exit
    public static Module EnterEventRoom(string a_kind)
    {
        return EnterBeyondStart("Modules/SpecialRooms/LowDifficultyBack/" + a_kind + "Back", Module.ModuleType.MODULE_LowDifficultyExitBack);
    }

    // Makes the floor's off-map shop the given one of the shop folder ("RealShop", "BloodShop"), as
    // the level's start does when its random pick lands on it
    public static void UseShop(string a_file)
    {
        GameObject shop = Resources.Load("Modules/SpecialRooms/ShopRoom/" + a_file) as GameObject;
        // Every file in the shop folder is registered as the chosen shop, so whichever one
        // SpecialModuleInitialize picks is this one.
        foreach (string file in ResourcePaths.FilesInPath("Modules/SpecialRooms/ShopRoom"))
        {
            Host.RegisterResource("Modules/SpecialRooms/ShopRoom/" + file, shop);
        }
        Manager.Level.SpecialModuleInitialize();
    }

    // Walks into the shop entrance room beyond the start, then through its altar into the shop
    public static Module EnterShop()
    {
        EnterBeyondStart("Modules/SpecialRooms/ShopBack/B_ShopAlter", Module.ModuleType.MODULE_ShopExitBack);
        return UseAltar(ExitPoints.TransitionType.TRANSITION_Shop);
    }

    // The pickup for sale on the shop altar at a spawn point (0 Bonus, 1 Health, 2 Spirit, 3 Spell)
    public static Pickup ForSale(int a_spawnPoint)
    {
        // Matches either kind of sale within half a unit on x of the spawn point. First throws
        // when none is there.
        return UnityEngine.Object.FindObjectsOfType<Pickup>().First(a_pickup => (a_pickup.ForSale || a_pickup.ForBloodSale) && Math.Abs(a_pickup.transform.position.x - Prefabs.SHOP_SPAWN_X[a_spawnPoint]) < 0.5f);
    }

    // Taps a key until what it does has happened, at most five times: a press reaches the triggers
    // only on a frame with a physics step (not every frame has one), as in the engine
    public static bool TapUntil(KeyCode a_key, Func<bool> a_happened)
    {
        for (int i = 0; i < 5; ++i)
        {
            Host.SetKey(a_key, true);
            Host.Step();
            // Checked both with the key down and after release, since either frame may be the one
            // with the physics step. Five tries last ten frames.
            bool happened = a_happened();
            Host.SetKey(a_key, false);
            Host.Step();
            if (happened || a_happened())
            {
                return true;
            }
        }
        return false;
    }

    // Whether a sound effect of the type was given to an audio source (its clip is named after its file)
    public static bool SoundGiven(SoundType a_sound)
    {
        string path = a_sound.GetSFXPath();
        // "Sounds/hit" gives "hit". A path without '/' makes LastIndexOf return -1, so the whole
        // path is used.
        string file = path.Substring(path.LastIndexOf('/') + 1);
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(a_source => a_source.clip != null && a_source.clip.name == file);
    }

    // Holds the arrow key towards a_x until the hero stands within half a unit of it (or what
    // the hero walks into there has happened)
    public static void WalkTo(float a_x, Func<bool> a_happened = null)
    {
        Transform hero = Hero().transform;
        KeyCode key = hero.position.x < a_x ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Host.SetKey(key, true);
        // Also stops once the hero has passed a_x: walking right from 2.4, a step to 3.6 ends the
        // wait for a_x 3.0. The limit is 900 frames.
        bool reached = Until(() => Math.Abs(hero.position.x - a_x) < 0.5f || (key == KeyCode.RightArrow) == (hero.position.x > a_x) || (a_happened != null && a_happened()), 900);
        Host.SetKey(key, false);
        Frames(10);
        Assert.True(reached, "the hero did not reach x " + a_x);
    }
}
