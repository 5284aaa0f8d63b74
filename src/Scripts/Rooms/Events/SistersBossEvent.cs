/*
 * Runs a two-boss fight. On the first visit it spawns both sisters, counts them as room enemies,
 * locks the module and shows a shared boss HUD. Update releases the lock and HUD once both sisters
 * are gone. When the module then allows a room change, it drops loot, restores the level music and
 * calls FinishRoom, which reopens the exits and disables the component so the finish runs once.
 */
using UnityEngine;

public class SistersBossEvent : RoomEvent
{
	public GameObject JumpPad;
	public GameObject OtherJumpPad;

	public GameObject BossSpawnPosition;
	public GameObject BossSpawnPosition2;

	public GameObject Loot;
	public GameObject LootSpawnPoint;

    public GameObject m_doorToDeactivate;
	
	MamaFly m_spawnSister;
	MamaFly m_poisonSister;
	
	public override void Initialize( Module a_module, bool a_previouslyVisited = false, object a_savedData = null )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );
		
		if(!m_previouslyVisited)
		{
			m_spawnSister = EnemyTypeExtensions.Spawn( EnemyType.ENEMY_BossSister, BossSpawnPosition.transform.position ) as MamaFly;
			m_poisonSister = EnemyTypeExtensions.Spawn( EnemyType.ENEMY_BossPoisonSister, BossSpawnPosition2.transform.position ) as MamaFly;
			m_module.UpdateCurrentEnemyRoomCount( m_spawnSister.gameObject );
			m_module.UpdateCurrentEnemyRoomCount( m_poisonSister.gameObject );
			
			m_module.ForceLock = true;
			
			// The difficulty is capped at 9: on level 2 both sisters get 7, and on level 4 or
			// higher both get 9.
			m_spawnSister.DifficultyLevel = Mathf.Min(m_gameManager.LevelNum + 5, 9);
			m_poisonSister.DifficultyLevel = Mathf.Min(m_gameManager.LevelNum + 5, 9);
			
			// activate the boss HUD
			m_gameManager.GUI.ActivateBossHUD(Localize.String("三姐妹 "), m_spawnSister, m_poisonSister);
			// Only set when a tagged player exists; otherwise the sisters keep whatever target
			// their AI picks.
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player != null)
			{
				  m_spawnSister.GetComponent<EnemyAI>().SetAttackTarget(player.GetComponent<Character>());
				  m_poisonSister.GetComponent<EnemyAI>().SetAttackTarget(player.GetComponent<Character>());
			}
		}
		else
		{
			// On a revisit the exits are restored straight away and Update is switched off.
			FinishRoom();
		}
	}
    public void Start()
    {
        // The door is hidden only on a first visit; FinishRoom turns it back on.
        if (m_doorToDeactivate != null && !m_previouslyVisited)
        {
            m_doorToDeactivate.SetActive(false);
        }
    }
	public void Update()
	{
		if( !m_initialized )
		{
			return;
		}
		
		// The lock is held until both sisters are destroyed, so killing one does not open the room
		// or hide the HUD.
		if( m_spawnSister == null && m_poisonSister == null && m_module.ForceLock )
		{
			m_module.ForceLock = false;
			m_gameManager.GUI.DeactivateBossHUD();
		}
		
		if( m_module.RoomChangeAllowed() )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );
			ParticleManager.SpawnItemPoofParticle( LootSpawnPoint.transform.position );
			Instantiate( Loot, LootSpawnPoint.transform.position, Quaternion.identity );
			
			// Themes not listed here leave the current music playing.
			switch( m_gameManager.Level.LevelTheme )
			{
			case LevelManager.LevelType.LEVEL_Spring:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Spring, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Summer:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Summer, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Fall:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Fall, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Winter:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Winter, true, false );
				break;
			case LevelManager.LevelType.LEVEL_Astral:
				SoundManager.PlayBGMAudio( SoundType.SOUND_Astral, true, false );
				break;
			}
			
			FinishRoom();
		}
	}
	
	void FinishRoom()
	{
        if (m_doorToDeactivate != null)
        {
            m_doorToDeactivate.SetActive(true);
        }
		JumpPad.SetActive(true);
		OtherJumpPad.SetActive(true);
		
		this.enabled = false;
	}
}
