/*
 * Runs the snail boss fight. On the first visit it spawns the boss from its resource path, counts
 * it as a room enemy, locks the module and shows the boss HUD. Update releases the lock when the
 * boss is gone. Once a room change is allowed, it drops loot, restores the themed music and
 * finishes the room. On a revisit the room is finished at once.
 */
using UnityEngine;

public class SnailBossEvent : RoomEvent
{
	private const string BOSS_NAME = "The Hermit";
	
	public GameObject FinishBarrier;
	public GameObject JumpPad;

	public GameObject BossSpawnPosition;

	public GameObject Loot;
	public GameObject LootSpawnPoint;

    public GameObject m_doorToDeactivate;
	public GameObject m_rayBlocker;

	Snail m_boss;

	public override void Initialize( Module a_module, bool a_previouslyVisited = false, object a_savedData = null )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );

		if(!m_previouslyVisited)
		{
			// Turned to face left and then yawed slightly by the next line.
			GameObject snail = Instantiate(Resources.Load(EnemyTypeExtensions.ResourcePath(EnemyType.ENEMY_Snail)), BossSpawnPosition.transform.position, Quaternion.LookRotation(Vector3.left)) as GameObject;
            snail.transform.Rotate(new Vector3(0.0f, -2.3f, 0.0f));
			m_module.UpdateCurrentEnemyRoomCount(snail);

			m_module.ForceLock = true;
			
			m_boss = snail.GetComponent<Snail>();
			m_gameManager.GUI.ActivateBossHUD("隐士 ", m_boss, null);

		}
		else
		{
			FinishRoom();
		}
	}
    public void Start()
    {
        if (m_doorToDeactivate != null && !m_previouslyVisited)
        {
            m_doorToDeactivate.SetActive(false);
        }

		// The blocker is destroyed on every visit, not only the first.
		if( m_rayBlocker != null )
		{
			Destroy( m_rayBlocker );
		}
    }
	public void Update()
	{
		if( !m_initialized )
		{
			return;
		}
		
		// Releasing ForceLock is what later lets RoomChangeAllowed pass and trigger the reward
		// below.
		if( m_boss == null && m_module.ForceLock )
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
        // FinishRoom runs on every completion or revisit, and it removes the barrier for good
        // while enabling the jump pad.
        Destroy(FinishBarrier);
		JumpPad.SetActive(true);

		this.enabled = false;
	}
}
