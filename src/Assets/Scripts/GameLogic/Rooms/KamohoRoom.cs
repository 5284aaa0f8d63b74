/*
 * Runs a trial room. On a first visit the room locks, and after 3 seconds one random enemy spawns
 * at each spawn point with higher difficulty and 2000 health. Once the module reports a room
 * change as possible, Update compares the altar's eaten count to the number of spawn points. A
 * match rewards event loot and a 5% chance of extra loot; anything else fails. Either way the
 * level music returns and the room unlocks.
 */
using UnityEngine;
using System.Collections;
using GNU.Gettext;

public class KamohoRoom : RoomEvent
{
	public GameObject[] m_enemies;
	public Transform[] m_enemySpawnPoints;
	public KamohoAltar m_altar;
	public Transform m_aspectSpawnPoint;

	private Pickup m_pickup;
	private bool m_enemiesSpawned;

	private string m_greetingMessage = Localize.String("卡莫霍很饿。拿弱者给他填肚子。 ");
	private string m_successMessage = Localize.String("卡莫霍很满意。 ");
	private string m_brokenMessage = Localize.String("这里没你可做的事");
	private string m_failureMessage = Localize.String("卡莫霍仍然很饿。离开这个地方。 ");

	public KamohoRoom()
	{
	}

	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		if (!a_previouslyVisited)
		{
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Kamoho);
			m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
			// The greeting is shown at once, and the enemies follow after a 3-second Invoke.
			Invoke("SpawnBadGuys", 3.0F);
			m_module.ForceLock = true;
		}
		else
		{
			m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
			m_module.ForceLock = false;
		}
	}

	private void Update()
	{
		// m_enemiesSpawned keeps this waiting until SpawnBadGuys has run. Clearing it at the end
		// handles the outcome only once.
		if (m_enemiesSpawned && m_module.RoomChangeTheoreticallyAllowed())
		{
			// Success needs every spawned enemy to be eaten by the altar. With 4 spawn points the
			// altar must count 4, and enemies killed elsewhere do not count.
			if (m_altar.EatenCount() == m_enemySpawnPoints.Length)
			{
				SpawnEventLoot();

				if (Random.Range(0.0f, 1.0f) <= 0.05f)
				{
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
					LootManager.GetKamoho(m_aspectSpawnPoint.position, false);
				}
				m_gameManager.GUI.SendMessageText(m_successMessage, true);
			}
			else
			{
				m_gameManager.GUI.SendMessageText(m_failureMessage, true);
			}

			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);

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

			m_module.ForceLock = false;
			m_enemiesSpawned = false;
		}
	}

	private void SpawnBadGuys()
	{
		SoundManager.PlayBGMAudio(SoundType.SOUND_Trial, true);
		Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

		for (int i = 0; i < m_enemySpawnPoints.Length; i++)
		{
			// One enemy per spawn point, each chosen at random from m_enemies.
			GameObject enemy = Instantiate(m_enemies[Random.Range(0, m_enemies.Length)], m_enemySpawnPoints[i].transform.position, Quaternion.identity) as GameObject;

			if (enemy.GetComponent<Enemy>() != null && enemy.GetComponent<EnemyAI>() != null)
			{
				// Difficulty is the level number plus 2, capped at 6. Level 3 gives 5, and level 5
				// gives 6.
				enemy.GetComponent<Enemy>().DifficultyLevel = Mathf.Min(6, m_gameManager.LevelNum + 2);
				StartCoroutine("IncreaseEnemyHealth", enemy.GetComponent<Enemy>());

				if (player != null)
				{
					enemy.GetComponent<EnemyAI>().SetAttackTarget(player);
				}
			}

			ParticleManager.SpawnEnemyPoofParticle(enemy.collider.bounds.center);
			// Each spawned enemy is registered with the module's enemy count.
			m_module.UpdateCurrentEnemyRoomCount(enemy);
		}

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);

		m_enemiesSpawned = true;
	}
	
	/// <summary>
	/// One frame after spawning, sets both max and current health to 2000.
	/// </summary>
	private IEnumerator IncreaseEnemyHealth(Enemy a_enemy)
	{
		yield return null;
		a_enemy.MaxHealth = 2000;
		a_enemy.CurrentHealth = 2000;
	}
}
