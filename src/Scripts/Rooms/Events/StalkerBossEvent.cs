/*
 * Runs the stalker boss fight. On the first visit it spawns the boss, locks the module, shows the
 * HUD and hands the boss world positions for its dash and minion moves. Update unlocks the room
 * when the boss is gone and spawns loot once a room change is allowed. FinishRoom opens the
 * barrier and disables the component.
 */
using UnityEngine;

public class StalkerBossEvent : RoomEvent
{
	private const string BOSS_NAME = "Stalker";
	
	public GameObject FinishBarrier;
	public GameObject JumpPad;

	public GameObject BossSpawnPosition;

	public GameObject Loot;
	public GameObject LootSpawnPoint;

	public Transform[] OmniDashEyePositions;
	
	public Transform[] OmniDashStalkerPositions;
	
	public Transform[] MinionSpawnPositions;
	
	BossStalker m_boss;

	public override void Initialize( Module a_module, bool a_previouslyVisited = false, object a_savedData = null )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );

		if(!m_previouslyVisited)
		{
			GameObject stalker = Instantiate(Resources.Load(EnemyTypeExtensions.ResourcePath(EnemyType.ENEMY_BossStalker)), BossSpawnPosition.transform.position, Quaternion.identity) as GameObject;
			m_module.UpdateCurrentEnemyRoomCount(stalker);

			m_module.ForceLock = true;
			
			m_boss = stalker.GetComponent<BossStalker>();
			m_gameManager.GUI.ActivateBossHUD(BOSS_NAME, m_boss, null);
			
			// Exactly four positions are read from each array, so both inspector arrays need at
			// least four entries. They are copied into the boss as plain positions.
			Vector3[] omniDashEyeArray = new Vector3[4];
			Vector3[] omniDashStalkerArray = new Vector3[4];
			for (int eye = 0; eye < 4; eye++)
			{
				omniDashEyeArray[eye] = OmniDashEyePositions[eye].position;
				omniDashStalkerArray[eye] = OmniDashStalkerPositions[eye].position;
			}
			m_boss.OmniDashEyePositions = omniDashEyeArray;
			m_boss.OmniDashPositions = omniDashStalkerArray;
			
			// Likewise, two minion spawn positions are required.
			Vector3[] spawnArray = new Vector3[2];
			for (int stalkers = 0; stalkers < 2; stalkers++)
			{
				spawnArray[stalkers] = MinionSpawnPositions[stalkers].position;
			}
			m_boss.ShieldStalkerSpawns = spawnArray;
		}
		else
		{
			FinishRoom();
		}
	}

	public void Update()
	{
		if( !m_initialized )
		{
			return;
		}
		
		if( m_boss == null && m_module.ForceLock )
		{
			m_module.ForceLock = false;
			m_gameManager.GUI.DeactivateBossHUD();
		}
		
		// FinishRoom disables the component, so this reward block runs only once.
		if( m_module.RoomChangeAllowed() )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );
			ParticleManager.SpawnItemPoofParticle( LootSpawnPoint.transform.position );
			Instantiate( Loot, LootSpawnPoint.transform.position, Quaternion.identity );

			FinishRoom();
		}
	}

	void FinishRoom()
	{
		Destroy(FinishBarrier);
		JumpPad.SetActive(true);

		this.enabled = false;
	}
}
