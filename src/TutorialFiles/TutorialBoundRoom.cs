using UnityEngine;
using System.Collections.Generic;  //Needed for lists

public class TutorialBoundRoom : RoomEvent
{
	public TutorialBoundRoomTrigger m_bindTrigger;
	private string m_tutorialMessage;
	private Texture2D m_icon;
	private Texture2D m_icon2;

	public GameObject m_arrow;
	public GameObject m_Barrier1;
	public GameObject m_Barrier2;
	public GameObject m_Barrier3;
	public GameObject m_leftExit;
	private bool m_landPieceActive = true;
	public GameObject m_landPiece1;
	public GameObject m_landPiece2;

	public List<Movement> m_playerMovements = null;

	public GameObject[] m_enemies = null;
	private Enemy m_enemy1 = null;
	private Enemy m_enemy2 = null;
	private Enemy m_enemy3 = null;
	private Enemy m_enemy4 = null;
	private Enemy m_enemy5 = null;
	private Enemy m_enemy6 = null;

	public Transform m_spawnPoint1 = null;
	public Transform m_spawnPoint2 = null;
	public Transform m_spawnPoint3 = null;
	public Transform m_spawnPoint4 = null;
	public Transform m_spawnPoint5 = null;
	public Transform m_spawnPoint6 = null;
	public Transform m_spawnPoint7 = null;
	public Transform m_spawnPoint8 = null;

	private Player m_player = null;

	private bool m_enemiesSpawned = false;
	private bool m_canAttack = false;
	private int m_waitTimer = 0;

	private int m_phase = 0;
	private int m_AirIdleCounter = 0;

	public override void Initialize(Module a_module, bool a_previouslyVisited, System.Object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		// m_initialized is cleared on a revisit, so the phase 0 condition in Update never passes
		// and the tutorial does not restart.
		if (a_previouslyVisited == false)
		{
			//player is locked in
			a_module.ForceLock = true;
			m_bindTrigger.transform.gameObject.SetActive(true);
		}
		else
		{
			//player is not lockced in
			m_initialized = false;
			a_module.ForceLock = false;
			m_bindTrigger.transform.gameObject.SetActive(false);
		}

		m_playerMovements = new List<Movement>();
		//find a player that walked through the door and register them with the event
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject p in players)
		{
			Movement movement = p.GetComponent<Movement>();
			if (movement != null)
				m_playerMovements.Add(movement);
		}

		// Locks the module one step lower on X from this room's module.
		m_gameManager.Level.Modules[m_module.X - 1, m_module.Z].IsLocked = true;

		// Deferred with Invoke rather than called here.
		Invoke("RemoveDoorLock", 0.05f);
	}

	void RemoveDoorLock()
	{
		// Expects a LockedDoor under m_leftExit. Its colliders are disabled and only the lock's
		// renderers are hidden.
		LockedDoor doorLock = m_leftExit.GetComponentInChildren<LockedDoor>();
		foreach (Collider c in m_leftExit.GetComponentsInChildren<Collider>())
		{
			c.enabled = false;
		}

		foreach (Renderer r in doorLock.m_lock.GetComponentsInChildren<Renderer>())
		{
			r.enabled = false;
		}

		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		m_player = playerObject.transform.GetComponentInChildren<Player>();
		m_player.Indicator(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (m_bindTrigger.TutorialPlayer != null)
		{
			// The land pieces are hidden once here and shown again at phases 32 and 35.
			if (m_landPieceActive == true)
			{
				m_landPiece1.SetActive(false);
				m_landPiece2.SetActive(false);
				m_landPieceActive = false;
			}
			if (m_gameManager.GUI.ActivePlayerHUD == true)
			{
				m_gameManager.GUI.ActivePlayerHUD = false;
			}
			if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_Off)
			{
				SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
			}
			// Health at or below 300 is restored to 500, so the player cannot die during the
			// tutorial.
			if (m_bindTrigger.TutorialPlayer.CurrentHealth <= 300)  //Automaticly refills players health depending on how much health they've lost
			{
				m_bindTrigger.TutorialPlayer.CurrentHealth = 500;
			}
			// SpawnEnemies picks which enemies to create from m_phase, not from the spawn points
			// passed in. It must run while m_phase still holds the spawning value and before
			// NextPhase. Calling NextPhase first would spawn nothing.
			if (m_enemiesSpawned == false && m_initialized == true && m_bindTrigger.m_playerCaptured == true && m_phase == 0)  //Puts one enemy in a bubble that needs to be parried to be removed
			{
				PassMessageWithIcon();
				DisplayMessageWithIcon();
				SpawnEnemies(m_spawnPoint1);
				NextPhase();
				m_enemiesSpawned = true;
			}
			if (m_phase == 1)
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter)
				{
					m_Barrier1.SetActive(false);
					m_enemiesSpawned = false;
					m_phase = 1001;
				}
			}
			// Phase values of 1000 and above sit outside the counting sequence, so NextPhase never
			// steps into them. AdjustHealth also matches them by value. While m_enemy1 lives, a
			// new HurtEnemy1 is queued every frame. HurtEnemy1 checks for null because calls
			// queued earlier can land after the enemy is gone.
			if (m_phase == 1001)
			{
				if (m_enemy1 == null)
				{
					m_phase = 2;
				}
				else if (m_enemy1 != null)
				{
					Invoke("HurtEnemy1", 0.3f);
				}
			}
			// NextPhase moves straight to 3, which has no block, so the praise is sent once. The
			// delayed NextPhase then reaches 4 two seconds later. The same pair of calls produces
			// each pause between odd and even phases below.
			if (m_phase == 2)  //Once the enemy in the bubble is defeated, it gives the player praise and then prepares the next battle
			{
				PassPraise();
				DisplayMessage();
				Invoke("NextPhase", 2);
				NextPhase();
			}
			if (m_phase == 4)  //Puts another enemy in the bubble for the player to destroy
			{
				SpawnEnemies(null, m_spawnPoint2);
				m_enemiesSpawned = true;
				PassMessageWithIcon();
				DisplayMessageWithIcon();
				NextPhase();
			}
			if (m_phase == 5)
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter)
				{
					m_Barrier2.SetActive(false);
					KillMessage();
					m_enemiesSpawned = false;
					m_phase = 1002;
				}
			}
			if (m_phase == 1002)
			{
				if (m_enemy2 == null)
				{
					m_phase = 6;
				}
				else if (m_enemy2 != null)
				{
					Invoke("HurtEnemy2", 0.3f);
				}

			}
			if (m_phase == 6)  //Once the enemy is defeated, it gives the player praise and then prepares the next battle
			{
				PassPraise();
				DisplayMessage();
				Invoke("NextPhase", 2);
				NextPhase();
			}
			if (m_phase == 8)  //Tells the player to go into spell stance
			{
				PassMessageWithIcon();
				DisplayMessageWithIcon();
				m_AirIdleCounter = 0;
				Invoke("NextPhase", 0.3f);
				NextPhase();
			}
			if (m_phase == 10)
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_SpellStance)
				{
					PassMessageWithIcon();
					DisplayMessageWithIcon();
					NextPhase();
				}
			}
			// This check comes before the spawn at phase 11, so it only fires after that wave has
			// been spawned and m_enemiesSpawned set. It also catches the wave when AirIdleCheck
			// has sent the phase back to 8.
			if (m_phase >= 8 && m_phase <= 12 && m_enemiesSpawned == true)  //when all enemies inside the bubble are dead you enter the next phase
			{
				if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null && m_enemy4 == null && m_enemy5 == null && m_enemy6 == null)
				{
					m_phase = 13;
					m_enemiesSpawned = false;
				}
			}
			if (m_phase == 11)  //spawns enemies
			{
				if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null && m_enemy4 == null && m_enemy5 == null && m_enemy6 == null)
				{
					SpawnEnemies(m_spawnPoint1, m_spawnPoint2, m_spawnPoint3, m_spawnPoint4);
					m_enemiesSpawned = true;
					NextPhase();
				}
			}
			if (m_phase == 12 || m_phase == 11)  //Check for player to AirIdle and directs them back to phase 8 if they do
			{
				AirIdleCheck();
			}
			if (m_phase == 13)  //Once the enemies are defeated, it gives the player praise and then prepares the next battle
			{
				PassPraise();
				DisplayMessage();
				Invoke("NextPhase", 2);
				NextPhase();
			}
			if (m_phase == 15)  //Tells the player to go into spell stance
			{
				PassMessageWithIcon();
				DisplayMessageWithIcon();
				m_AirIdleCounter = 0;
				Invoke("NextPhase", 0.3f);
				NextPhase();
			}
			if (m_phase == 17)  //Checks when the player has gone into spell stance
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_SpellStance)
				{
					PassMessageWithIcon();
					DisplayMessageWithIcon();
					NextPhase();
				}
			}
			if (m_phase >= 15 && m_phase <= 19 && m_enemiesSpawned == true)  // Waits for all enemies to die before going to the next phase
			{
				if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null && m_enemy4 == null && m_enemy5 == null && m_enemy6 == null)
				{
					m_phase = 20;
					m_enemiesSpawned = false;
				}
			}
			if (m_phase == 18)  // spawns enemies
			{
				if (m_enemy1 == null && m_enemy2 == null && m_enemy3 == null && m_enemy4 == null && m_enemy5 == null && m_enemy6 == null)
				{
					SpawnEnemies(m_spawnPoint1, m_spawnPoint2, null, null, m_spawnPoint5, m_spawnPoint6);
					m_enemiesSpawned = true;
					NextPhase();
				}
			}
			if (m_phase == 19 || m_phase == 18)  // Check for player to AirIdle and directs them back to phase 15 if they do 
			{
				AirIdleCheck();
			}
			if (m_phase == 20)  //When all enemies are defeated it give the player pradie and then prepares the next phase
			{
				PassPraise();
				DisplayMessage();
				Invoke("NextPhase", 2);
				NextPhase();
			}
			if (m_phase == 22)  //Puts an enemy in the bubble
			{
				SpawnEnemies(null, null, m_spawnPoint3);
				m_enemiesSpawned = true;
				// Re-enables all three barriers, including the ones dropped by earlier parries,
				// before the next bubble sequence.
				Barriersactivated(true);
				PassMessageWithIcon();
				DisplayMessageWithIcon();
				NextPhase();
			}
			if (m_phase == 23)  //checks for the player to parry the enemy
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter)
				{
					m_Barrier3.SetActive(false);
					m_enemiesSpawned = false;
					m_phase = 1003;
				}
			}
			if (m_phase == 1003)  //once the enemy is defeated prepare next battle
			{
				if (m_enemy3 == null)
				{
					m_phase = 24;
				}
				else if (m_enemy3 != null)
				{
					Invoke("HurtEnemy3", 0.4f);
				}
			}
			if (m_phase == 24)  //preps from next phase with delay
			{
				SpawnEnemies(m_spawnPoint1);
				m_enemiesSpawned = true;
				Invoke("NextPhase", 0.4f);
				NextPhase();
			}
			if (m_phase == 26)  //Checks for the player to parry the enemy
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter)
				{
					m_Barrier1.SetActive(false);
					m_enemiesSpawned = false;
					m_phase = 1004;
				}
			}
			if (m_phase == 1004)
			{
				if (m_enemy1 == null)
				{
					m_phase = 27;
				}
				else if (m_enemy1 != null)
				{
					Invoke("HurtEnemy1", 0.3f);
				}
			}
			if (m_phase == 27)
			{
				SpawnEnemies(null, m_spawnPoint2);
				m_enemiesSpawned = true;
				Invoke("NextPhase", 0.4f);
				NextPhase();
			}
			if (m_phase == 29)  //Check for the player to parry the enemy
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter)
				{
					m_Barrier2.SetActive(false);
					m_enemiesSpawned = false;
					m_phase = 1005;
				}
			}
			if (m_phase == 1005)
			{
				if (m_enemy2 == null)
				{
					// This jumps past 30 and 31, going from 1005 to 32.
					m_phase = 32;
				}
				else if (m_enemy2 != null)
				{
					Invoke("HurtEnemy2", 0.3f);
				}

			}
			if (m_phase == 32)  //Generates a the floating detached enemy to spawn
			{
				// Poof effects at 2, 7 and 12 units left of the land piece and 2 below it.
				ParticleManager.SpawnItemPoofParticle(new Vector3(m_landPiece1.transform.position.x - 2, m_landPiece1.transform.position.y - 2, m_landPiece1.transform.position.z));
				ParticleManager.SpawnItemPoofParticle(new Vector3(m_landPiece1.transform.position.x - 7, m_landPiece1.transform.position.y - 2, m_landPiece1.transform.position.z));
				ParticleManager.SpawnItemPoofParticle(new Vector3(m_landPiece1.transform.position.x - 12, m_landPiece1.transform.position.y - 2, m_landPiece1.transform.position.z));
				m_landPiece1.SetActive(true);
				SpawnEnemies(null, null, null, null, null, null, m_spawnPoint7);
				NextPhase();
			}
			if (m_phase == 33)  //Makes the enemy melee attack the player
			{
				// Rooting and zero stagger regen are reapplied every frame while phase 33 lasts.
				if (m_enemy4 != null)
				{
					RootEnemy(m_enemy4, true);
					m_enemy4.m_staggerRegenRate = 0;
				}
				if (m_enemy4 != null)
				{
					// Forces the enemy out of knockback, hit and post-swing states so the next
					// MeleeAttack can start.
					if (m_enemy4.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback || m_enemy4.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit || m_enemy4.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack)
					{
						m_enemy4.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
					}
				}
				if (m_canAttack == false)
				{
					// m_waitTimer counts Update calls, not seconds, so 150 is frame-rate
					// dependent. ResetAttacks restarts the count after each swing.
					m_waitTimer++;
					if (m_waitTimer >= 150)
					{
						m_canAttack = true;
					}
				}
				if (m_canAttack == true && m_enemy4 != null && m_enemy4.StateMachine.IsInCombat == false)
				{
					m_enemy4.MeleeAttack();
					ResetAttacks();
				}
			}
			if (m_phase == 33)  //Checks for the player to parry the enemy and then proceeds to the next task
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter)
				{
					if (m_enemy4 != null)
					{
						// This damage leaves the enemy at exactly 5 health. For example, 80 health
						// takes 75 damage. AdjustHealth is skipped in any frame where the player
						// is in ParryCounter.
						m_enemy4.TakeDamage(this, DamageType.DAMAGE_Phantom, m_enemy4.CurrentHealth - 5, 0, Vector3.left, 0.25f, true, true);
					}
					NextPhase();
				}
				else if (m_enemy4 != null)
				{
					AdjustHealth();
				}
			}
			// This block runs in the same Update right after NextPhase at 33. If m_enemy4 still
			// exists, the phase drops back to 33, so the loop only ends once m_enemy4 is gone.
			if (m_phase == 34)
			{
				if (m_enemy4 == null)
				{
					m_phase = 1006;
					m_canAttack = false;
					m_waitTimer = 0;
				}
				else
				{
					m_phase = 33;
				}
			}
			// 1006 becomes 1007 at once and 1008 after 0.8 s, and 1008 then jumps to 35. This
			// gives a short pause without reusing the odd phases before 35.
			if (m_phase == 1006)
			{
				NextPhase();
				Invoke("NextPhase", 0.8f);
			}
			if (m_phase == 1008)
			{
				m_phase = 35;
			}
			if (m_phase == 35)  //Generates a fallin piece with the second floating detached enemy to spawn
			{
				ParticleManager.SpawnItemPoofParticle(new Vector3(m_landPiece2.transform.position.x - 2, m_landPiece2.transform.position.y - 2, m_landPiece2.transform.position.z));
				ParticleManager.SpawnItemPoofParticle(new Vector3(m_landPiece2.transform.position.x - 7, m_landPiece2.transform.position.y - 2, m_landPiece2.transform.position.z));
				ParticleManager.SpawnItemPoofParticle(new Vector3(m_landPiece2.transform.position.x - 12, m_landPiece2.transform.position.y - 2, m_landPiece2.transform.position.z));
				m_landPiece2.SetActive(true);
				SpawnEnemies(null, null, null, null, null, null, null, m_spawnPoint8);
				NextPhase();
			}
			if (m_phase == 36)
			{
				if (m_enemy5 != null)
				{
					RootEnemy(m_enemy5, true);
					m_enemy5.m_staggerRegenRate = 0;
				}
				if (m_enemy5 != null)
				{
					if (m_enemy5.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback || m_enemy5.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit || m_enemy5.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack)
					{
						m_enemy5.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
					}
				}
				if (m_canAttack == false)
				{
					m_waitTimer++;
					if (m_waitTimer >= 150)
					{
						m_canAttack = true;
					}
				}
				if (m_canAttack == true && m_enemy5 != null && m_enemy5.StateMachine.IsInCombat == false)
				{
					m_enemy5.MeleeAttack();
					ResetAttacks();
				}
			}
			if (m_phase == 36)  //Checks for the player to parry the enemy and then proceeds to the next task
			{
				if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter)
				{
					if (m_enemy5 != null)
					{
						m_enemy5.TakeDamage(this, DamageType.DAMAGE_Phantom, m_enemy5.CurrentHealth - 5, 0, Vector3.right, 0.25f, true, true);
					}
					NextPhase();
				}
				else if (m_enemy5 != null)
				{
					AdjustHealth();
				}
			}
			if (m_phase == 37)
			{
				if (m_enemy5 == null)
				{
					m_phase = 1009;
					m_canAttack = false;
					m_waitTimer = 0;
				}
				else
				{
					m_phase = 36;
				}
			}
			// The same delay pattern as 1006: 1009 becomes 1010, then after 0.8 s 1011, then 38.
			if (m_phase == 1009)
			{
				NextPhase();
				Invoke("NextPhase", 0.8f);
			}
			if (m_phase == 1011)
			{
				m_phase = 38;
			}
			if (m_phase == 38)  //Once the teacher is finished the player is released and can exit the room
			{
				m_module.ForceLock = false;

				// Every player registered in Initialize is unbound before the trigger is disabled.
				for (int i = 0; i < m_playerMovements.Count; ++i)
				{
					m_bindTrigger.BindPlayer(m_playerMovements[i], false);
				}
				m_bindTrigger.transform.gameObject.SetActive(false);

				PassPraise();
				DisplayMessage();
				NextPhase();
			}
			// 39 becomes 40 at once and 41 after 3 s. Phase 41 then calls KillMessage every frame
			// while the phase stays there.
			if (m_phase == 39)  //When the player is finished they are given an arrow to help them find the correct way out of the room
			{
				StartBlinkingArrow();
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				Invoke("NextPhase", 3);
				NextPhase();
			}
			if (m_phase == 41)  //Removes the tutorial message
			{
				KillMessage();
			}
		}
	}
	private void ResetAttacks()
	{
		m_canAttack = false;
		m_waitTimer = 0;
	}
	private void HurtEnemy1()
	{
		if (m_enemy1 != null)
		{
			m_enemy1.TakeDamage(this, DamageType.DAMAGE_Phantom, m_enemy1.CurrentHealth, 0, Vector3.right, 0.25f, true, true);
		}
	}
	private void HurtEnemy2()
	{
		if (m_enemy2 != null)
		{
			m_enemy2.TakeDamage(this, DamageType.DAMAGE_Phantom, m_enemy2.CurrentHealth, 0, Vector3.right, 0.25f, true, true);
		}
	}
	private void HurtEnemy3()
	{
		if (m_enemy3 != null)
		{
			m_enemy3.TakeDamage(this, DamageType.DAMAGE_Phantom, m_enemy3.CurrentHealth, 0, Vector3.right, 0.25f, true, true);
		}
	}
	public void SpawnEnemies(Transform a_spawnPoint1 = null, Transform a_spawnPoint2 = null, Transform a_spawnPoint3 = null, Transform a_spawnPoint4 = null, Transform a_spawnPoint5 = null, Transform a_spawnPoint6 = null, Transform a_spawnPoint7 = null, Transform a_spawnPoint8 = null)
	{  //Event pepares enemies for to be spawned in at some point
		if (m_phase == 0)
		{
			m_enemy1 = SpawnEnemy(a_spawnPoint1, m_enemy1, 0, 99999);
		}
		if (m_phase == 4)
		{
			m_enemy2 = SpawnEnemy(a_spawnPoint2, m_enemy2, 0, 99999);
		}
		if (m_phase == 11)
		{
			m_enemy1 = SpawnEnemy(a_spawnPoint1, m_enemy1, 0, 0);
			m_enemy2 = SpawnEnemy(a_spawnPoint2, m_enemy2, 0, 0);
			m_enemy3 = SpawnEnemy(a_spawnPoint3, m_enemy3, 0, 0);
			m_enemy4 = SpawnEnemy(a_spawnPoint4, m_enemy4, 0, 0);
		}
		if (m_phase == 18)
		{
			m_enemy1 = SpawnEnemy(a_spawnPoint1, m_enemy1, 1, 0);
			m_enemy2 = SpawnEnemy(a_spawnPoint2, m_enemy2, 1, 0);
			m_enemy5 = SpawnEnemy(a_spawnPoint5, m_enemy5, 2, 0);
			m_enemy6 = SpawnEnemy(a_spawnPoint6, m_enemy6, 2, 0);
		}
		if (m_phase == 22)
		{
			m_enemy3 = SpawnEnemy(a_spawnPoint3, m_enemy3, 0, 99999);
		}
		if (m_phase == 24)
		{
			m_enemy1 = SpawnEnemy(a_spawnPoint1, m_enemy1, 3, 1);
		}
		if (m_phase == 27)
		{
			m_enemy2 = SpawnEnemy(a_spawnPoint2, m_enemy2, 3, 1);
		}
		if (m_phase == 32)
		{
			m_enemy4 = SpawnEnemy(a_spawnPoint7, m_enemy4, 4, 99999);
		}
		if (m_phase == 35)
		{
			m_enemy5 = SpawnEnemy(a_spawnPoint8, m_enemy5, 4, 99999);
		}
		// Runs 0.1 s after the spawn, against whatever phase is current then.
		Invoke("AdjustHealth", 0.1f);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
	}
	private Enemy SpawnEnemy(Transform a_spawnPoint, Enemy a_spawnedEnemy, int a_enemyType, int a_difficulityLevel)
	{  //Spawns enemies based on what enemy and what difficulty needs to be spawned in and where it needs to be spawned
		// The incoming a_spawnedEnemy is overwritten, so the old reference is not reused.
		// m_playerMovements[0] requires at least one tagged player with a Movement.
		a_spawnedEnemy = (Instantiate(m_enemies[a_enemyType], a_spawnPoint.transform.position, Quaternion.identity) as GameObject).GetComponent<Enemy>();
		if (a_spawnedEnemy.GetComponent<Enemy>() != null)
		{
			if (a_spawnedEnemy.GetComponent<Movement>() != null)
			{
				if (a_spawnedEnemy.GetComponent<EnemyAI>() != null)
				{
					// This setup runs only when Enemy, Movement and EnemyAI are all present.
					a_spawnedEnemy.GetComponent<Enemy>().DifficultyLevel = a_difficulityLevel;
					a_spawnedEnemy.GetComponent<EnemyAI>().SetAttackTarget(m_playerMovements[0].transform.GetComponent<Character>());
					// Zero move speed keeps spawned enemies in place.
					a_spawnedEnemy.GetComponent<Movement>().m_moveSpeed = 0.0f;
				}
			}
		}
		if (a_spawnedEnemy.GetComponent<AI_GruntMage>())
		{
			a_spawnedEnemy.GetComponent<AI_GruntMage>().DashInChance = 0;
			a_spawnedEnemy.GetComponent<AI_GruntMage>().JumpAttackChance = 0;
			a_spawnedEnemy.GetComponent<AI_GruntMage>().IsEventGruntMage = true;
		}

		// Uses the spawned enemy's collider bounds, so the prefab must have a collider.
		ParticleManager.SpawnEnemyPoofParticle(a_spawnedEnemy.collider.bounds.center);
		m_module.UpdateCurrentEnemyRoomCount(a_spawnedEnemy.gameObject);

		return a_spawnedEnemy;
	}
	private void PassMessageWithIcon()
	{  //Passes a message to be displayed at the correct phase
		if (m_phase == 0)
		{
			// Each message has one '|' per icon sent with it. Phases 10 and 17 have two of each.
			m_tutorialMessage = Localize.String("\"招架攻击！\" " + '|');
			m_icon = InputManager.GetParryIcon(m_bindTrigger.TutorialPlayer.ControllerType);
			m_icon2 = null;
		}
		if (m_phase == 4)
		{
			m_tutorialMessage = Localize.String("\"招架攻击！\" " + '|');
			m_icon = InputManager.GetParryIcon(m_bindTrigger.TutorialPlayer.ControllerType);
			m_icon2 = null;
		}
		if (m_phase == 8 || m_phase == 15)
		{
			m_tutorialMessage = Localize.String("\"施法姿态。\" 按住 " + '|');
			m_icon = InputManager.GetSpellStaneIcon(m_bindTrigger.TutorialPlayer.ControllerType);
			m_icon2 = null;
		}
		if (m_phase == 10 || m_phase == 17)
		{
			m_tutorialMessage = Localize.String("\"施放法术。\" " + '|' + "+" + '|');
			m_icon = InputManager.GetAimIcon(m_bindTrigger.TutorialPlayer.ControllerType);
			m_icon2 = InputManager.GetMeleeIcon(m_bindTrigger.TutorialPlayer.ControllerType);
		}
		if (m_phase == 22)
		{
			m_tutorialMessage = Localize.String("\"招架！\" " + '|');
			m_icon = InputManager.GetParryIcon(m_bindTrigger.TutorialPlayer.ControllerType);
			m_icon2 = null;
		}
	}
	/// <summary>
	/// Only phases 13 and 38 get their own text. Every other caller gets the default line.
	/// </summary>
	private void PassPraise()
	{
		if (m_phase == 13)
		{
			m_tutorialMessage = Localize.String("\"很好。再来…\"");
		}
		else if (m_phase == 38)
		{
			m_tutorialMessage = Localize.String("\"很好。继续。\"");
		}
		else
		{
			m_tutorialMessage = Localize.String("\"Good.\"");
		}
	}
	private void DisplayMessageWithIcon()
	{
		// m_icon2 may be null and is still placed in the list.
		List<Texture2D> icon = new List<Texture2D>() { m_icon, m_icon2 };
		m_gameManager.GUI.SendMessageText(m_tutorialMessage, icon, true);
	}
	private void KillMessage()
	{
		GameManager.GUI.KillMessageText(true);
	}
	private void NextPhase()
	{
		m_phase++;
	}
	private void Barriersactivated(bool a_active)
	{
		m_Barrier1.SetActive(a_active);
		m_Barrier2.SetActive(a_active);
		m_Barrier3.SetActive(a_active);
	}
	private void DisplayMessage()
	{
		m_gameManager.GUI.SendMessageText(m_tutorialMessage, true);
	}
	/// <summary>
	/// m_AirIdleCounter counts frames spent in AirIdle. It resets only on SpellCast, and other
	/// states leave it unchanged. At 5 it sends the phase back to the spell stance prompt, which
	/// shows the message again and resets the counter.
	/// </summary>
	private void AirIdleCheck()
	{  //When the player inputs spell cast after being in spell stance it will be airIdle until attack finishes; directes back to spell stance phases
		if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle)
		{
			m_AirIdleCounter++;
		}
		else if (m_bindTrigger.TutorialPlayer.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_SpellCast)
		{
			m_AirIdleCounter = 0;
		}
		if (m_AirIdleCounter >= 5)
		{
			if (m_phase >= 8 && m_phase <= 12)
			{
				m_phase = 8;
			}
			else if (m_phase >= 15 && m_phase <= 19)
			{
				m_phase = 15;
			}
		}
	}
	/// <summary>
	/// Setting health through "target - CurrentHealth" pins an enemy at the target whatever it had.
	/// For example, 60 health adjusts by -55 to reach 5. Phases 15–19 pin at 100. Phases 33 and 36
	/// add 700000 instead, so a rooted enemy cannot be worn down without a parry.
	/// </summary>
	private void AdjustHealth()
	{  //Doesn't allow enemies in bubbles to be damaged; instead brings enemies back to full health until all enemies inside bubbles are defeated
		if (m_phase >= 0 && m_phase <= 3 || m_phase == 1001)
		{
			m_enemy1.AdjustHealth(5 - m_enemy1.CurrentHealth);
		}
		else if (m_phase >= 4 && m_phase <= 7 || m_phase == 1002)
		{
			m_enemy2.AdjustHealth(5 - m_enemy2.CurrentHealth);
		}
		else if (m_phase >= 8 && m_phase <= 12)
		{
			m_enemy1.AdjustHealth(5 - m_enemy1.CurrentHealth);
			m_enemy2.AdjustHealth(5 - m_enemy2.CurrentHealth);
			m_enemy3.AdjustHealth(5 - m_enemy3.CurrentHealth);
			m_enemy4.AdjustHealth(5 - m_enemy4.CurrentHealth);
		}
		else if (m_phase >= 15 && m_phase <= 19)
		{
			m_enemy1.AdjustHealth(100 - m_enemy1.CurrentHealth);
			m_enemy2.AdjustHealth(100 - m_enemy2.CurrentHealth);
			m_enemy5.AdjustHealth(100 - m_enemy5.CurrentHealth);
			m_enemy6.AdjustHealth(100 - m_enemy6.CurrentHealth);
		}
		else if (m_phase >= 22 && m_phase <= 25 || m_phase == 1003)
		{
			m_enemy3.AdjustHealth(5 - m_enemy3.CurrentHealth);
		}
		else if (m_phase == 33)
		{
			m_enemy4.AdjustHealth(700000);
		}
		else if (m_phase == 36)
		{
			m_enemy5.AdjustHealth(700000);
		}
	}
	public override System.Object UnInitialize()
	{
		m_playerMovements.Clear();
		m_playerMovements = null;

		return base.UnInitialize();
	}
	/// <summary>
	/// The arrow is off 0.5 s, then on 1 s, repeating. Nothing in this class stops the cycle.
	/// </summary>
	private void StartBlinkingArrow()
	{
		Invoke("TurnArrowOn", 0.5f);
	}
	private void TurnArrowOn()
	{
		m_arrow.SetActive(true);
		Invoke("TurnArrowOff", 1);
	}
	private void TurnArrowOff()
	{
		m_arrow.SetActive(false);
		Invoke("TurnArrowOn", 0.5f);
	}
	private void RootEnemy(Enemy a_enemyToRoot, bool a_root)
	{
		if (a_root == true)
		{
			a_enemyToRoot.GetComponent<Movement>().Rooted = true;
		}
		else if (a_root == false)
		{
			a_enemyToRoot.GetComponent<Movement>().Rooted = false;
		}
	}
}
