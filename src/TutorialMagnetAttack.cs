/*
 * Runs a scripted tutorial room that teaches the magnet attack against three enemies, one after
 * another, and then rewards the player with a chest. Initialize locks a neighbouring module and,
 * 0.05 seconds later, RemoveDoorLock hides the back exit's lock. Entering the trigger spawns the
 * first enemy and force-locks the room. Update then advances m_phase: in phases 0, 2 and 4 the
 * current enemy is held at 70000 health until the player enters the magnet melee state, which
 * lands a heavy hit, and once that enemy is gone the next one spawns. After the chest opens,
 * NextPhase reaches phase 8 two seconds later, which releases the room lock.
 */
using UnityEngine;

public class TutorialMagnetAttack : RoomEvent {

	public GameObject m_enemy;
	public GameObject m_enemySpawnPoint1;
	public GameObject m_enemySpawnPoint2;
	public GameObject m_barrierDashBlocker1;
	public GameObject m_barrierDashBlocker2;
	public GameObject m_backExit;
	public GameObject m_magnetText;
	public GameObject m_chestText;
	public GameObject m_chest;
	public GameObject m_chestSP;
	
	private Enemy m_enemy1;
	private Chest m_SpawnedChest;
	private bool m_triggered;
	/// <summary>
	/// Step counter: 0, 2 and 4 wait for a magnet hit; 1 and 3 wait for an enemy to die before
	/// spawning the next; 5 waits for the last death; 6 waits for the chest to open; 7 waits for
	/// the delayed NextPhase; 8 is finished.
	/// </summary>
	private int m_phase;
	private bool m_active;
	private Player m_player;

	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		// A revisited room starts disabled, and the trigger also checks m_active, so the sequence
		// never replays.
		m_active = !a_previouslyVisited;
		base.enabled = m_active;
		// Locks the module one step lower on Z, while RemoveDoorLock, run 0.05 seconds later,
		// turns off the back exit's colliders and lock renderers.
		m_gameManager.Level.Modules[m_module.X, m_module.Z - 1].IsLocked = true;
		Invoke("RemoveDoorLock", 0.05f);
	}
	
	protected void OnTriggerEnter(Collider a_other)
	{
		if (a_other.CompareTag("Player") && !m_triggered && m_active)
		{
			m_player = a_other.transform.GetComponentInChildren<Player>();
			m_triggered = true;
			// SpawnEnemy reads m_phase, which is still 0 here, so the first enemy appears at spawn
			// point 1.
			SpawnEnemy();
			m_barrierDashBlocker2.SetActive(true);
			m_module.ForceLock = true;
			m_magnetText.SetActive(true);
		}
	}
	
	protected void Update()
	{
		if (m_player != null)
		{
			if (m_gameManager.GUI.ActivePlayerHUD == true) {
				m_gameManager.GUI.ActivePlayerHUD = false;
			}
			
			if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_Off) {
				SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
			}
			
			// Invincibility
			if (m_triggered)
			{
				if (m_phase == 0 || m_phase == 2 || m_phase == 4){
					// Restored every frame of a waiting phase, which undoes any damage taken
					// before the magnet hit.
					m_enemy1.CurrentStagger = 70000;
					m_enemy1.CurrentHealth = 70000;
				}
			}

			// PHASES !!!!!!!!!!!!!!!!!!!

			// First target phase
			if (m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet && m_triggered && m_phase == 0)
			{
				// The phase moves on in the same frame, so from the next frame on health is no
				// longer restored and the weakened enemy can be killed.
				hurtEnemy();
				m_phase = 1;
				m_barrierDashBlocker2.SetActive(false);
			}

			if (m_phase == 1 && m_enemy1 == null){
				// Called before m_phase changes, so SpawnEnemy sees 1 and uses spawn point 2; the
				// call at phase 3 sees 3 and uses spawn point 1.
				SpawnEnemy();
				m_phase = 2;
				m_barrierDashBlocker1.SetActive(true);
			}
			if (m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet && m_phase == 2)
			{
				hurtEnemy();
				m_phase = 3;
				m_barrierDashBlocker1.SetActive(false);
			}

			if (m_phase == 3 && m_enemy1 == null){
				SpawnEnemy();
				m_phase = 4;
				m_barrierDashBlocker2.SetActive(true);
			}
			if (m_player.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet && m_phase == 4)
			{
				hurtEnemy();
				m_phase = 5;
				m_barrierDashBlocker2.SetActive(false);

			}

			// Next Text
			if (m_phase == 5 && m_enemy1 == null){
				m_magnetText.SetActive(false);
				m_chestText.SetActive(true);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				SpawnChest();
				m_phase = 6;
			}

			// Moving to phase 7 straight away stops this block from queuing NextPhase again on
			// later frames while the chest is still opening.
			if (m_SpawnedChest != null && m_SpawnedChest.IsOpening() && m_phase == 6){
				m_phase = 7;
				Invoke("NextPhase", 2f);
			}

			// Next phase, time to finish.
			if (m_phase == 8)
			{
				// Runs every frame once phase 8 is reached, since nothing moves the phase past 8.
				m_module.ForceLock = false;
			}
		}
	} // end update

	private void SpawnEnemy(){
		// Only phases 0, 1 and 3 spawn an enemy; any other value leaves m_enemy1 unchanged.
		if (m_phase == 0 || m_phase == 3)
		{
			ParticleManager.SpawnEnemyPoofParticle(m_enemySpawnPoint1.transform.position);
			m_enemy1 = (Instantiate(m_enemy, m_enemySpawnPoint1.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
			m_module.UpdateCurrentEnemyRoomCount(m_enemy1.gameObject);
		}
		if (m_phase == 1)
		{
			ParticleManager.SpawnEnemyPoofParticle(m_enemySpawnPoint2.transform.position);
			m_enemy1 = (Instantiate(m_enemy, m_enemySpawnPoint2.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
			m_module.UpdateCurrentEnemyRoomCount(m_enemy1.gameObject);
		}
	}

	private void hurtEnemy(){
		// Used only while health is being held at 70000, so this hit of 69990 is 10 short of that
		// total.
		m_enemy1.TakeDamage(this, DamageType.DAMAGE_Phantom, 69990, 0, Vector3.zero, 0.25f, true, true);
	}

	private void SpawnChest()
	{
		ParticleManager.SpawnItemPoofParticle(m_chestSP.transform.position);
		m_SpawnedChest = (Instantiate(m_chest, m_chestSP.transform.position, Quaternion.identity) as GameObject).GetComponentInChildren<Chest>();
		m_module.UpdatePersistentObjectList(m_SpawnedChest.gameObject, true);
	}

	private void NextPhase(){
		m_phase++;
	}

	void RemoveDoorLock(){
		LockedDoor lockedDoor = m_backExit.GetComponentInChildren<LockedDoor>();
		
		Collider[] doorcolliders = m_backExit.GetComponentsInChildren<Collider>();
		foreach(Collider col in doorcolliders)
		{
			col.enabled = false;
		}
		
		Renderer[] rends = lockedDoor.m_lock.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in rends)
		{
			rend.enabled = false;
		}
		
		// Also sets m_player, so Update starts turning off the HUD and minimap before the player
		// reaches the trigger.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		m_player = player.transform.GetComponentInChildren<Player>();
		m_player.Indicator(false);
	}
}
