/*
 * Runs a binding-trap room. On a first visit the module is locked, the bind trigger is shown and a
 * kill zone is added. Once the trigger captures a player, Update spawns one random enemy at every
 * spawn point. When the module reports the room clear, Update restores the level music, drops the
 * event loot, unlocks the room and may drop the Gran Bwa aspect. It then releases every player
 * from the bind and hides the trigger. m_enemiesSpawned and m_spawnedLoot make each phase run
 * once, and on a revisit the room is unlocked and m_initialized is cleared so Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoundRoom : RoomEvent
{
    public GameObject[] m_enemies;
    public GameObject[] m_spawnPoints;
    private bool m_enemiesSpawned;
    private bool m_spawnedLoot;
    public BoundRoomTrigger m_bindTrigger;
    public Transform m_aspectSpawnPoint;

    /// <summary>
    /// Filled in Initialize from all player-tagged objects; the first entry becomes the target of
    /// every spawned enemy.
    /// </summary>
    public List<Movement> m_playerMovements;

    private void Update()
    {
        if (!m_enemiesSpawned && m_initialized && m_bindTrigger.m_playerCaptured)
        {
            for (int i = 0; i < m_spawnPoints.Length; i++)
            {
                // Each spawn point gets its own random prefab, so the same enemy type can appear
                // more than once.
                GameObject enemy = Instantiate(m_enemies[Random.Range(0, m_enemies.Length)],
                                 m_spawnPoints[i].transform.position,
                                 Quaternion.identity) as GameObject;
                // Enemies that have both components become stationary event mages at difficulty 6
                // that resist knockback and have dash-in and jump attacks turned off.
                if (enemy.GetComponent<Enemy>() != null && enemy.GetComponent<Movement>() != null)
                {
                    enemy.GetComponent<Enemy>().DifficultyLevel = 6;
                    enemy.GetComponent<Enemy>().ResistsExternalMovementForces = true;
                    enemy.GetComponent<EnemyAI>().SetAttackTarget(m_playerMovements[0].transform.GetComponent<Character>());
                    enemy.GetComponent<Movement>().m_moveSpeed = 0.0f;
                    enemy.GetComponent<AI_GruntMage>().DashInChance = 0.0f;
                    enemy.GetComponent<AI_GruntMage>().JumpAttackChance = 0.0f;
                    enemy.GetComponent<AI_GruntMage>().IsEventGruntMage = true;
                }
                ParticleManager.SpawnEnemyPoofParticle(enemy.collider.bounds.center);
                m_module.UpdateCurrentEnemyRoomCount(enemy);
            }
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
            m_enemiesSpawned = true;
        }

        // This is checked only after the enemies have spawned, so the reward phase cannot run
        // before the trap fires, and m_spawnedLoot stops it from repeating.
        if (m_enemiesSpawned && !m_spawnedLoot && m_module.RoomChangeTheoreticallyAllowed())
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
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
            SpawnEventLoot();
            m_spawnedLoot = true;
            m_module.ForceLock = false;
            // There is a 5 percent chance per clear of the extra aspect drop.
            if (Random.Range(0.0f, 1.0f) <= 0.05f)
            {
                ParticleManager.SpawnItemPoofParticle(m_aspectSpawnPoint.position);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                LootManager.GetGranBwa(m_aspectSpawnPoint.position, false, false);
            }

            // Passing false to BindPlayer releases each player, and the trigger is then hidden so
            // no one is bound again.
            for (int i = 0; i < m_playerMovements.Count; i++)
            {
                m_bindTrigger.BindPlayer(m_playerMovements[i], false);
            }
            m_bindTrigger.transform.gameObject.SetActive(false);
        }
    }

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            PersistentManager.SetEventRoomVisited(EventType.EVENT_GranBwa);
            a_module.ForceLock = true;
            m_bindTrigger.transform.gameObject.SetActive(true);
            MakeKillZone();
        }
        else
        {
            // Clearing m_initialized after the base call keeps Update from spawning enemies in a
            // room that was already cleared.
            m_initialized = false;
            a_module.ForceLock = false;
            m_bindTrigger.transform.gameObject.SetActive(false);
        }
        m_playerMovements = new List<Movement>();
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("Player"))
        {
            Movement playerMovement = p.GetComponent<Movement>();
            if (playerMovement != null)
            {
                m_playerMovements.Add(playerMovement);
            }
        }
    }

    private void MakeKillZone()
    {
        // Builds a trigger box of 170 by 15 by 20 units on the aspect spawn point and puts a
        // KillBox component on the same object; this happens only on a first visit.
        BoxCollider boxCol = m_aspectSpawnPoint.gameObject.AddComponent<BoxCollider>();
        m_aspectSpawnPoint.gameObject.AddComponent<KillBox>();
        boxCol.isTrigger = true;
        boxCol.size = new Vector3(170, 15, 20);
    }

    public override object UnInitialize()
    {
        m_playerMovements.Clear();
        m_playerMovements = null;
        return base.UnInitialize();
    }
}
