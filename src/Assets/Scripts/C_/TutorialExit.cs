/*
 * Runs the last tutorial room, only on a first visit. Entering the trigger locks the room and
 * spawns fire, ice and rock objects at three points. Update steps a phase counter: once all three
 * objects are gone, two waves of three enemies follow, the second spawning as soon as the first is
 * cleared. Clearing the second wave plays the win sound, unlocks the room and clears the message
 * text three seconds later.
 */
using UnityEngine;


public class TutorialExit : RoomEvent
{
    public GameObject m_enemy;
    public GameObject m_enemySpawnPoint1;
    public GameObject m_enemySpawnPoint2;
    public GameObject m_enemySpawnPoint3;

    public GameObject m_aspectText;
    public GameObject m_finishText;
    public GameObject m_wellDoneText;

    public GameObject m_fire;
    public GameObject m_ice;
    public GameObject m_rock;

    GameObject m_aspect1;
    GameObject m_aspect2;
    GameObject m_aspect3;

    Enemy m_enemy1;
    Enemy m_enemy2;
    Enemy m_enemy3;

    bool m_triggered;
    bool m_active;
    /// <summary>
    /// 1 means the aspects are out, 2 is the wait for the first wave, 3 the first wave, 4 the
    /// second wave and 5 done.
    /// </summary>
    int m_phase;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        m_active = !a_previouslyVisited;
        enabled = m_active;
    }
    protected void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !m_triggered && m_active)
        {
            m_triggered = true;
            SpawnAspects();
            m_phase = 1;
            m_module.ForceLock = true;
        }
    }
    protected void Update()
    {
        if (m_aspect1 == null && m_aspect2 == null && m_aspect3 == null && m_triggered == true && m_phase == 1)
        {
            // Game objects compare null once destroyed, so this fires when all three aspects are
            // gone. Moving to phase 2 stops it firing again during the 3-second wait.
            Invoke("SpawnEnemies", 3.0f);
            m_phase = 2;
            m_aspectText.SetActive(false);
            m_finishText.SetActive(true);
        }
        if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null && m_phase == 3)
        {
            // Checked before the phase-4 block in the same frame, but by then the new enemies are
            // non-null, so the second wave is not judged cleared at once.
            SpawnEnemies();
            m_phase = 4;
        }
        if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null && m_phase == 4)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
            m_phase = 5;
            m_wellDoneText.SetActive(true);
            Invoke("LeaveRoom", 3);
            m_module.ForceLock = false;

        }
    }

    /// <summary>
    /// Spawns three enemies at difficulty 1 and counts each in the room. Only the first call, at
    /// phase 2, advances the phase; Update sets phase 4 for the second wave.
    /// </summary>
    void SpawnEnemies()
    {
        ParticleManager.SpawnEnemyPoofParticle(m_enemySpawnPoint1.transform.position);
        m_enemy1 = (GameObject.Instantiate(m_enemy, m_enemySpawnPoint1.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
        m_enemy1.DifficultyLevel = 1;
        m_module.UpdateCurrentEnemyRoomCount(m_enemy1.gameObject);

        ParticleManager.SpawnEnemyPoofParticle(m_enemySpawnPoint2.transform.position);
        m_enemy2 = (GameObject.Instantiate(m_enemy, m_enemySpawnPoint2.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
        m_enemy2.DifficultyLevel = 1;
        m_module.UpdateCurrentEnemyRoomCount(m_enemy2.gameObject);

        ParticleManager.SpawnEnemyPoofParticle(m_enemySpawnPoint3.transform.position);
        m_enemy3 = (GameObject.Instantiate(m_enemy, m_enemySpawnPoint3.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
        m_enemy3.DifficultyLevel = 1;
        m_module.UpdateCurrentEnemyRoomCount(m_enemy3.gameObject);

        if (m_phase == 2)
        {
            m_phase = 3;
        }
    }
    /// <summary>
    /// Places the aspects on the enemy spawn points; Update polls these references in phase 1.
    /// </summary>
    void SpawnAspects()
    {
        ParticleManager.SpawnItemPoofParticle(m_enemySpawnPoint1.transform.position);
        m_aspect1 = (GameObject.Instantiate(m_fire, m_enemySpawnPoint1.transform.position, Quaternion.identity) as GameObject);
        ParticleManager.SpawnItemPoofParticle(m_enemySpawnPoint2.transform.position);
        m_aspect2 = (GameObject.Instantiate(m_ice, m_enemySpawnPoint2.transform.position, Quaternion.identity) as GameObject);
        ParticleManager.SpawnItemPoofParticle(m_enemySpawnPoint3.transform.position);
        m_aspect3 = (GameObject.Instantiate(m_rock, m_enemySpawnPoint3.transform.position, Quaternion.identity) as GameObject);
    }
    void LeaveRoom()
    {
        // Clears the on-screen message; the room was already unlocked when this was scheduled.
        GameObject l_GameManager = GameObject.FindGameObjectWithTag("GameManager");
        l_GameManager.GetComponent<GameManager>().GUI.KillMessageText(true);
    }
}
