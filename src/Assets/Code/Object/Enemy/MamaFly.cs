/*
 * Implements a flying enemy that lays eggs instead of moving. Start copies the inspector stats
 * into the Character fields and finds two spine bones. CastSpell puts the state machine into melee
 * pre-swing and starts Birth, which waits until that state ends and any stun clears, then spawns
 * the eggs spread out with sideways impulses. TakeDamage never flinches; it picks a hurt sound by
 * damage type and throttles effect-damage sounds through m_damagedByEffect, which WaitForSFX
 * clears one second later.
 */
using UnityEngine;
using System.Collections;

public class MamaFly : Enemy
{
	/// <summary>
	/// Inspector values that Start copies into the inherited stats; health is passed through
	/// ScaleHealth first.
	/// </summary>
	public int m_eMaxHealth;
	public int m_eMaxEnergy;
	public int m_eMeleePower;
	public int m_eRangedPower;
	public int m_eMeleeSpeed;
	public int m_eRangedSpeed;
	public float m_eKnockbackTime;
	public GameObject m_babyEnemy;
	public GameObject m_egg;
	public GameObject m_birthPoint;
	/// <summary>
	/// Eggs laid per Birth; SisterFly raises it in hard mode.
	/// </summary>
	public int m_projectileAmount = 1;
	private bool m_damagedByEffect;
	private Transform m_spine1;
	private Transform m_spine2;
	/// <summary>
	/// Normalized XY vector from spine1 to spine2; it reads bones found in Start, so it throws if
	/// used before Start or if either bone path is missing.
	/// </summary>
	public Vector3 LookDirection
	{
		get
		{
			return new Vector3(m_spine2.position.x - m_spine1.position.x, m_spine2.position.y - m_spine1.position.y, 0).normalized;
		}
	}

	protected override void Start()
	{
		base.Start();
		m_characterArchetype = CharacterArchetype.TYPE_Fly;
		m_maxHealth = ScaleHealth(m_eMaxHealth);
		m_currentHealth = m_maxHealth;
		m_maxMana = m_eMaxEnergy;
		m_currentMana = m_maxMana;
		m_meleePower = m_eMeleePower;
		m_rangedPower = m_eRangedPower;
		m_meleeSpeed = m_eMeleeSpeed;
		m_rangedSpeed = m_eRangedSpeed;
		m_knockbackTime = m_eKnockbackTime;

		m_resistsFlinching = true;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback = true;

		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		m_spine1 = transform.Find("joints/Hips/spine1");
		m_spine2 = transform.Find("joints/Hips/spine1/spine2");
	}
	
	public override void CastSpell(Vector3 a_direction)
	{
		base.CastSpell(a_direction);
		
		// Without an equipped melee weapon no egg is laid; Start equips a generic one.
		if(m_equippedMelee == null)
		{
			return;
		}
		
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
		// Started by name so that StopAttacks can stop it with StopCoroutine(string), which only
		// affects coroutines started by name.
		StartCoroutine("Birth");
	}
	
	public override void StopAttacks()
	{
		StopCoroutine("Birth");
	}
	
	private IEnumerator Birth()
	{
		while(m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack || m_stateMachine.IsStunned)
		{
			yield return null;
		}
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyBirth);

		float angle = 0;
		// Centres the spread through integer division: 3 eggs start at -15 and get x impulses -15,
		// 0, 15; 2 eggs get -15, 0; 1 egg gets 0.
		if(m_projectileAmount > 1)
		{
			angle = -15f * (m_projectileAmount/2);
		}

		for(int i = 0; i < m_projectileAmount; ++i)
		{
			GameObject egg = Instantiate(m_egg, m_birthPoint.transform.position, Quaternion.identity) as GameObject;
			// Only the x component is set, so the spread is horizontal impulse strength, not a
			// rotation.
			egg.transform.rigidbody.AddForce(new Vector3(angle, 0.0f, 0.0f), ForceMode.Impulse);;
			angle += 15;
		}
		ParticleManager.SpawnSpitHitParticle(m_birthPoint.transform.position);
	}
	
	public override void EnterModule(Module a_Module)
	{
		GameObject[] oneWays = GameObject.FindGameObjectsWithTag("OneWay");
		foreach (GameObject g in oneWays)
		{
			// Ignores collisions with every one-way platform found at module entry.
			Physics.IgnoreCollision(collider, g.collider);
		}
		base.EnterModule(a_Module);
	}
	
	protected override void Ragdoll(Vector3 a_momentum)
	{
		base.Ragdoll(a_momentum);
		// Removes the AI so it no longer drives the body once ragdolled.
		Destroy(GetComponent<AI_MamaFly>());
	}

	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		// Always passes false for both flinch flags, whatever the caller requested.
		base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, false, false);

		if(m_currentHealth > 0)
		{
			// The first aspect, breath or persistent hit plays the hurt and smack sounds, then
			// blocks this branch for one second; later hits of those types in that window fall
			// through to the checks below.
			if(m_damagedByEffect == false && ((a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())))
			{
				m_damagedByEffect = true;
				Invoke("WaitForSFX", 1.0f);
				PlayHurtSFX();
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
			// Melee Hit - play hurt sound now
			else if( a_type == DamageType.DAMAGE_Melee )
			{
				PlayHurtSFX();
			}
			// Enemy Launch naturally just hurts
			else if( a_type == DamageType.DAMAGE_GenericLaunch ||
				a_type == DamageType.DAMAGE_FrozenLaunch )
			{
				PlayHurtSFX();
			}
			// Thrown Stuff naturally just hurts
			else if( a_type == DamageType.DAMAGE_Pot ||
				a_type == DamageType.DAMAGE_BalorShockwave )
			{
				PlayHurtSFX();
			}
			// Spells only hurt sometimes
			else if( a_type == DamageType.DAMAGE_Spell )
			{
				// Plays the hurt sound only for rolls above 0.7, about 30% of spell hits.
				if(UnityEngine.Random.Range(0.0f, 1.0f) > 0.7)
				{
					PlayHurtSFX();
				}
			}
			// Gravity hits don't play sounds
			else if( a_type == DamageType.DAMAGE_JumpPad )
			{
				
			}
		}
		else if(m_currentHealth <= 0)
		{
			if(a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
			{
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
			
			if(a_type == DamageType.DAMAGE_Egg)
			{
				// Unlocks the achievement only when the killing blow was egg damage.
				Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_KILL_MAMA_FLY_WITH_EGG );
			}
		}
	}
	
	private void WaitForSFX()
	{
		m_damagedByEffect = false;
	}

	private void PlayHurtSFX()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyHurt); 
	}

	public override bool Killed(Vector3 a_momentum)
	{
		// The death sound plays only when the base class reports the kill.
		if(base.Killed(a_momentum))
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyDeath); 
			return true;
		}
		
		return false;
	}

	public override void MoveToOptimalPosition(Vector3 a_position, Direction a_oldDirection = Direction.DIRECTION_None)
	{
	}
}
