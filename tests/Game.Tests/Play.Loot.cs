// Test helper of the Loot area: starts a run, drops loot the way LootManager does at the hero's
// feet and sets a chest there.
using System;
using UnityEngine;

public static partial class Play
{
    // The pickup a_loot makes over the hero, after the frames it needs to meet him
    public static Pickup Drop(Func<Vector3, Pickup> a_loot, int a_frames = 10)
    {
        // Made one unit above the hero's position, so it falls onto him within a_frames.
        Pickup pickup = a_loot(Hero().transform.position + Vector3.up);
        Frames(a_frames);
        return pickup;
    }

    // A chest of a_chestType where the hero stands
    public static Chest PlaceChest(Type a_chestType, bool a_locked)
    {
        GameObject prefab = Prefabs.ChestPrefab(a_chestType, a_locked);
        GameObject chest = (GameObject)UnityEngine.Object.Instantiate(prefab, Hero().transform.position, Quaternion.identity);
        Frames(5);
        return chest.GetComponentInChildren<Chest>();
    }

    public static int CountPickups()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Pickup)).Length;
    }

    // From the title: one keyboard player picks the hero a_steps right of Memnon (Midas unlocked in
    // the fresh save first) and waits until the first room of floor 1 is in play.
    public static GameManager StartLootRun(int a_steps)
    {
        Boot();
        // Unlocked after Boot and before ChooseHero opens the select screen.
        PersistentManager.SetMidasUnlocked(true);
        GameManager manager = ChooseHero(a_steps);
        Frames(5);
        return manager;
    }
}
