/*
 * Runs a trap room. A random pickup is placed on the first visit, and once it is taken or gone,
 * enemies spawn at every spawn point while trial music plays. Update watches the pickup through
 * m_eventActive, schedules SpawnBadGuys once, and switches back to the level's theme music when
 * the module reports the room could be left. UnInitialize restores theme music if the trial track
 * is still on and saves the pickup, which Initialize uses on later visits to decide whether the
 * trap is still armed.
 */
using UnityEngine;

public class TrapItemRoom : RoomEvent 
{	
	public Transform m_itemSpawnPoint;

	private Pickup m_pickup;

	public GameObject[] m_enemies;	//what types of enemies can spawn
	public Transform[] m_enemySpawnPoints;

	/// <summary>
	/// Set together with clearing m_eventActive, so enemies spawn at most once per load.
	/// </summary>
	private bool m_enemiesSpawned;
	private bool m_eventActive;
	/// <summary>
	/// Starts true, so theme music is restored only after SpawnBadGuys has switched to the trial
	/// track.
	/// </summary>
	private bool m_normalMusicPlaying = true;
	
	public GameObject m_particle;
	
	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

        if (a_savedData != null)
        {
			// The saved data is the Pickup that UnInitialize returned.
			m_pickup = (Pickup)a_savedData;            
        }

		if (!a_previouslyVisited) 
		{
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Trap);
			
			PopulateRoomItems();
			
			m_particle.SetActive(true);
		}
		else if (m_pickup != null)
		{
			// An already activated pickup leaves the trap disarmed; otherwise the trap rearms.
			if (m_pickup.ItemActivated)
			{
				m_eventActive = false;
			}
			else
			{
				m_eventActive = true;
			}
			
			m_particle.SetActive(true);
		}
		else
		{
			// A revisit with no saved pickup leaves the trap off and the particle hidden.
			m_particle.SetActive(false);
		}
	}

	private void Update()
	{
        if(m_initialized && m_eventActive)
		{
            // A destroyed Unity object compares equal to null, so a pickup removed from the scene
            // also springs the trap.
            if (m_pickup == null || m_pickup.ItemActivated)
            {
                if (!m_enemiesSpawned)
                {
                    m_eventActive = false;
                    m_enemiesSpawned = true;
                    // Invoke calls SpawnBadGuys by name after 0.2 s.
                    Invoke("SpawnBadGuys", 0.2f);
                }
            }
        }

        if(m_enemiesSpawned)
        {
            // Checked each frame after spawning; once the module reports that a room change would
            // be allowed, the theme track is restored a single time.
            if (m_module.RoomChangeTheoreticallyAllowed() && !m_normalMusicPlaying)
            {
                m_normalMusicPlaying = true;
                // Themes not listed here leave the trial music playing.
                switch (m_gameManager.Level.LevelTheme)
                {
                    case LevelManager.LevelType.LEVEL_Spring:
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true);
                        break;
                    case LevelManager.LevelType.LEVEL_Summer:
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true);
                        break;
                    case LevelManager.LevelType.LEVEL_Fall:
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true);
                        break;
                    case LevelManager.LevelType.LEVEL_Winter:
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true);
                        break;
                    case LevelManager.LevelType.LEVEL_Astral:
                        SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true);
                        break;
                }
            }
        }
	}
	
	private void SpawnBadGuys()
	{
        SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true);
        m_normalMusicPlaying = false;

        // Enemies get an attack target only when the tagged object carries a Player component.
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

		for (int i = 0; i < m_enemySpawnPoints.Length; ++i) 
		{
			// One enemy per spawn point, with the prefab picked from m_enemies using an index
			// range that excludes Length.
			GameObject curEnemy = Instantiate(m_enemies[Random.Range(0, m_enemies.Length)], m_enemySpawnPoints[i].transform.position, Quaternion.identity) as GameObject;

            if (curEnemy.GetComponent<Enemy>() != null && curEnemy.GetComponent<EnemyAI>() != null)
			{
                // Difficulty is two above the level number, capped at 9; for example, level 3
                // gives 5 and level 8 gives 9.
                curEnemy.GetComponent<Enemy>().DifficultyLevel = Mathf.Min(9, m_gameManager.LevelNum + 2);

                if (player != null)
                {
                    curEnemy.GetComponent<EnemyAI>().SetAttackTarget(player);
                }
			}

            ParticleManager.SpawnEnemyPoofParticle(curEnemy.collider.bounds.center);
            // Each spawned enemy is added to the module's current enemy count.
            m_module.UpdateCurrentEnemyRoomCount(curEnemy);
		}

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
		m_particle.SetActive(false);
	}

    public override object UnInitialize()
    {
        //reset music if current
        if (!m_normalMusicPlaying)
        {
            switch (m_gameManager.Level.LevelTheme)
            {
                case LevelManager.LevelType.LEVEL_Spring:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true);
                    break;
                case LevelManager.LevelType.LEVEL_Summer:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true);
                    break;
                case LevelManager.LevelType.LEVEL_Fall:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true);
                    break;
                case LevelManager.LevelType.LEVEL_Winter:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true);
                    break;
                case LevelManager.LevelType.LEVEL_Astral:
                    SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true);
                    break;
            }
        }

        // The pickup reference is the saved data that Initialize reads back.
        return m_pickup;
    }
	
	//chooses an item to spawn in the room based on random number
	private void PopulateRoomItems()
	{		
		// Values 0 to 3 select a utility item, weapon, spirit or spell, placed at the item spawn
		// point.
		int itemToSpawn = Random.Range(0, 4);
		
		switch (itemToSpawn) 
		{
		case 0:
			m_pickup = LootManager.GetShopUtilityItem(m_itemSpawnPoint.position);
			break;
		case 1:
			m_pickup = LootManager.GetWeapon(m_gameManager.LevelNum, m_itemSpawnPoint.position);
			break;
		case 2:
			m_pickup = LootManager.GetSpirit(m_itemSpawnPoint.position);
			break;
		case 3:
			m_pickup = LootManager.GetShopSpell(m_gameManager.LevelNum, m_itemSpawnPoint.position);
			break;
		}
		
		// Arms the trap so Update waits for the pickup to be taken.
		m_eventActive = true;
	}
}
