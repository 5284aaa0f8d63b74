/*
 * Runs the turret boss room. On a first visit it spawns the boss, locks the module and shows the
 * boss HUD; on a revisit it goes straight to the finished state. Update unlocks the module and
 * hides the HUD once the boss object is gone. When room change is then allowed, Update spawns the
 * loot, restores theme music and calls FinishRoom. FinishRoom reopens the door, clears fires,
 * removes the barrier, turns on the jump pad and disables the component, so this sequence runs
 * once.
 */
using UnityEngine;

public class TurretBossEvent : RoomEvent
{
	/// <summary>
	/// The name shown on the boss HUD.
	/// </summary>
	private const string BOSS_NAME = "Automaton";
		
	//should stop the door from registering that players can use it
    public GameObject FinishBarrier;
    public GameObject JumpPad;

    public GameObject m_doorToDeactivate;
    public GameObject BossSpawnPosition;	
    public GameObject Loot;
    public GameObject LootSpawnPoint;
	
	private Turret m_boss;

    public override void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        if (!m_previouslyVisited)
        {
            //spawn in the bosses
            GameObject lastBoss = Instantiate(Resources.Load(EnemyTypeExtensions.ResourcePath(EnemyType.ENEMY_Turret)), BossSpawnPosition.transform.position, Quaternion.identity) as GameObject;
			
			// Counts the boss as one of the module's room enemies.
			m_module.UpdateCurrentEnemyRoomCount(lastBoss);
				
            m_module.ForceLock = true;
			
			m_boss = lastBoss.GetComponent<Turret>();
			
			m_gameManager.GUI.ActivateBossHUD(BOSS_NAME, m_boss);
        }
        else
        {
            FinishRoom();
        }
    }
	
	public void Start()
	{
		// The door is hidden only on a first visit; FinishRoom turns it back on.
		if(m_doorToDeactivate != null && !m_previouslyVisited)
		{
			m_doorToDeactivate.SetActive(false);
		}
	}

    public override object UnInitialize()
    {	
		//DESTROY ALL POTS BECAUSE THE BOSS HAS JUMP PADS WHICH CAN BE USED TO REACH THEM!
        GameObject[] pots = GameObject.FindGameObjectsWithTag("DynamicObject");
        for (int i = pots.Length - 1; i >= 0; --i)
        {
            Destroy(pots[i]);
        }

        return base.UnInitialize();
    }
	
	public void Update()
	{
		if(!m_initialized)
		{
			return;
		}
		
		// A destroyed boss compares equal to null, and the ForceLock check makes this unlock
		// happen once.
		if (m_boss == null && m_module.ForceLock) 
		{
            m_module.ForceLock = false;
			m_gameManager.GUI.DeactivateBossHUD();
		}
		
		// Runs at most once, because FinishRoom disables the component.
		if(m_module.RoomChangeAllowed())
		{
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
            ParticleManager.SpawnItemPoofParticle(LootSpawnPoint.transform.position);
            Instantiate(Loot, LootSpawnPoint.transform.position, Quaternion.identity);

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
			
			FinishRoom();
		}
	}
	
	private void FinishRoom()
	{		
        //allow room change
        if (m_doorToDeactivate != null)
        {
            m_doorToDeactivate.SetActive(true);
        }
			
		//create room efx and remove fires in the room
        GameObject[] toCleanUp = GameObject.FindGameObjectsWithTag("CleanUp");

        // Only CleanUp objects that carry a Fire component are removed, each with a small poof at
        // its root position.
        for (int i = 0; i < toCleanUp.Length; ++i)
        {
            Fire tempFire = toCleanUp[i].GetComponent<Fire>();
            if (tempFire != null)
            {
                ParticleManager.SpawnSmallPoof(tempFire.transform.root.position);
                Destroy(tempFire.transform.gameObject);
            }
        }

        Destroy(FinishBarrier);

        JumpPad.SetActive(true);

        // Stops Update, so the loot and music change are not repeated.
        enabled = false;
	}

}
