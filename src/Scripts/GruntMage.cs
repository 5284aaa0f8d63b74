/*
 * Runs a grunt enemy with a staff that copies inspector m_e values into its stats and equips a
 * staff and a spell. Both attacks put the state machine into the pre-swing state and start a
 * coroutine by name, so StopAttacks can cancel either by the same name. The spell coroutine waits
 * until halfway through the melee swing and then fires from the staff tip. The melee coroutine
 * sweeps rays across an arc over time and hits each enemy once. Damage sounds depend on damage
 * type, and death detaches the head pot as a loose object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GruntMage : Enemy 
{
	public float							m_eDashTime;
	public int								m_eMaxHealth;
	public int								m_eMaxEnergy;
	public int								m_eMeleePower;
	public int								m_eRangedPower;
	public int								m_eMeleeSpeed;
	public int								m_eRangedSpeed;
	public float							m_eKnockbackTime;
	/// <summary>
	/// CastSpell uses only x and y of this point and sets z to 0.
	/// </summary>
	public Transform						m_castPoint; //end of staff
	
	/// <summary>
	/// Limits the effect-damage smack to once per second, as WaitForSFX clears it.
	/// </summary>
	private bool m_damagedByEffect = false;
	
	protected override void Start() 
	{		
		// Base setup runs first, so the stats below override it.
		base.Start();
		
		//grunt archetype
		m_characterArchetype = Character.CharacterArchetype.TYPE_Grunt;
		
		//setup grunt values
		m_maxHealth = ScaleHealth(m_eMaxHealth);
		// Only health is scaled. Mana, power, speeds and timings are copied as they are.
		m_currentHealth = m_maxHealth;
		m_maxMana = m_eMaxEnergy;
		m_currentMana = m_maxMana;
		
		m_meleePower = m_eMeleePower;
		m_rangedPower = m_eRangedPower;
		m_meleeSpeed = m_eMeleeSpeed;
		m_rangedSpeed = m_eRangedSpeed;
		m_knockbackTime = m_eKnockbackTime;
		m_dashTime = m_eDashTime;
		
		//equip weapon
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Staff);
		
		//equips spell
		EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
	}
	
	/// <summary>
	/// Casts the projectile
	/// </summary>
	public override void CastSpell(Vector3 a_direction)
	{
		//create projectile
		GameObject projectile = Instantiate(m_equippedSpell.Projectile, new Vector3(m_castPoint.position.x, m_castPoint.position.y, 0.0f), 
						Quaternion.identity * m_equippedSpell.Projectile.transform.rotation) as GameObject;
		// A blind grunt ignores the requested direction. It fires horizontally along its facing,
		// rotated upward by a random 0 to 1.5 radians.
		if (m_isBlind)
		{
			a_direction = Vector3.right * (float)Forward;
			a_direction = Vector3.RotateTowards(a_direction, Vector3.up, UnityEngine.Random.Range(0.0f, 1.5f), 0.0f);
		}
			
		//fire projectile
		SpellMovement projectileMovement = projectile.GetComponent<SpellMovement>();
		// The projectile is launched by its SpellMovement along the final direction.
		projectileMovement.InitializeProjectile(this, m_equippedSpell.Type, a_direction, 
										m_equippedSpell.Projectile, null, null);
	}
	
	/// <summary>
	/// Prepare to cast a spell
	/// </summary>
	public void BeginSpellCast(Vector3 a_direction)
	{
		//check if we can be attacking
		if (m_equippedSpell == null)
			return;
		
		//start out a melee
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
		// Started by string so that StopCoroutine with the same string can stop it.
		StartCoroutine("SpellCasting", a_direction);
	}
	
	/// <summary>
	/// Melees the attack.
	/// </summary>
	public override void MeleeAttack()
	{
		// The base attack runs even when no melee weapon is equipped.
		base.MeleeAttack();
		
		//check if we can be attacking
		if (m_equippedMelee == null)
			return;
		
		//start out a melee
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
		StartCoroutine("SwingMelee");
	}
	
	/// <summary>
	/// Cancels attacks
	/// </summary>
	public override void StopAttacks()
	{
		// Both names must match the StartCoroutine strings exactly.
		StopCoroutine("SwingMelee");
		StopCoroutine("SpellCasting");
	}
	
	/// <summary>
	/// Casts a spell
	/// </summary>
	private IEnumerator SpellCasting(Vector3 a_direction)
	{
		// The delay is wind-up plus half the swing, divided by the speed modifier. Example: 0.4 +
		// 0.6/2 = 0.7 s at modifier 1, or 0.35 s at modifier 2.
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntAttack);
				
		//wait for melee to hit
		yield return new WaitForSeconds((m_equippedMelee.WindUpTime + (m_equippedMelee.SwingTime / 2.0f)) / m_movement.MoveSpeedModifier);
		// Reached only if StopAttacks did not stop the coroutine during the wait.
		CastSpell(a_direction);
	}
	
	/// <summary>
	/// Swings at the enemy
	/// </summary>
	private IEnumerator SwingMelee()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntAttack);
		
		// Each target is damaged only once per swing, however many rays hit it.
		List<GameObject> _totalHitList = new List<GameObject>();
		Vector3 _startDirection = new Vector3(-0.4f, 0.6f, 0.0f);
		Vector3 _endDirection = new Vector3(PARRY_RECOVER_TIME, -0.2f, 0.0f);
		// One ray per 4 degrees of arc, with x mirrored by facing. Example: a 90 degree arc gives
		// 22 rays.
		int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(_startDirection.x * (int)m_forwardDirection, _startDirection.y, 0.0f), 
				new Vector3(_endDirection.x * (int)m_forwardDirection, _endDirection.y, 0.0f)) / 4.0f);
		// The rays are spread over 60% of the total swing time. Example: 22 rays with a swing of
		// 1.0 gives about 36.7 rays per second.
		float _totalRaysPerSecond = _totalRays / (GetTotalSwingSpeed() * 0.6f);
		float _currentRayCount = 0.0f;
		int _raysUsedSoFar = 0;
		while (_raysUsedSoFar < _totalRays)
		{
			//look for disables
			if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
			{
				// No rays are cast and no time counts while the state is still pre-swing, so the
				// sweep starts once the wind-up ends.
				yield return null;
			}
			else
			{
				//add up rays
				_currentRayCount += _totalRaysPerSecond * Time.deltaTime;
				// The running total is rounded and the rays already cast are taken off. Example:
				// 36.7 rays per second at 1/60 s frames gives 0.61 in the first frame, which
				// rounds to 1 ray.
				int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;
				for (int i = 0; i < _raysThisFrame; i++)
				{
					//break out after we've done all the possible rays calculations
					if (_raysUsedSoFar >= _totalRays)
						break;
					
					//calculate direction
					Vector3 _startFactor = new Vector3(_startDirection.x * ((float)(_totalRays - _raysUsedSoFar) / (float)_totalRays) * 
								(int)m_forwardDirection, _startDirection.y * ((float)(_totalRays - _raysUsedSoFar) / (float)(_totalRays)), 0.0f);
					// The weights move from the start direction to the end direction as
					// _raysUsedSoFar goes from 0 toward _totalRays. The sum is then normalized.
					Vector3 _finishFactor = new Vector3(_endDirection.x * ((float)(_raysUsedSoFar) / (float)_totalRays) * (int)m_forwardDirection, 
								_endDirection.y * ((float)(_raysUsedSoFar) / (float)(_totalRays)), 0.0f);
					Vector3 _direction = (_startFactor + _finishFactor).normalized;
					
					//find hits and filter what we want
					RaycastHit[] _hits = Physics.RaycastAll(transform.position + Vector3.up * (m_movement.Controller.height / 2.0f), 
										_direction, m_equippedMelee.Range);
					// Rays start at half the controller's height above the grunt's position.
					for (int j = 0; j < _hits.Length; j++)
					{
						//ignore things we don't want
						Character _character = _hits[j].transform.GetComponent<Character>();
						// Only characters that FactionManager counts as enemies are hit.
						if (_character != null && FactionManager.IsEnemy(this, _character))
						{
							//only hit once per swing
							if (!_totalHitList.Contains(_hits[j].transform.gameObject))
							{
								//add to our momentum list
								_totalHitList.Add(_hits[j].transform.gameObject);
								
								//deal the damage
								Vector3 _momentum = (_hits[j].transform.position - transform.position).normalized * m_equippedMelee.LaunchFactor;
								// Pushes the target directly away from the grunt, scaled by
								// LaunchFactor, with zero stagger.
								DealMeleeDamage(_character, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, 
											_momentum, GetTotalMeleeSpeed());
								
							}
						}
					}
					
					//add to our counter
					_raysUsedSoFar++;
				}
				
				// Waits one frame before adding more rays.
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Ragdolls the grunt
	/// </summary>
	protected override void Ragdoll(Vector3 a_momentum)
	{
		// The AI component is removed so a ragdolled grunt is no longer driven.
		base.Ragdoll(a_momentum);
		
		//destroy the AI
		Destroy(GetComponent<AI_GruntMage>());
	}
	
	public override void TakeDamage(object a_damageSource, 
							DamageType a_type, 
							int a_damageAmount, 
							int a_staggerAmount, 
							Vector3 a_momentum, 
							float a_hitTime, 
							bool a_causeFlinch = true, 
							bool a_causeAirFlinch = true) 
	{
		//take damage
		base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
		
		//play audio
		if (m_currentHealth > 0)
		{
			// Persistent types and generic aspect or breath damage share the one-second smack
			// gate.
			if(m_damagedByEffect == false && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())) //only once and only on effect damage
			{
				m_damagedByEffect = true;
				Invoke("WaitForSFX", 1f);
				PlayHurtSFX();
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
			else if (a_type == DamageType.DAMAGE_Melee ||
				a_type == DamageType.DAMAGE_GenericLaunch ||
				a_type == DamageType.DAMAGE_FrozenLaunch ||
				a_type == DamageType.DAMAGE_Pot ||
				a_type == DamageType.DAMAGE_BalorShockwave)
			{
				PlayHurtSFX();
			}
			else if (a_type == DamageType.DAMAGE_Spell)
			{
				// About 30% of spell hits play the hurt sound.
				if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.7)
				{
					PlayHurtSFX();
				}
			}
		}
		else if (m_currentHealth <= 0)
		{
			// A fatal effect hit plays only the smack.
			if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
			{
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
		}
	}

	void WaitForSFX() 
	{
		m_damagedByEffect = false;
	}

	private void PlayHurtSFX()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt);
	}
	
	public override bool Killed(Vector3 a_momentum)
	{
		//killed
		if (base.Killed(a_momentum))
		{
			//play audio
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath);
			
			//get head pot
			Rigidbody potBank = null;
			// The last rigidbody named HeadPot is the one kept.
			Rigidbody[] bodyParts = GetComponentsInChildren<Rigidbody>();
			for (int i = 0; i < bodyParts.Length; i++)
			{
				if (bodyParts[i].name.Equals("HeadPot"))
				{
					potBank = bodyParts[i];
				}
			}
			
			//turn off the head
			if (potBank != null)
			{
				//ignore head collisions
				for (int i = 0; i < bodyParts.Length; i++)
				{
					// Stops the head from colliding with the rest of the body after it is
					// detached.
					if (!bodyParts[i].name.Equals("HeadPot"))
						Physics.IgnoreCollision(bodyParts[i].transform.GetComponent<Collider>(), potBank.transform.GetComponent<Collider>());
				}
				
				//convert to a pot
				potBank.tag = "DynamicObject";
				// Unparenting leaves the pot in the world on its own as a DynamicObject.
				potBank.transform.parent = null;
			}
			// Returns true only after all the death handling above has run.
			return true;
		}

		return false;
	}
}
