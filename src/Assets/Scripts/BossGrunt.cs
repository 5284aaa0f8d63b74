/*
 * Boss variant of the grunt that stays invulnerable with both colliders off while its AI drives it
 * through coroutines: a taunt, minion waves and a thrown spell, each ending by invoking the
 * caller's callback. The taunt waits until a cinematic has handed over its callback through
 * CinematicDoneMessage. Wave size and enemy type come from the hut's difficulty plus the level
 * number, and spawned minions are tracked so MinionsDead can report an empty field. Hits while
 * invulnerable are dropped, except Loki breath, which is forwarded to the hut. SetRegular later
 * turns it into a normal, vulnerable grunt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BossGrunt : Grunt 
{
	public GameObject m_crown;
	public Transform m_castPoint;
	
	private Vector3[] m_spawnPoints;
	private List<Enemy> m_minions;
	private BossGruntHutCollider m_hut;
	/// <summary>
	/// Set in Start and cleared only by SetRegular; TakeDamage checks it.
	/// </summary>
	private bool m_invulnerable;
	/// <summary>
	/// Enabled from level 2 on; it also decides which boss variant is recorded as defeated.
	/// </summary>
	public bool m_throwShit;
	
	private Collider m_childCollider;
	
	/// <summary>
	/// Filled by CinematicDoneMessage; DoTaunt polls it each frame.
	/// </summary>
	private Action m_cinematicCallback;
	
	protected override void Awake()
	{
		base.Awake();
		m_minions = new List<Enemy>();
		m_hut = transform.FindChild("ShittyTower").GetComponent<BossGruntHutCollider>();
	}
	
	protected override void Start()
	{
		base.Start();
		
		m_resistsFlinching = true;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback = true;
		m_isBoss = true;
		m_magnetic = false;
		
		m_invulnerable = true;
		
		GameObject startingSpell = GameObject.Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject;
		EquipSpell(startingSpell, true);
		
		// IN STABLE LEVEL 2 GRUNTY THROWS SHIT NOW.
		if(m_gameManager.LevelNum > 1)
		{
			// From level 2 the AI may throw, and the cast point's first child is shown.
			m_throwShit = true;
			if(m_castPoint.GetChild(0) != null)
			{
				m_castPoint.GetChild(0).gameObject.SetActive(true);
			}
		}
		
		m_movement.CanRotateFreely = true;
		// Both colliders stay off until SetRegular turns them on.
		collider.enabled = false;
		
		m_childCollider = transform.FindChild("ChildCollider").GetComponent<Collider>();
		m_childCollider.enabled = false;
	}
	
	public void Taunt(Action a_callbackFunction)
	{
		StartCoroutine("DoTaunt", a_callbackFunction);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTaunt, 2f);
		
	}
	
	public void SpawnWave(Action a_callbackFunction)
	{
		StartCoroutine("DoSpawnWave", a_callbackFunction);
	}
	
	public void ThrowShit(Action a_callbackFunction)
	{
		StartCoroutine("DoThrowShit", a_callbackFunction);
	}
	
	public override void CastSpell(Vector3 a_direction)
	{
		if(m_equippedSpell != null)
		{
			// z is flattened to 0 so the projectile stays on the gameplay plane.
			GameObject castedSpell = Instantiate(m_equippedSpell.Projectile, new Vector3(m_castPoint.position.x, m_castPoint.position.y, 0f), Quaternion.identity * m_equippedSpell.Projectile.transform.rotation) as GameObject;
			castedSpell.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, a_direction, m_equippedSpell.Projectile);
		}
		else
		{
			print("该死的，未装备");
		}
	}
	
	private IEnumerator DoThrowShit(Action a_callbackFunction)
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntAttack);
		
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
		// Waits until mid-swing, stretched by the move speed modifier: a wind-up of 0.4 and a
		// swing of 0.4 give 0.6 s at modifier 1 and 1.2 s at modifier 0.5.
		yield return new WaitForSeconds((m_equippedMelee.WindUpTime + m_equippedMelee.SwingTime / 2f) / m_movement.MoveSpeedModifier);
		
		CastSpell(Vector3.down);
		// Holds the dance until the state machine is back to idle.
		while(StateMachine.IsIdle == false)
		{
			yield return null;
		}
		PlayCustomAnimation("dance", float.PositiveInfinity);
		yield return null;
		if(a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}
	
	private IEnumerator DoTaunt(Action a_callbackFunction)
	{
		// Taunt animations.
		animation["startFlourish"].speed = 0.7f;
		animation.Play("startFlourish");
		animation.PlayQueued("dance");
		
		yield return new WaitForSeconds(0.5f);
		// Polls each frame; if no cinematic ever reports done, the AI callback never runs and no
		// waves start.
		while(m_cinematicCallback == null)
		{
			yield return null;
		}
		
		m_cinematicCallback();
		
		yield return null;
		
		if(a_callbackFunction != null)
		{
			a_callbackFunction();
		}
	}
	
	private IEnumerator DoSpawnWave(Action a_callbackFunction)
	{
		if(animation.IsPlaying("startFlourish") == false)
		{
			animation.CrossFade("flourish");
		}
		animation.PlayQueued("dance");
		
		//Spawn some wacky enemies.
		int rand = UnityEngine.Random.Range(0, 8) + GetDifficulty();
		if(m_gameManager.LevelNum > 1)
		{
			// On level 2 this adds 6, so difficulty 3 gives 9 to 16: Grunts or Grunt mages.
			rand += (4 + m_gameManager.LevelNum); //Don't want the dude just throwing Grunts at us once round 2
		}
		EnemyType spawnType = EnemyType.ENEMY_Invalid;
		
		switch(rand)
		{
			case 0: //fallthrough!
			case 1: //fallthrough!
			case 2: //fallthrough!
			case 3: //fallthrough!
			case 4: //fallthrough!
			case 5: //fallthrough!
			case 6: //fallthrough!
			case 7: //fallthrough!
			case 8:	//fallthrough!
			case 9: //fallthrough!
			case 10: //fallthrough!
			case 11: //fallthrough!
			case 12: //fallthrough!
			case 13:
				spawnType = EnemyType.ENEMY_Grunt;
				break;
			case 14: //fallthrough!
			case 15: //fallthrough!
			case 16: //fallthrough!
			case 17:
				spawnType = EnemyType.ENEMY_GruntMage;
				break;
			case 18: //fallthrough!
			case 19:
				spawnType = EnemyType.ENEMY_ShieldGrunt;
				break;
			default:
				spawnType = EnemyType.ENEMY_ShieldGruntMage;
				break;
		}
		
		if(spawnType != 0)
		{
			// Difficulty 7 or more fills spawn points 3 down to 0, four minions; otherwise points
			// 1 and 0, two minions. GruntSpawnPoints must hold enough entries before a wave.
			int lastSpawnPoint = GetDifficulty() >= 7 ? 3 : 1;
			
			for(int i = lastSpawnPoint ; i >= 0 ; i--) {
				GameObject _enemy = Instantiate(Resources.Load(spawnType.ResourcePath()),
				                                m_spawnPoints[i],
				                                Quaternion.identity) as GameObject;
				// Minion difficulty is capped at 6 whatever the hut reports.
				_enemy.GetComponent<Enemy>().DifficultyLevel = Mathf.Min(GetDifficulty(), 6);
				_enemy.GetComponent<Enemy>().m_maxStagger = 50;
				_enemy.GetComponent<Enemy>().m_staggerRegenRate = 1.0f;
				_enemy.GetComponent<Character>().MoveToOptimalPosition(m_spawnPoints[i], Direction.DIRECTION_None);
				m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_enemy);

				ParticleManager.SpawnEnemyPoofParticle(_enemy.collider.bounds.center);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPoofIn);
				// Minions are added before the coroutine's first yield, so MinionsDead reads false
				// as soon as SpawnWave returns.
				m_minions.Add(_enemy.GetComponent<Enemy>());
			}
		}
		
		yield return null;
		
		if(a_callbackFunction != null)
		{
			a_callbackFunction();
		}
		
	}
	
	/// <summary>
	/// Falls back to 1 when no hut child was found.
	/// </summary>
	private int GetDifficulty() {
		if(m_hut != null) {
			return m_hut.GetDifficulty();
		}
		return 1;
	}
	
	/// <summary>
	/// Swaps the boss AI for a regular grunt AI and stops all running boss coroutines. It then
	/// enables both colliders, drops the resistances and invulnerability, restores gravity and
	/// moves the renderer to the enemy layer. Every tagged player that has a Character is passed to
	/// SetAttackTarget.
	/// </summary>
	public void SetRegular()
	{
		Destroy(gameObject.GetComponent<AI_BossGrunt>());
		AI_Grunt grunty = gameObject.AddComponent<AI_Grunt>();
		StopAllCoroutines();
		collider.enabled = true;
		m_childCollider.enabled = true;
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
		m_resistsFlinching = false;
		m_resistsExternalMovementForces = false;
		m_resistsComboKnockback = false;
		m_magnetic = true;
		m_invulnerable = false;
		m_movement.m_gravity = 130;
		m_movement.CanRotateFreely = false;
		transform.FindChild("Renderer").gameObject.layer = Layer.Enemies;

		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

		for(int i = 0; i < players.Length; ++i)
		{
			Character player = players[i].GetComponent<Character>();
			if(player != null)
			{
				grunty.SetAttackTarget(player);
			}
		}
	}
	
	public override void GiveSlowEffect(float a_speedModifier, float a_modifierTime, bool a_useSlowParticle = true, bool a_playDelayedSFX = false)
	{
		// Tests the inherited m_isInvulnerable flag, not this class's m_invulnerable.
		if(!m_isInvulnerable)
		{
			base.GiveSlowEffect(a_speedModifier, a_modifierTime, a_useSlowParticle, a_playDelayedSFX);
		}
	}

	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		if(!m_invulnerable)
		{
			base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
		}
		else if(a_type == DamageType.DAMAGE_LokiBreath && m_hut != null)
		{
			m_hut.StruckByLokiBreath();
		}
	}
	
	public override void CinematicDoneMessage(Action a_callbackFunction)
	{
		base.CinematicDoneMessage(a_callbackFunction);
		// Stored after the base call so DoTaunt can resume.
		m_cinematicCallback = a_callbackFunction;
	}
	
	public override bool Killed(Vector3 a_momentum)
	{
		if(base.Killed(a_momentum) == true)
		{
			// The crown becomes clean-up debris pinned to the z = 0 plane.
			m_crown.gameObject.layer = Layer.Corpse;
			m_crown.tag = "CleanUp";
			m_crown.transform.position = DravalixMath.ZeroZ(m_crown.transform.position);
			m_crown.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			
			// m_throwShit marks the level 2 or later fight, which is recorded as the alternate
			// boss.
			if(m_throwShit == true)
			{
				PersistentManager.SetBossDefeated(BossType.BOSS_GruntyAlt);
			}
			else
			{
				PersistentManager.SetBossDefeated(BossType.BOSS_Grunty);
			}
			
			UnlockManager.UnlockSpirit(UnlockType.UNLOCK_Grunty);
			UnlockManager.UnlockWeapon(UnlockType.UNLOCK_TheTwig);
			return true;
		}
		return false;
	}
	
	public Vector3[] GruntSpawnPoints
	{
		get
		{
			return m_spawnPoints;
		}
		set
		{
			m_spawnPoints = value;
		}
	}
	
	public bool MinionsDead
	{
		get
		{
			// Destroyed Unity objects compare equal to null, so the list is scanned for any
			// survivor and cleared once none remain.
			if(m_minions.Count == 0)
			{
				return true;
			}
			else
			{
				for(int i = m_minions.Count - 1 ; i >= 0 ; i--)
				{
					if(m_minions[i] != null)
					{
						return false;
					}
				}
				m_minions.Clear();
			}
			return true;
		}
	}
}
