/*
 * Runs a poison trial. On the first visit it locks the module, slows every tagged player each
 * second, and spawns waves of enemies at every spawn point until m_waveCount waves have appeared.
 * Update spawns a new wave each time the module reports the room clear; after the last wave it
 * unlocks the room, stops the slowing and the poison loop, restores the theme music and drops a
 * random reward. SpawnBadGuys sets m_enemiesSpawned, which gates both checks in Update, so nothing
 * happens before the delayed first wave. Revisits only show a message and leave the room unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class SerketRoom : RoomEvent
{

	string m_greetingMessage = Localize.String("减速药膏使你行动迟钝。");
    string m_brokenMessage = Localize.String("这里没你可做的事");
    string m_completedMessage = Localize.String("塞尔凯特能帮你解毒，给你恩惠。");
	
	public GameObject[] m_enemies;
	public Transform[] m_enemySpawnPoints;
	public Transform m_aspectSpawnPoint;
	
	public int m_waveCount;
	
	bool m_enemiesSpawned = false;
	
	List<Player> m_players;

    AudioSource m_posionSFX;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
		m_players = new List<Player>();
		
		GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in playerObjects)
		{
			Player player = go.GetComponent<Player>();
			if(player != null)
			{
				m_players.Add(player);
			}
		}
        if (!a_previouslyVisited)
        {
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Serket);
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
			// The delayed first wave is counted here: with m_waveCount 3 it becomes 2, Update
			// spawns two more waves (2 to 1, then 1 to 0), and the next clear ends the trial, for
			// three waves in total.
			Invoke("SpawnBadGuys", 3.0f);
			--m_waveCount;
			m_module.ForceLock = true;
			// Begins after 0.2 seconds and repeats every second; CancelInvoke in Update and
			// UnInitialize stops it, along with any first wave still pending.
			InvokeRepeating("GiveSlowEffects", 0.2f, 1.0f);
        }
        else
        {
            m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
			m_module.ForceLock = false;
        }
	}
	
	public override object UnInitialize()
	{
		CancelInvoke();
		m_players.Clear();
		m_players = null;
		return base.UnInitialize();
	}
    void Update()
    {
        //Spawn waves every time we clear the room
        if (m_enemiesSpawned && m_module.RoomChangeTheoreticallyAllowed() && m_waveCount > 0)
        {
            SpawnBadGuys();
            --m_waveCount;
        }
        if (m_enemiesSpawned && m_module.RoomChangeTheoreticallyAllowed() && m_waveCount <= 0)
        {
            m_enemiesSpawned = false;
            m_module.ForceLock = false;
			CancelInvoke();
            m_gameManager.GUI.SendMessageText(m_completedMessage, true);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
            Destroy(m_posionSFX);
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
			// Integer range 0 to 2 picks a max-health heart, treasure loot or a spirit with equal
			// chance.
			switch(Random.Range(0, 3)) {
				case 0:
					LootManager.GetMaxHealthUpHeart(EventLootSpawnPoint.transform.position, false, false);
					break;
				case 1:
					LootManager.GetTreasureRoomLoot(m_gameManager.LevelNum, EventLootSpawnPoint.transform.position);
					break;
				case 2:
					LootManager.GetSpirit(EventLootSpawnPoint.transform.position, false, false);
					break;
			}
			// About a 5 percent roll adds the Serket item at m_aspectSpawnPoint.
			if(Random.Range(0.0f, 1.0f) <= 0.05f)
			{
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				LootManager.GetSerket(m_aspectSpawnPoint.position, false, false);
			}
        }
    }
	
	void SpawnBadGuys () {
		SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true, false);
		// Enemies are aimed only at the first object found with the "Player" tag.
		Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        for (int i = 0; i < m_enemySpawnPoints.Length; i++)
        {
            GameObject go = Instantiate(m_enemies[Random.Range(0, m_enemies.Length)], m_enemySpawnPoints[i].transform.position, Quaternion.identity) as GameObject;
            if (go.GetComponent<Enemy>() != null && go.GetComponent<EnemyAI>() != null)
            {
                // Difficulty is the level number plus 2, capped at 9: level 3 gives 5 and level 8
                // gives 9.
                go.GetComponent<Enemy>().DifficultyLevel = Mathf.Min(9, m_gameManager.LevelNum + 2);
				if(player != null)
				{
                	go.GetComponent<EnemyAI>().SetAttackTarget(player);
				}
            }
            ParticleManager.SpawnEnemyPoofParticle(go.collider.bounds.center);
            // Every spawned object is registered with the module, including any without Enemy or
            // EnemyAI components.
            m_module.UpdateCurrentEnemyRoomCount(go);
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);

        m_enemiesSpawned = true;
	}
	
	void GiveSlowEffects()
	{
		foreach(Player p in m_players)
		{
			if(p != null)
			{
				p.GiveSlowEffect(0.45f, 2.0f, false, false);
				ParticleManager.SpawnSerketPoisonCloud(p.AilmentParticleSpawnPoint.position);
			}
		}
        // The poison loop starts only while no source is held, so repeated ticks don't stack the
        // sound; Update destroys it when the trial ends.
        if (m_posionSFX == null)
        {
            m_posionSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_PoisonLooping);
            if (m_posionSFX != null)
            {
                m_posionSFX.loop = true;
            }
        }
	}
}
