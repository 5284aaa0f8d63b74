// Test helpers of the Combat area: a Grunt put beside the hero as a room spawns its enemies, keys
// held over frames, and the run's stats as numbers.
using System;
using UnityEngine;

public static partial class Play
{
    // A Grunt from its prefab a_distance to the hero's right, counted in the room; without its AI
    // it stands still (a training dummy). a_health, when given, replaces its designer health.
    public static Grunt SpawnGrunt(float a_distance, bool a_withAI = true, int a_health = 0)
    {
        // A_health of zero or less keeps the prefab's health. Otherwise both max and current
        // health are set after the two frames below, so the Grunt starts at full health of that
        // value.
        GameManager manager = Manager;
        Vector3 position = Hero().transform.position + Vector3.right * a_distance;
        GameObject grunt = UnityEngine.Object.Instantiate(Resources.Load(EnemyType.ENEMY_Grunt.ResourcePath()), position, Quaternion.identity) as GameObject;
        grunt.GetComponent<Enemy>().DifficultyLevel = manager.LevelNum;
        // With its AI disabled, the Grunt still counts in the room and still takes damage.
        grunt.GetComponent<AI_Grunt>().enabled = a_withAI;
        manager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(grunt);
        Frames(2);
        Grunt body = grunt.GetComponent<Grunt>();
        if (a_health > 0)
        {
            body.MaxHealth = a_health;
            body.CurrentHealth = a_health;
        }
        return body;
    }

    // A key held down for a_frames frames, then released for one.
    public static void Hold(KeyCode a_key, int a_frames)
    {
        Host.SetKey(a_key, true);
        Frames(a_frames);
        Host.SetKey(a_key, false);
        Frames(1);
    }

    // A GameStats figure of player one ("1,234" as 1234)
    public static int Stat(Func<int, string> a_stat)
    {
        // Comma, dot and space are all stripped, so "1 234" and "1.234" also read as 1234. Index 0
        // is player one.
        return int.Parse(a_stat(0).Replace(",", "").Replace(".", "").Replace(" ", ""));
    }
}
