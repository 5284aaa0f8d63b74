/*
 * Runs the grunt boss room. On a first visit it spawns the boss at a raised difficulty, counts it
 * as a room enemy, locks the module, shows the boss HUD and gives the boss four minion spawn
 * positions. Start hides an optional door during the fight. Update unlocks the room once the boss
 * is gone. When the module allows leaving, it drops loot, restores the level music and calls
 * FinishRoom. FinishRoom clears leftover slimeballs, shows the door again, opens the exits and
 * disables the component so Update stops; a revisit calls it at once.
 */
using UnityEngine;

public class BossGruntEvent : RoomEvent
{
    public GameObject FinishBarrier;
    public GameObject JumpPad;
    public GameObject BossSpawnPosition;

    public GameObject Loot;
    public GameObject LootSpawnPoint;

    public Transform[] MinionSpawnPoints;

    private BossGrunt m_boss;

    public GameObject m_doorToDeactivate;

    public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        if (!m_previouslyVisited)
        {
            // The boss is spawned from its resource path, facing Vector3.back.
            GameObject grunt = Instantiate(Resources.Load(EnemyType.ENEMY_BossGrunt.ResourcePath()),
                    BossSpawnPosition.transform.position, Quaternion.LookRotation(Vector3.back)) as GameObject;

            m_module.UpdateCurrentEnemyRoomCount(grunt);

            m_module.ForceLock = true;
            m_boss = grunt.GetComponent<BossGrunt>();
            // Difficulty is LevelNum + 5, capped at 9: level 2 gives 7, and level 4 or higher
            // gives 9.
            m_boss.DifficultyLevel = Mathf.Min(m_gameManager.LevelNum + 5, 9);
            m_gameManager.GUI.ActivateBossHUD(Localize.String("Grunty"), m_boss, null);

            // Exactly four minion points are copied, so MinionSpawnPoints needs at least four
            // entries.
            Vector3[] spawnPoints = new Vector3[4];
            for (int i = 0; i < 4; i++)
            {
                spawnPoints[i] = MinionSpawnPoints[i].position;
            }

            m_boss.GruntSpawnPoints = spawnPoints;
        }
        else
        {
            FinishRoom();
        }
    }

    public void Start()
    {
        // The door is hidden only on a first visit, and FinishRoom shows it again.
        if (m_doorToDeactivate != null && !m_previouslyVisited)
        {
            m_doorToDeactivate.SetActive(false);
        }
    }

    public void Update()
    {
        if (!m_initialized)
            return;

        if (m_boss == null && m_module.ForceLock)
        {
            m_module.ForceLock = false;
            m_gameManager.GUI.DeactivateBossHUD();
        }

        if (m_module.RoomChangeAllowed())
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
            ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
            Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);
            // Switches the music back to the level theme's track; a theme outside these five keeps
            // the current music.
            switch (m_gameManager.Level.LevelTheme)
            {
                case LevelManager.LevelType.LEVEL_Spring:
                    {
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true, false); break;
                    }
                case LevelManager.LevelType.LEVEL_Summer:
                    {
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true, false); break;
                    }
                case LevelManager.LevelType.LEVEL_Fall:
                    {
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true, false); break;
                    }
                case LevelManager.LevelType.LEVEL_Winter:
                    {
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true, false); break;
                    }
                case LevelManager.LevelType.LEVEL_Astral:
                    {
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true, false); break;
                    }
            }
            FinishRoom();
        }
    }

    private void FinishRoom()
    {
        // Removes leftover DancingSlimeball objects tagged CleanUp, destroying each one's whole
        // hierarchy from its root.
        GameObject[] cleanupObjects = GameObject.FindGameObjectsWithTag("CleanUp");
        for (int i = 0; i < cleanupObjects.Length; i++)
        {
            DancingSlimeball slimeball = cleanupObjects[i].GetComponent<DancingSlimeball>();
            if (slimeball != null)
            {
                ParticleManager.SpawnSmallPoof(slimeball.transform.root.position);
                Destroy(slimeball.transform.root.gameObject);
            }
        }
        if (m_doorToDeactivate != null)
        {
            m_doorToDeactivate.SetActive(true);
        }

        Destroy(FinishBarrier);

        JumpPad.SetActive(true);
        // Disabling the component stops Update, so the loot and music change happen once.
        enabled = false;
    }
}
