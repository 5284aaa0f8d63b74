/*
 * Runs a timed fight in an event room. On a first visit it locks the module, shows a greeting,
 * spawns a wave three seconds later and grants player buffs every five seconds. Update then counts
 * down the event timer, spawns further waves when the module allows a room change, and counts
 * kills from drops in the module's enemy count. When the timer reaches zero it removes enemies,
 * strips buffs, unlocks the room, picks loot by kill count and restores the level's music.
 * SpawnBadGuys and GiveLyssaBuffs are invoked by name, so renaming either one breaks those calls
 * without an error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LyssaRoom : RoomEvent
{
	/// <summary>
	/// Prefabs picked at random, one per spawn point, so this array must not be empty.
	/// </summary>
	public GameObject[] m_enemies;
	public Transform[] m_enemySpawnPoints;
	public Transform m_aspectSpawnPoint;
	public int m_lowLootThreshold;
	public int m_mediumLootThreshold;
	public int m_highLootThreshold;

	private Pickup m_pickup;
	/// <summary>
	/// Seconds the fight lasts, counted from the first wave rather than from entry.
	/// </summary>
	private float m_eventTime = 30f;
	private float m_reminderInterval = 10f;
	private string m_greetingMessage = Localize.String( "莱萨用他的疯狂祝福你。杀光他们！ " );
	private string m_brokenMessage = Localize.String( "这里没你可做的事" );
	private bool m_enemiesSpawned;
	/// <summary>
	/// Enemies believed alive: raised by each spawn and lowered to the module's count as kills are
	/// tallied.
	/// </summary>
	private int m_spawnedCount;
	private int m_killedCount;
	private float m_eventTimer;
	private float m_reminderIntervalTimer;
	private List<Player> m_players;

	public override void Initialize( Module a_module, bool a_previouslyVisited, System.Object a_savedData )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );

		m_eventTimer = m_eventTime;
		m_reminderIntervalTimer = m_reminderInterval;
		m_players = new List<Player>();

		GameObject[] players = GameObject.FindGameObjectsWithTag( "Player" );
		foreach( GameObject player in players )
		{
			Player playerComponent = player.GetComponent<Player>();
			if( playerComponent != null )
			{
				m_players.Add( playerComponent );
			}
		}

		// A revisit only shows the other message and unlocks the room, with no enemies or buffs.
		if( !a_previouslyVisited )
		{
			PersistentManager.SetEventRoomVisited( EventType.EVENT_Lyssa );
			m_gameManager.GUI.SendMessageText( m_greetingMessage, true );
			Invoke( "SpawnBadGuys", 3 );
			m_module.ForceLock = true;
			// Buffs start before the first wave and repeat every 5 seconds until CancelInvoke
			// stops them.
			InvokeRepeating( "GiveLyssaBuffs", 0.2f, 5f );
		}
		else
		{
			m_gameManager.GUI.SendMessageText( m_brokenMessage, true );
			m_module.ForceLock = false;
		}		
	}

	public override System.Object UnInitialize()
	{
		// Stops pending spawn and buff invokes so none fire after the room is left.
		this.CancelInvoke();
		m_players.Clear();
		m_players = null;

		return base.UnInitialize();
	}

	void Update()
	{
		// Spawns another full wave each frame the module reports a room change as allowed while
		// the fight runs.
		if( m_enemiesSpawned && m_module.RoomChangeTheoreticallyAllowed() )
		{
			SpawnBadGuys();
		}
		
		if( m_enemiesSpawned )
		{
			m_eventTimer -= Time.deltaTime;
			m_reminderIntervalTimer -= Time.deltaTime;

			if( m_eventTimer <= 0 )
			{
				m_enemiesSpawned = false;
				m_reminderIntervalTimer = m_reminderInterval;
				m_module.ForceLock = false;

				RemoveEnemies();
				// Stops the repeating buff grants, which would otherwise continue after the fight.
				CancelInvoke();

				for( int i = 0; i < m_players.Count; i++ )
				{
					if( m_players[ i ] != null )
					{
						// Three removals, one for each of the three grants per GiveLyssaBuffs
						// call; each looks the component up again.
						m_players[ i ].RemoveLyssaPlayerBuff( m_players[ i ].GetComponent<LyssaPlayerBuff>() );
						m_players[ i ].RemoveLyssaPlayerBuff( m_players[ i ].GetComponent<LyssaPlayerBuff>() );
						m_players[ i ].RemoveLyssaPlayerBuff( m_players[ i ].GetComponent<LyssaPlayerBuff>() );
					}
				}

				m_gameManager.GUI.SendMessageText( Localize.String( "你的疯狂消退了。 " + m_killedCount + "被杀。" ), true );
				
				// Branches are checked in order, for example with thresholds 3, 8 and 12, 5 kills
				// gives the heart pickup.
				if( m_killedCount <= m_lowLootThreshold )
				{
					LootManager.GetBreath( EventLootSpawnPoint.transform.position, false, false );
				}
				else if( m_killedCount <= m_mediumLootThreshold )
				{
					LootManager.GetMaxHealthUpHeart( EventLootSpawnPoint.transform.position, false, false );
				}
				else if( m_killedCount >= m_highLootThreshold )
				{
					LootManager.GetSpirit( EventLootSpawnPoint.transform.position, false, false );
				}

				// Gives a 5% chance of the extra pickup at the aspect spawn point.
				if( UnityEngine.Random.Range( 0f, 1f ) <= 0.05f )
				{
					SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );
					LootManager.GetLyssa( m_aspectSpawnPoint.position, false, false );
				}

				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_AlchemistPoofIn );

				// A theme not listed here leaves the fight music playing.
				switch( m_gameManager.Level.LevelTheme )
				{
					case LevelManager.LevelType.LEVEL_Spring:
						{
							SoundManager.PlayBGMAudio( SoundType.SOUND_Spring, true, false );
							break;
						}
					case LevelManager.LevelType.LEVEL_Summer:
						{
							SoundManager.PlayBGMAudio( SoundType.SOUND_Summer, true, false );
							break;
						}
					case LevelManager.LevelType.LEVEL_Fall:
						{
							SoundManager.PlayBGMAudio( SoundType.SOUND_Fall, true, false );
							break;
						}
					case LevelManager.LevelType.LEVEL_Winter:
						{
							SoundManager.PlayBGMAudio( SoundType.SOUND_Winter, true, false );
							break;
						}
					case LevelManager.LevelType.LEVEL_Astral:
						{
							SoundManager.PlayBGMAudio( SoundType.SOUND_Astral, true, false );
							break;
						}
				}
			}

			if( m_reminderIntervalTimer <= 0f )
			{
				m_gameManager.GUI.SendMessageText( Localize.String( Mathf.RoundToInt( m_eventTimer ) + "剩余秒数。 " ), true );
				m_reminderIntervalTimer = m_reminderInterval;
			}

			// Example: with 4 spawned and the module reporting 1, kills grow by 3 and the spawned
			// count drops to 1.
			if( m_enemiesSpawned && m_module.EnemyCount < m_spawnedCount )
			{
				m_killedCount = m_killedCount + ( m_spawnedCount - m_module.EnemyCount );
				m_spawnedCount = m_module.EnemyCount;
			}
		}
	}

	private void SpawnBadGuys()
	{
		SoundManager.PlayBGMAudio( SoundType.SOUND_Trial, true, false );

		Player player = GameObject.FindGameObjectWithTag( "Player" ).GetComponent<Player>();

		for( int i = 0; i < m_enemySpawnPoints.Length; i++ )
		{
			// The integer Random.Range excludes its upper bound, so any prefab index can be
			// chosen.
			GameObject enemyPrefab = ( GameObject )Instantiate( m_enemies[ UnityEngine.Random.Range( 0, m_enemies.Length ) ], m_enemySpawnPoints[ i ].transform.position, Quaternion.identity );

			if( enemyPrefab.GetComponent<Enemy>() != null && enemyPrefab.GetComponent<EnemyAI>() != null )
			{
				// Example: level 3 gives difficulty 5, and level 8 or higher is capped at 9.
				enemyPrefab.GetComponent<Enemy>().DifficultyLevel = Mathf.Min( 9, m_gameManager.LevelNum + 2 );
				if( player != null )
				{
					enemyPrefab.GetComponent<EnemyAI>().SetAttackTarget( player );
				}
			}

			ParticleManager.SpawnEnemyPoofParticle( enemyPrefab.collider.bounds.center );
			// Registers the new enemy so the module's EnemyCount rises, which the kill count
			// depends on.
			m_module.UpdateCurrentEnemyRoomCount( enemyPrefab );
			m_spawnedCount++;
		}

		SoundManager.PlayOneShotAudioClip( SoundType.SOUND_EnemyPoofIn );
		m_enemiesSpawned = true;
	}

	private void RemoveEnemies()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
		foreach( GameObject enemy in enemies )
		{
			if( enemy != null )
			{
				if( enemy.collider != null )
				{
					ParticleManager.SpawnEnemyPoofParticle( enemy.collider.bounds.center );
				}
				Destroy( enemy );
				// Updates the module count once for each destroyed enemy.
				m_module.UpdateCurrentEnemyRoomCount( null );
			}
		}
	}

	/// <summary>
	/// Grants three buffs to each player still present, on every repeat.
	/// </summary>
	private void GiveLyssaBuffs()
	{
		for( int i = 0; i < m_players.Count; i++ )
		{
			if( m_players[ i ] != null )
			{
				m_players[ i ].GiveLyssaPlayerBuff();
				m_players[ i ].GiveLyssaPlayerBuff();
				m_players[ i ].GiveLyssaPlayerBuff();
			}
		}
	}
}
