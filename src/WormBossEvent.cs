/*
 * Controls the worm boss room. On a first visit, Initialize moves some extension children to the
 * default layer, spawns the boss with its two emerge points, locks the module, shows the boss HUD
 * and records the active players; on a revisit it finishes the room at once. Update watches for
 * any player attacking outside spell stance, which forfeits the parry-kill achievement, and
 * releases the lock and HUD once the boss is gone. When the module allows leaving, Update drops
 * loot, restores the theme music and calls FinishRoom. FinishRoom grants the achievement if it is
 * still earned, clears dancing slimeballs, re-enables the door and jump pad, removes the finish
 * barrier and disables this component.
 */
using UnityEngine;

public class WormBossEvent : RoomEvent
{
    public GameObject FinishBarrier;
    public GameObject JumpPad;
    public GameObject m_doorToDeactivate;
    public GameObject m_rayBlocker;
    public GameObject BossSpawnPosition;
    public GameObject Loot;
    public GameObject LootSpawnPoint;
    public Transform LeftEmergePoint;
    public Transform RightEmergePoint;
    public GameObject[] m_extensionsForLayerChange;
    
    private BossWorm m_boss;
    /// <summary>
    /// False while the parry-kill achievement can still be earned; any non-spell attack, or a
    /// revisit, sets it to true.
    /// </summary>
    private bool m_fuckedUpAchievement = false;
    private Player[] m_players;
    
    public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!m_previouslyVisited)
        {
            ChangeLayers();
            m_boss = EnemyTypeExtensions.Spawn(EnemyType.ENEMY_BossWorm, BossSpawnPosition.transform.position) as BossWorm;
            m_module.UpdateCurrentEnemyRoomCount(m_boss.gameObject);
            m_module.ForceLock = true;
            m_boss.LeftEmerge = LeftEmergePoint.position;
            m_boss.RightEmerge = RightEmergePoint.position;
            m_gameManager.GUI.ActivateBossHUD(Localize.String("无底洞"), m_boss, null);
            m_fuckedUpAchievement = false;
            // Slots stay null when ActivePlayers is null or when a slot has no Player component,
            // and Update skips null slots.
            m_players = new Player[m_gameManager.NumPlayers];
            if (m_gameManager.ActivePlayers != null)
            {
                for (int i = 0; i < m_gameManager.NumPlayers; i++)
                {
                    if (m_gameManager.ActivePlayers[i] != null && 
                        m_gameManager.ActivePlayers[i].GetComponent<Player>() != null)
                    {
                        m_players[i] = m_gameManager.ActivePlayers[i].GetComponent<Player>();
                    }
                    else
                    {
                        m_players[i] = null;
                    }
                }
            }
        }
        else
        {
            // A revisit never grants the achievement, because FinishRoom checks this flag.
            m_fuckedUpAchievement = true;
            FinishRoom();
        }
    }

    public void Start()
    {
        if (m_doorToDeactivate != null && !m_previouslyVisited)
        {
            // The door is hidden during a first-visit fight, and FinishRoom turns it back on.
            m_doorToDeactivate.SetActive(false);
        }

        if (m_rayBlocker != null)
        {
            // Destroyed on every visit, first or not.
            Destroy(m_rayBlocker);
        }
    }
    
    public void Update()
    {
        // Does nothing until m_initialized is set, since m_players and m_boss come from
        // Initialize.
        if (!m_initialized)
        {
            return;
        }
        if (!m_fuckedUpAchievement)
        {
            for (int i = 0; i < m_players.Length; i++)
            {
                if (m_players[i] != null && m_players[i].StateMachine.IsAttackingNoSpellStance)
                {
                    m_fuckedUpAchievement = true;
                    break;
                }
            }
        }
        // m_boss reads as null once the boss object is destroyed; because ForceLock is cleared
        // here, the unlock and HUD removal happen only once.
        if (m_boss == null && m_module.ForceLock)
        {
            m_module.ForceLock = false;
            m_gameManager.GUI.DeactivateBossHUD();
        }
        // FinishRoom disables this component, so the loot, sound and music run a single time.
        if (m_module.RoomChangeAllowed())
        {
            //Pass completed code
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
            ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
            Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);
            // Themes not listed here leave the current music playing.
            switch (m_gameManager.Level.LevelTheme)
            {
                case LevelManager.LevelType.LEVEL_Spring:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Summer:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Fall:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Winter:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true, false);
                    break;
                case LevelManager.LevelType.LEVEL_Astral:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true, false);
                    break;
            }
            FinishRoom();
        }
    }
    
    private void ChangeLayers()
    {
        for (int i = 0; i < m_extensionsForLayerChange.Length; i++)
        {
            // GetComponentInChildren<Transform> returns the first child's own transform, and
            // looping over a Transform visits its direct children, so only those grandchildren of
            // the extension change layer.
            foreach (Transform t in m_extensionsForLayerChange[i].transform.GetChild(0).gameObject.GetComponentInChildren<Transform>())
            {
                t.gameObject.layer = Layer.Default;
            }
        }
    }

    private void FinishRoom()
    {
        if (!m_fuckedUpAchievement)
        {
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_KILL_MAW_WITH_PARRY);
        }
        // Only objects tagged CleanUp that carry a DancingSlimeball are removed, and each is
        // removed by destroying its whole root object with a small poof.
        GameObject[] junk = GameObject.FindGameObjectsWithTag("CleanUp");
        for (int i = 0; i < junk.Length; i++)
        {
            DancingSlimeball slimey = junk[i].GetComponent<DancingSlimeball>();
            if (slimey != null)
            {
                ParticleManager.SpawnSmallPoof(slimey.transform.root.position);
                Destroy(slimey.transform.root.gameObject);
            }
        }
        if (m_doorToDeactivate != null)
        {
            m_doorToDeactivate.SetActive(true);
        }
        Destroy(FinishBarrier);
        JumpPad.SetActive(true);
        // Stops Update, which keeps the finish sequence from running again.
        this.enabled = false;
    }
}
