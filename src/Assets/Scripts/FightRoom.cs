using UnityEngine;
using System;
using Random = UnityEngine.Random;

// Room that controls the runtime events for a fight room
public class FightRoom : RoomEvent
{
	public GameObject[] m_spawnPoints = null;				// Points at which the enemies will appear
	public Row[] m_EnemySpawns;								// Enemies to spawn at a given time
	/*
	 * How to set this up:
	 * In the Unity editor:
	 * Each array in EnemySpawns contains a reference to one enemy from each  
	 * set of SpawnPoints (they are just instantiated on top of each other).
	 * Each enemy is spawned one after the other, so make sure each index references an enemy
	 */
	public GameObject[] Loot;
	public float[] Loot_Chances;							// Chances for loot
	public GameObject LootSpawnPoint;
	public Transform m_aspectSpawnPoint = null;				// The Aspect spawns for Hachiman battles
	private bool m_active = false;							// Is this set to active? (has the level been visited)?
	private bool m_triggered = false;						// Spawn trigger
	private bool m_eventStarted = false;
	private int m_currentEnemyIndex = 0;					// The current index of the enemies we're spawning
	private bool m_spawnedLoot = false;						// Have we spawned loot yet?
	public JumpPad[] m_jumpPads;                           // Jump pads that players can use to bypass a fight if necessary
	public int m_jumpPadHeight = 220;						// How high the jump pads need to be to get the player out of the arena
	public bool m_setLevel = true;							// Whether or not this level sets the level of its spawned enemies

	public FightRoomType m_fightRoomType = FightRoomType.TYPE_Invalid;

	private string m_enterMessage = Localize.String("证明你的实力……");
	private string m_completeMessage = Localize.String("八幡很满意。 ");
	private string m_brokenMessage = Localize.String("这里没你可做的事");

	private void Awake()
	{
		switch (m_fightRoomType) {
		case FightRoomType.TYPE_Hachiman:
			m_enterMessage = Localize.String("给八幡证明你的实力");
			break;
		case FightRoomType.TYPE_Flies:
			m_enterMessage = Localize.String("你听到响亮的嗡嗡声……");
			m_completeMessage = Localize.String("嗡嗡声消退 ");
			break;
		case FightRoomType.TYPE_Worms:
			m_enterMessage = Localize.String("你脚下的地面摇晃起来");
			m_completeMessage = Localize.String("隆隆声减弱");
			break;
		case FightRoomType.TYPE_Zealots:
			m_enterMessage = Localize.String("你闻到火药味");
			m_completeMessage = Localize.String("这似乎是最后的残余");
			break;
		}
	}

    // Once we're back from generating the random Level, check gamemanager to see if we did this room already in THIS RUN
    public override void Initialize(Module a_module, bool a_previouslyVisited, System.Object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

		if (!a_previouslyVisited)
		{
			switch (m_fightRoomType)
			{
			case FightRoomType.TYPE_Flies: 
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Flies);
				break;
			case FightRoomType.TYPE_Hachiman: 
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Hachiman);
				break;
			case FightRoomType.TYPE_Worms: 
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Worms);
				break;
			case FightRoomType.TYPE_Zealots: 
				PersistentManager.SetEventRoomVisited(EventType.EVENT_Zealots);
				break;
			}

			a_module.ForceLock = true;    // Lock the door as soon as we walk in.
		}
        else
        {
			m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
			Destroy(this.gameObject);
		}
	
		m_active = !a_previouslyVisited;
        enabled = m_active;
    }

    // Fire up the spawn after a few seconds, then kill the trigger
	protected void Update()
	{
		if ((m_triggered) && (m_currentEnemyIndex < m_EnemySpawns[0].Enemies.Length)) 
		{
			if (m_module.RoomChangeTheoreticallyAllowed()) 
			{
				for (int i = 0; i < m_spawnPoints.Length; i++)
				{     
					if (m_EnemySpawns[i].Enemies[m_currentEnemyIndex] == null)
					{
						continue;
					}

					ParticleManager.SpawnEnemyPoofParticle(m_spawnPoints[i].transform.position);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
					
					GameObject enemy = Instantiate(m_EnemySpawns[i].Enemies[m_currentEnemyIndex], m_spawnPoints[i].transform.position, Quaternion.identity) as GameObject;	
					if (m_setLevel)
					{
						if (m_fightRoomType == FightRoomType.TYPE_Worms)
						{
							enemy.GetComponent<Enemy>().DifficultyLevel = 2;
						}
						else
						{
							enemy.GetComponent<Enemy>().DifficultyLevel = Mathf.Clamp(Random.Range(-2, 3) + 
								GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().LevelNum, 1, 9);
						}
					}
					if (enemy.transform.root.GetComponent<Fly>() == null && enemy.transform.root.GetComponent<SpitFly>() == null && enemy.transform.root.GetComponent<MamaFly>() == null)
					{
						enemy.GetComponent<Character>().MoveToOptimalPosition(m_spawnPoints[i].transform.position, Direction.DIRECTION_None);
					}
					if (enemy.transform.root.position.x < GameObject.FindGameObjectWithTag("Player").transform.root.position.x)
					{
						enemy.GetComponent<Character>().Forward = Character.ForwardDirection.FORWARD_Right;
					}
					else
					{
						enemy.GetComponent<Character>().Forward = Character.ForwardDirection.FORWARD_Left;
					}
					if (enemy.transform.root.GetComponent<Fly>() != null || enemy.transform.root.GetComponent<SpitFly>() != null || enemy.transform.root.GetComponent<MamaFly>() != null || enemy.transform.root.GetComponent<SuicideGrunt>() != null || enemy.transform.root.GetComponent<MegaSuicideGrunt>() != null)
					{
						enemy.GetComponent<EnemyAI>().SetAttackTarget(GameObject.FindGameObjectWithTag("Player").transform.root.GetComponent<Character>());
					}

					//whyyy do worms have to be different? T_T
					if (enemy.transform.root.GetComponent<Worm>() != null)
					{
						enemy.transform.root.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
					}

                    m_module.UpdateCurrentEnemyRoomCount(enemy);
				}
				m_currentEnemyIndex += 1;
			}
		}

		else if ( (m_currentEnemyIndex == m_EnemySpawns[0].Enemies.Length) && m_module.RoomChangeTheoreticallyAllowed() && (!m_spawnedLoot) )
		{
            m_module.ForceLock = false;     // Unlock door.
			SpawnLoot();
			EnableJumpPads();
			m_spawnedLoot = true;
		}
	}

    void TurnOn() //delayed so the player can react in time
	{
		m_triggered = true;
		SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true, false);
    }
    
	// Spawn the loot
	void SpawnLoot()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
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
		
		ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);

		switch (m_gameManager.LevelNum)
		{
		case 1:
		case 2:
		case 3: LootManager.GetWeapon(m_gameManager.LevelNum + 1, LootSpawnPoint.transform.position, false, false); break;
		case 4:
		case 5:
		case 6: 
			LootManager.GetMaxHealthUpHeart(LootSpawnPoint.transform.position, false, false);
			ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position + Vector3.left * 2);
			LootManager.GetFullArmoredHeart(LootSpawnPoint.transform.position + Vector3.left * 2, false, false);
			break;
		case 7:
		case 8: 
			LootManager.GetMaxHealthUpHeart(LootSpawnPoint.transform.position, false, false);
			ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position + Vector3.left * 2);
			LootManager.GetFullArmoredHeart(LootSpawnPoint.transform.position + Vector3.left * 2, false, false);
			ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position + Vector3.right * 2);
			LootManager.GetSpirit(LootSpawnPoint.transform.position + Vector3.right * 2, false, false);
			break;
		}
		
		if (m_fightRoomType == FightRoomType.TYPE_Hachiman)
		{
			if (Random.Range(0f, 1f) <= 0.05f)
			{
				ParticleManager.SpawnItemPoofParticle(m_aspectSpawnPoint.position);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				LootManager.GetHachiman(m_aspectSpawnPoint.position, false, false);
			}
		}
		
		m_gameManager.GUI.SendMessageText(m_completeMessage, true);
	}
  
	// If the player enters the trigger, spawn the enemies
	protected void OnTriggerEnter(Collider a_other)
	{
		if (a_other.CompareTag("Player") && m_active && !m_triggered && !m_eventStarted)
		{	    
			DisableJumpPads();
			GameManager.GUI.SendMessageText(m_enterMessage, true);
			m_eventStarted = true;
			Invoke("TurnOn", 3);
		}
	}
	
	void EnableJumpPads()
	{
		foreach (JumpPad jumpPad in m_jumpPads)
		{
			jumpPad.gameObject.SetActive(true);
			jumpPad.m_jumpHeight = m_jumpPadHeight;
		}
	}
	
	void DisableJumpPads()
	{
		foreach (JumpPad jumpPad in m_jumpPads)
		{
			jumpPad.m_jumpHeight = m_jumpPadHeight;
			jumpPad.gameObject.SetActive(false);
		}
	}
	
	public enum FightRoomType
	{
		TYPE_Invalid = 0,
		TYPE_Hachiman,
		TYPE_Worms,
		TYPE_Flies,
		TYPE_Zealots,
		TYPE_Max
	};
}

// Helper class, allows Unity to serialize two dimensional arrays
[System.Serializable]
public class Row
{
	public GameObject[] Enemies = null;
}
