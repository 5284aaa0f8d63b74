/*
 * Runs a one-off target-shooting challenge. After the player enters the trigger and the module
 * reports RoomChangeAllowed, Update spawns a target character and then hands out pots one at a
 * time, each through a delayed Invoke of SpawnPot. All of this is driven by per-frame checks over
 * shared flags. Each new pot raises the reward rank, so killing the target with an earlier pot
 * earns better loot. If the pots run out while the target still lives, the target is removed and
 * the failure message is shown.
 */
using System;
using UnityEngine;

public class ShootingGallery : RoomEvent
{
	public int m_tries = 1;
	public GameObject[] m_spawnPoints;
	public GameObject m_target;
	public GameObject m_ammo;
	public GameObject m_ammoSpawnPoint;
	public GameObject[] Loot;
	public GameObject LootSpawnPoint;

	/// <summary>
	/// Indices 0 to 2 are chosen by m_rewardRank when the target dies; index 3 is shown when every
	/// try has failed.
	/// </summary>
	string[] m_winPhrases = new string[]{"神一般的出手！", "精准的出手。", "普通的效果。", "Pitiful"};
	
	Character goldEnemy;
	Pot currentPot;
	bool m_active;
	bool m_spawned;
	bool m_triggered;
	bool m_eventRunning;
	bool m_potIsSpawning;
	int m_rewardRank;
	int m_lootRank;
	int m_selectedSpawnPoint;
	
	public override void Initialize( Module a_module, bool a_previouslyVisited, object a_savedData )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );
		
		PersistentManager.SetEventRoomVisited( EventType.EVENT_ShootingGallery );
		
		// On a revisit the component is disabled, so Update never runs, and OnTriggerEnter ignores
		// the player because m_active is false.
		m_active = (!a_previouslyVisited);
		enabled = m_active;
		
		m_selectedSpawnPoint = UnityEngine.Random.Range(0, m_spawnPoints.Length);
	}

	protected void Update()
	{
		if(m_triggered && m_module.RoomChangeAllowed() && !m_spawned)
		{
			goldEnemy = (GameObject.Instantiate(m_target,(Vector3)m_spawnPoints[m_selectedSpawnPoint].transform.position,Quaternion.identity) as GameObject).GetComponent<Character>();
			goldEnemy.MoveToOptimalPosition(m_spawnPoints[m_selectedSpawnPoint].transform.position, Direction.DIRECTION_None);
			ParticleManager.SpawnEnemyPoofParticle(m_spawnPoints[m_selectedSpawnPoint].transform.position);
			m_module.UpdateCurrentEnemyRoomCount(goldEnemy.gameObject);
			m_spawned = true;
			m_eventRunning = true;
		}
		// This check runs before the pot logic. On the frame the target dies, m_eventRunning is
		// already false, so no further pot is scheduled, and CancelInvoke drops any pending
		// SpawnPot.
		if(m_spawned && m_eventRunning && goldEnemy == null)
		{
			m_gameManager.GUI.SendMessageText(Localize.String(m_winPhrases[m_rewardRank]), false);
			SpawnLoot(m_rewardRank);

			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );

			CancelInvoke();
			m_eventRunning = false;
		}
		// currentPot reads as null once the pot object is destroyed. m_potIsSpawning stops a
		// second Invoke from being queued during the 0.8 s delay. When m_tries is 3, the first pot
		// comes without the fail sound; each later pot plays it because the previous pot is gone
		// and the target still lives.
		if(m_tries > 0 && currentPot == null && m_eventRunning && !m_potIsSpawning)
		{
			if(m_tries != 3)
			{
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Fail );
			}
			m_potIsSpawning = true;
			Invoke("SpawnPot",0.8f);
		}
		else if (m_tries==0 && currentPot == null && m_eventRunning)
		{
			if(goldEnemy != null)
			{
				ParticleManager.SpawnEnemyPoofParticle(goldEnemy.transform.position);
				Destroy(goldEnemy.transform.root.gameObject);
			}
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Fail );

			m_gameManager.GUI.SendMessageText(Localize.String(m_winPhrases[3]), false);
			m_eventRunning = false;
		}
	}
	void SpawnLoot(int a_lootRank)
	{
		ParticleManager.SpawnItemPoofParticle( LootSpawnPoint.transform.position );

		switch(a_lootRank)
		{
		case 0:
			LootManager.GetSpirit( LootSpawnPoint.transform.position, false, false );
			break;
		case 1:
			LootManager.GetTierIIIStat( LootSpawnPoint.transform.position );
			break;
		case 2:
			LootManager.GetFullArmoredHeart( LootSpawnPoint.transform.position, false, false );
			break;
		default:
			break;
		}
	}

    protected void OnTriggerEnter(Collider a_other)
    {
        if (a_other.CompareTag("Player") && m_active && !m_triggered)
        {
			m_triggered = true;
        }
    }
	
	void SpawnPot()
	{
		if(m_tries > 1)
		{
			m_gameManager.GUI.SendMessageText("瞄准真实的…你" + m_tries + "剩余的尝试机会。", false);
		}
		else
		{
			m_gameManager.GUI.SendMessageText("瞄准真实的…你" + m_tries + "剩余的尝试机会。", false);
		}
		
		// The rank is read before the increment, so the first pot gives rank 0, the second 1 and
		// the third 2, matching the cases in SpawnLoot.
		m_rewardRank = m_lootRank;
		m_lootRank++;
		
		ParticleManager.SpawnItemPoofParticle( m_ammoSpawnPoint.transform.position );
		currentPot = (GameObject.Instantiate(m_ammo,(Vector3)m_ammoSpawnPoint.transform.position,Quaternion.identity) as GameObject).GetComponentInChildren<Pot>();
		
		m_tries--;
		m_potIsSpawning = false;
	}
}
