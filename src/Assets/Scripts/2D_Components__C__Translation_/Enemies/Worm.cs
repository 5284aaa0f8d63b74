/*
 * Worm enemy behaviour. Start copies the inspector stats into the base character fields and moves
 * the territory object to the world root. MeleeAttack enters a pre-swing state and starts
 * SwingMelee, which waits for that state to end and then sweeps a fan of raycasts over time.
 * SetHidden switches the worm's controller, renderer and colliders for burrowing. Ragdoll sets
 * m_isDying, which makes TakeDamage ignore later hits, and then runs DeathAnim or WaitForDeath;
 * both end by destroying the whole game object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Worm : Enemy 
{
	/// <summary>
    /// Const Stats
    /// </summary>
	public int m_eMaxHealth;
	public int m_eMaxEnergy;
	public int m_eMeleePower;
	public int m_eRangedPower;
	public int m_eMeleeSpeed;
	public int m_eRangedSpeed;
	public float m_eKnockbackTime;
	
    /// <summary>
    /// Info
    /// </summary>
	public GameObject m_hardPoisonSpawn;
	public Transform m_rayEndPoint;
	
	private SkinnedMeshRenderer m_renderer;
	private CharacterController m_controller;
	
    private float m_emergeParticleOffset;
    /// <summary>
    /// Height above the worm's position at which the burrow particle spawns.
    /// </summary>
    private float m_burrowParticleOffset = 9.0f;
    
	private EnemyHead m_headBox;
	private EnemyLaunchCollider m_ChildCollider;
	private WormTerritory m_territory;
	
	private bool m_isDying;
	private bool m_dead;

	/// <summary>
	/// Set by effect-type damage and cleared by WaitForSFX one second later, so such damage plays
	/// its sounds at most once per second.
	/// </summary>
	private bool m_damagedByEffect;
	
	/// <summary>
	/// Counts every SetHidden call, whether hiding or showing. SetHidden reads it to skip the
	/// poison cloud on the first call.
	/// </summary>
	private int m_hideCount;
	
	private AI_Worm m_ai;
	
#region Initialization
	protected override void Start () 
	{
		base.Start();
		
		m_characterArchetype = CharacterArchetype.TYPE_Worm;
		
		// At difficulty 7 and above, ScaleHealth is applied a second time to its own result; below
		// that, it is applied once.
		if (m_difficultyLevel >= 7)
		{
			m_maxHealth = ScaleHealth(m_eMaxHealth);
			m_currentHealth = m_maxHealth;
			
			m_maxHealth = ScaleHealth(m_maxHealth);
				m_currentHealth = m_maxHealth;
		}
		else
		{
			m_maxHealth = ScaleHealth(m_eMaxHealth);
			m_currentHealth = m_maxHealth;
		}
		
		m_maxMana = m_eMaxEnergy;
		m_currentMana = m_maxMana;
		
		m_meleePower = m_eMeleePower;
		m_rangedPower = m_eRangedPower;
	
		m_meleeSpeed = m_eMeleeSpeed;
		m_rangedSpeed = m_eRangedSpeed;
		
		m_knockbackTime = m_eKnockbackTime;
		m_resistsExternalMovementForces = true;
 		
		// These are the clip lengths at default speed. SetHideSpeed replaces m_hideLength with a
		// speed-adjusted value.
		m_hideLength = animation["hide"].length;
		m_unhideLength = animation["unhide"].length;
		
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		m_resistsFlinching = true;
		
		m_renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		m_controller = GetComponent<CharacterController>();
		m_headBox = GetComponentInChildren<EnemyHead>();
		m_territory = GetComponentInChildren<WormTerritory>();
		m_ChildCollider = GetComponentInChildren<EnemyLaunchCollider>();
		
		// The territory is taken off the worm so it no longer follows the worm's transform.
		// Because it is no longer a child, Killed has to destroy it separately.
		m_territory.transform.parent = null;
		m_territory.transform.position = Vector3.zero;
		m_territory.transform.localScale = Vector3.one;
		m_territory.Worm = this;
		
		// m_ai can stay null, so later code null-checks it before use.
		if (transform.GetComponent<AI_Worm>() != null)
			m_ai = transform.GetComponent<AI_Worm>();
	}
#endregion

#region Combat
	/// <summary>
	/// Melee Attack In a Spherical Cone
	/// </summary>
	public override void MeleeAttack()
	{
		base.MeleeAttack();
		if (m_equippedMelee == null)
			return;
		
		// SwingMelee spins without casting while this state is current. The sweep only begins once
		// something moves the state machine on.
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormAttack);
		
		// Stops any running swing so only one sweep runs at a time. The string form of
		// StartCoroutine is needed for StopCoroutine by name to reach it.
		StopAttacks();
		StartCoroutine("SwingMelee");
		
		return;
	}
	
	public override void StopAttacks()
	{
		StopCoroutine("SwingMelee");
	}
#endregion
	
#region Takedown and Death
	public override bool Killed(Vector3 a_momentum)
	{
		// The territory is destroyed whether or not base.Killed reports a kill.
		if (m_territory != null)
			Destroy(m_territory.gameObject);

		if (base.Killed(a_momentum))
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormDeath);
			return true;
		}
		return false;
	}
	
	IEnumerator SwingMelee()
	{
		// Records objects already struck, so each target is damaged at most once per swing even
		// when several rays hit it.
		List<GameObject> _totalHitList = new List<GameObject>();
		
		Vector3 _startDirection = new Vector3(-0.4f, 0.6f, 0.0f);
		Vector3 _endDirection = new Vector3(1.0f, 0.0f, 0.0f);
		
		// One ray per 4 degrees of arc. Multiplying x by the facing value does not change the
		// angle when it only flips the sign. Example: (-0.4,0.6) against (1,0) is about 123.7
		// degrees, and 123.7 / 4 floors to 30 rays.
		int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(_startDirection.x * (int)m_forwardDirection, _startDirection.y, 0.0f), new Vector3(_endDirection.x * (int)m_forwardDirection, _endDirection.y, 0.0f)) / 4.0f);
		Vector3[] _vectors = DravalixMath.GetConeVectors(_endDirection, _startDirection, _totalRays);
		System.Array.Reverse(_vectors);
		
		// The whole fan is spread over 0.6 × GetTotalSwingSpeed() seconds. Example: 30 rays with a
		// swing speed of 1 gives 50 rays per second.
		float _totalRaysPerSecond = _totalRays / (GetTotalSwingSpeed() * 0.6f);
		float _currentRayCount = 0;
		int _raysUsedSoFar = 0;
		
		while(_raysUsedSoFar < _totalRays)
		{
			if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
			{
				yield return null;
				continue;
			}
			
			// Ray reach is the distance to m_rayEndPoint with z zeroed. It is recomputed each
			// frame so it follows the animated end point.
			float _length = Mathf.Abs(Vector3.Distance(DravalixMath.ZeroZ(m_rayEndPoint.position), transform.position));
			_currentRayCount += _totalRaysPerSecond * Time.deltaTime;
			// The fractional count builds up across frames, and rounding decides how many new rays
			// fire. Example at 50 rays per second with 0.016s frames: the totals 0.8, 1.6, 2.4 and
			// 3.2 round to 1, 2, 2 and 3, so the frames fire 1, 1, 0 and 1 rays.
			int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;
			
			for (int i = 0; i < _raysThisFrame; ++i)
			{
				// Rounding can ask for more rays than remain, so this stops at the end of the
				// array.
				if (_raysUsedSoFar >= _totalRays)
					break;
				
				// Mirrors the stored direction's x by the facing value, so the sweep follows the
				// way the worm faces.
				Vector3 _direction = Vector3.Scale(_vectors[_raysUsedSoFar], new Vector3((int)m_forwardDirection, 1.0f, 1.0f));
				
				// RaycastAll lets one ray strike every collider along its length, not just the
				// first.
				RaycastHit[] _hits = Physics.RaycastAll(transform.position, _direction, _length);
				
				for (int h = 0; h < _hits.Length; ++h)
				{
					Character _character = _hits[h].transform.GetComponent<Character>();
					if (_character != null && FactionManager.IsEnemy(this, _character) &&
						!_totalHitList.Contains(_hits[h].transform.gameObject))
					{
						_totalHitList.Add(_hits[h].transform.gameObject);
						
						// The knockback points from the worm to the target and is scaled by the
						// weapon's LaunchFactor.
						Vector3 _momentum = (_hits[h].transform.position - transform.position).normalized * (float)m_equippedMelee.LaunchFactor;
						
						DealMeleeDamage(_character, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, _momentum, GetTotalMeleeSpeed(), true, true);
					}
				}
				++_raysUsedSoFar;
			}
			
			yield return null;
		}
		
		yield break;
	}
#endregion
	
	public override void EnterModule (Module a_Module)
    {
        base.EnterModule(a_Module);
		GameObject[] _enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(int i = _enemies.Length - 1; i >= 0; --i)
		{
			// Collision is ignored only when both colliders exist and are enabled, so the worm
			// passes through other objects tagged Enemy.
			if(_enemies[i] != gameObject &&
                _enemies[i].collider != null &&
				collider.enabled && _enemies[i].collider.enabled)
				Physics.IgnoreCollision(collider, _enemies[i].collider, true);
		}
    }
	
	protected override void Ragdoll(Vector3 a_momentum)
	{
		// Setting this first makes TakeDamage ignore further hits and stops SetHidden from
		// spawning poison during death.
		m_isDying = true;
		StopAttacks();
		// A worm that is already hiding skips the hide animation and the collider shutdown. It
		// only waits out m_hideLength before exploding.
		if (m_ai != null && m_ai.AIState == AI_Worm.WormAIState.AI_Hiding)
		{
			StartCoroutine("WaitForDeath", Vector3.zero);
			return;
		}
		StartCoroutine("DeathAnim", Vector3.zero);
	}
	
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		if (!m_isDying && !m_dead)
		{
			// Passes zero momentum and no flinch, so damage never moves or staggers the worm.
			base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, Vector3.zero, a_hitTime, false, false);
			
			if (m_currentHealth > 0)
			{
				if (!m_damagedByEffect &&
					(a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
				{
					m_damagedByEffect = true;
					Invoke("WaitForSFX", 1.0f);
					
					PlayHurtSFX();
					SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
				}
				else if((a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch ||
						 a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave))
					PlayHurtSFX();
				else if(a_type == DamageType.DAMAGE_Spell)
				{
					// A spell hit plays the hurt sound about 30% of the time.
					if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.7)
						PlayHurtSFX();
				}
				else if (a_type == DamageType.DAMAGE_JumpPad)
				{}//no Sound
			}
			else if (m_currentHealth <= 0)
			{
				// A killing blow from effect-type damage still plays the smack sound, even though
				// the hurt sound is skipped.
				if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
					SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
		}
	}

public override void MoveToOptimalPosition(Vector3 a_position, Direction a_oldDirection = Direction.DIRECTION_None)
	{	
		base.MoveToOptimalPosition(a_position, a_oldDirection);
		
		// After the base placement, the worm is set one unit lower.
		transform.position = transform.position + new Vector3(0, -1.0f, 0.0f);
	}
	
	void WaitForSFX()
	{
		m_damagedByEffect = false;
	}
	
	private void PlayHurtSFX()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormHit);
	}
	
	IEnumerator DeathAnim(Vector3 a_momentum)
	{
		// CanSpawnPoison is read before the AI component is destroyed, because it is no longer
		// available after the wait.
		bool _canSpawnPoison = m_ai != null && m_ai.CanSpawnPoison;
		Destroy(m_ai);
		
		m_controller.enabled = false;
		if (m_headBox != null)
			m_headBox.collider.enabled = false;

		if (m_ChildCollider != null)
		{
			m_ChildCollider.collider.enabled = false;
			m_ChildCollider.enabled = false;
		}
		
		// The hide animation plays for m_hideLength before the renderer is switched off and the
		// death effects fire.
		StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hide);
		yield return new WaitForSeconds(m_hideLength);
		
		m_renderer.enabled = false;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormDeathSpray);
		
		ParticleManager.SpawnWormDeathParticle(transform.position);
		
		if (_canSpawnPoison)
		{
			PoisonCloud _poisonCloud = ((GameObject)Instantiate(m_hardPoisonSpawn, transform.position, Quaternion.identity)).GetComponent<PoisonCloud>();
			_poisonCloud.PoisonFaction = Faction;
			_poisonCloud.m_damage = 50;
			_poisonCloud.m_lifetime = 4.0f;
		}
		
		Destroy(transform.gameObject);
	}
	
	IEnumerator WaitForDeath(Vector3 a_momentum)
	{
		yield return new WaitForSeconds(m_hideLength);

		m_renderer.enabled = false;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormDeathSpray);
		
		ParticleManager.SpawnWormDeathParticle(transform.position);

		if (m_ai != null && m_ai.CanSpawnPoison)
		{
			PoisonCloud _poisonCloud = ((GameObject)Instantiate(m_hardPoisonSpawn, transform.position, Quaternion.identity)).GetComponent<PoisonCloud>();
			_poisonCloud.PoisonFaction = Faction;
			_poisonCloud.m_damage = 50;
			_poisonCloud.m_lifetime = 4.0f;
              _poisonCloud.IsPoisonFromWorm = true;
		}
		
		Destroy(transform.gameObject);
	}
	
	public void SetHidden(bool a_isHidden)
	{
		m_controller.enabled = !a_isHidden;
		m_renderer.enabled = !a_isHidden;
		if (m_headBox != null)
			m_headBox.collider.enabled = !a_isHidden;
		
		if (m_ChildCollider != null)
		{
			m_ChildCollider.collider.enabled = !a_isHidden;
			m_ChildCollider.enabled = !a_isHidden;
		}
		
		// No cloud on the first SetHidden call (m_hideCount of 0) or while dying. After that,
		// every hide spawns a 50-damage cloud that lasts 4 seconds.
		if (a_isHidden && m_ai != null && m_ai.CanSpawnPoison && m_hideCount > 0 && !m_isDying)
		{
			PoisonCloud _poisonCloud = ((GameObject)Instantiate(m_hardPoisonSpawn, transform.position, Quaternion.identity)).GetComponent<PoisonCloud>();
			_poisonCloud.PoisonFaction = Faction;
			_poisonCloud.m_damage = 50;
			_poisonCloud.m_lifetime = 4.0f;
              _poisonCloud.IsPoisonFromWorm = true;
		}

		
		// m_emergeParticleOffset is never assigned in this class, so the emerge particle spawns at
		// the worm's own height.
		if(a_isHidden)
			ParticleManager.SpawnWormBurrowParticle(transform.position + new Vector3(0.0f, m_burrowParticleOffset, 0.0f));
		else
		{
			ParticleManager.SpawnWormEmergeParticle(transform.position + new Vector3(0.0f, m_emergeParticleOffset, 0.0f));
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormEmerge);
		}

		m_hideCount++;
	}
	
	public void SetHideSpeed(float a_speed)
	{
		animation["hide"].speed = a_speed;
		// The hide duration is clip length divided by playback speed. Example: a 2-second clip at
		// speed 2 gives 1 second, which the death coroutines then wait for.
		m_hideLength = animation["hide"].length / animation["hide"].speed;
	}
	
	public void SetUnhideSpeed(float a_speed)
	{
		animation["unhide"].speed = a_speed;
		m_hideLength = animation["unhide"].length / animation["unhide"].speed;
	}
	
#region Accessors
	public WormTerritory Territory
	{
		get { return m_territory; }
	}
	
	/// <summary>
	/// Gets whether we're dying
	/// </summary>
	public bool IsDying
	{
	    get { return m_isDying; }
	}
#endregion
}
