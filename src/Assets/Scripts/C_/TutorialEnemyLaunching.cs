/*
 * Teaches launching a staggered enemy, then breaking pots, in a locked room that only runs on a
 * first visit. Entering the trigger spawns one enemy and raises barriers. Update then watches that
 * enemy's stagger state every frame. The first frame it becomes staggered, time slows and a prompt
 * shows. The phase jumps from 0 to 5 once the enemy is launched, or disappears after a stagger.
 * Phase 5 spawns two pots, phase 6 waits for both to be gone, and phase 7 opens the room.
 */
using UnityEngine;

public class TutorialEnemyLaunching : RoomEvent
{
    public GameObject m_enemy;
    public GameObject m_launchEnemy;
    public GameObject m_enemySpawnPoint1;
    public GameObject m_enemySpawnPoint2;
    public GameObject m_pot;
    public GameObject m_potSpawnPoint1;
    public GameObject m_potSpawnPoint2;
    public GameObject m_barrier1;
    public GameObject m_barrier1a;
    public GameObject m_barrier1b;
    public GameObject m_barrier2;
    public GameObject m_leftExit;
    Enemy m_enemyTarget1;
    DynamicObject m_spawnedPot1;
    DynamicObject m_spawnedPot2;

    public GameObject m_EnemyLaunchTutorialText;
    public GameObject m_EnemyLaunchDamageTutorialText;
    public GameObject m_ParryTutorialText;
    public GameObject m_spellText;
    public GameObject m_goodText;

    public GameObject m_jumpPad1;
    public GameObject m_jumpPad2;

    bool m_triggered = false;
    /// <summary>
    /// Armed flag that is true while the enemy is not staggered, so the slow-motion prompt fires
    /// once per stagger rather than every frame.
    /// </summary>
    bool m_enemyStaggered;
    /// <summary>
    /// Set when a stagger begins; if the enemy is then destroyed, Update still advances to phase 5.
    /// </summary>
    bool m_enemyStaggeredFailSafe;
    bool m_active;
    /// <summary>
    /// Takes only the values 0, 5, 6 and 7.
    /// </summary>
    int m_phase = 0;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        // Disabling the component on a revisit also stops Update; OnTriggerEnter checks m_active
        // as well.
        m_active = !a_previouslyVisited;
        enabled = m_active;
        // Locks the neighbouring module one step lower on X, at the same Z.
        m_gameManager.Level.Modules[m_module.X - 1, m_module.Z].IsLocked = true;
    }
    protected void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !m_triggered && m_active)
        {
            SpawnEnemies();
            m_triggered = true;
            m_barrier1.SetActive(true);
            m_barrier1b.SetActive(true);
            m_module.ForceLock = true;
            LockedDoor l_lockedDoor = null;
            l_lockedDoor = m_leftExit.GetComponentInChildren<LockedDoor>();
            // Turns off every collider under the left exit and hides the renderers of its lock.
            foreach (Collider l_collider in m_leftExit.GetComponentsInChildren<Collider>())
            {
                l_collider.enabled = false;
            }
            foreach (Renderer l_renderer in l_lockedDoor.m_lock.GetComponentsInChildren<Renderer>())
            {
                l_renderer.enabled = false;
            }
        }
    }
    protected void Update()
    {
        if (m_enemyTarget1 != null)
        {
            // First staggered frame while armed: show the prompt, slow time, disarm, and arm the
            // fail-safe.
            if (m_enemyTarget1.IsStaggered && m_enemyStaggered == true)
            {
                m_EnemyLaunchTutorialText.SetActive(true);
                GameObject l_GameManager = GameObject.FindGameObjectWithTag("GameManager");
                l_GameManager.GetComponent<GameManager>().SetTimeScale(.1f, 1.0f);
                m_enemyStaggered = false;
                m_enemyStaggeredFailSafe = true;
            }
            else if (m_enemyTarget1.IsStaggered == false)
            {
                m_EnemyLaunchTutorialText.SetActive(false);
                m_enemyStaggered = true;
                m_enemyStaggeredFailSafe = false;
            }
            else if (m_enemyTarget1.WasLaunched)
            {
                // Reached only while the enemy stays staggered after the prompt fired; a launch
                // zeroes its health and moves to phase 5.
                m_enemyTarget1.CurrentHealth = 0;
                SetupPhase1();
            }

            if (m_enemyTarget1.CurrentHealth < 200 && m_phase == 0)
            {
                // Below 200 health in phase 0, the enemy is passed 1200 through AdjustHealth, so
                // ordinary hits do not finish it before the launch.
                m_enemyTarget1.AdjustHealth(1200);
            }
        }

        //FAIL SAFE
        if (m_enemyTarget1 == null && m_enemyStaggeredFailSafe == true)
        {
            // Unity's null check is also true for a destroyed object, so this catches the enemy
            // vanishing after a stagger.
            SetupPhase1();
        }
        if (m_phase == 5 && m_enemyTarget1 == null)
        {
            // Runs once the launched enemy is gone. It swaps barriers 1 and 1b for barrier 2,
            // spawns the pots and moves to phase 6 so this runs once.
            m_spellText.SetActive(true);
            m_barrier1.SetActive(false);
            m_barrier1b.SetActive(false);
            m_barrier2.SetActive(true);
            SpawnPots();
            m_phase = 6;


        }

        if (m_spawnedPot1 == null && m_spawnedPot2 == null && m_phase == 6)
        {
            // Both pots must be destroyed. This lowers the barriers, unlocks the room and marks
            // jump pad 2 with a particle.
            m_phase = 7;
            ParticleManager.SpawnItemPoofParticle(m_jumpPad2.transform.position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
            m_barrier1.SetActive(false);
            m_barrier2.SetActive(false);
            m_module.ForceLock = false;
            m_spellText.SetActive(false);
            m_goodText.SetActive(true);

        }
    }

    void SpawnEnemies()
    {
        ParticleManager.SpawnEnemyPoofParticle(m_enemySpawnPoint1.transform.position);
        m_enemyTarget1 = (Instantiate(m_enemy, m_enemySpawnPoint1.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
        m_enemyTarget1.DifficultyLevel = 0;
        //add enemy to current rooom list
        m_module.UpdateCurrentEnemyRoomCount(m_enemyTarget1.gameObject);
    }
    void SetupPhase1()
    {
        // Hides the launch prompt, clears the fail-safe and sets phase 5, which Update handles
        // once the enemy is gone.
        m_EnemyLaunchTutorialText.SetActive(false);
        m_enemyStaggeredFailSafe = false;
        m_phase = 5;
    }
    void SpawnPots()
    {
        ParticleManager.SpawnItemPoofParticle(m_potSpawnPoint1.transform.position);
        m_spawnedPot1 = (Instantiate(m_pot, m_potSpawnPoint1.transform.position, Quaternion.identity) as GameObject).GetComponentInChildren<DynamicObject>();
        // Each pot is registered in the module's persistent object list.
        m_module.UpdatePersistentObjectList(m_spawnedPot1.gameObject, true);

        ParticleManager.SpawnItemPoofParticle(m_potSpawnPoint2.transform.position);
        m_spawnedPot2 = (Instantiate(m_pot, m_potSpawnPoint2.transform.position, Quaternion.identity) as GameObject).GetComponentInChildren<DynamicObject>();
        m_module.UpdatePersistentObjectList(m_spawnedPot2.gameObject, true);
    }



}
