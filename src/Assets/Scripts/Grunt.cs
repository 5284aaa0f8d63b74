/*
 * Base grunt enemy: Start copies the designer-set e-prefixed values into its stats and equips a
 * staff. A melee attack runs as a coroutine that sweeps rays across an arc over time, hitting each
 * enemy character at most once per swing. Damage picks hurt sounds by type and throttles
 * effect-damage sounds. Death plays a sound and lets the head pot fall away as its own object. The
 * boss subclass shares all of this and uses its own sound variants.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Grunt : Enemy 
{
	// Enemy just designer information.
	public float m_eDashTime;
	public int m_eMaxHealth;
	public int m_eMaxEnergy;
	public int m_eMeleePower;
	public int m_eRangedPower;
	public int m_eMeleeSpeed;
	public int m_eRangedSpeed;
	public float m_eKnockbackTime;
	public GameObject m_specialParticleReference;

	public bool m_damagedByEffect;

	// Call the initialize method when we wake up.
	protected override void Start()
	{
		// Regular start stuff.
		base.Start();

		m_characterArchetype = Character.CharacterArchetype.TYPE_Grunt;

		// Grunty Specific: 
		// Set health and energy.
		m_maxHealth = ScaleHealth((int)m_eMaxHealth);
		m_currentHealth = m_maxHealth;
		m_maxMana = (int)m_eMaxEnergy;
		m_currentMana = m_maxMana;
		m_meleePower = (int)m_eMeleePower;
		m_rangedPower = (int)m_eRangedPower;
		m_meleeSpeed = (int)m_eMeleeSpeed;
		m_rangedSpeed = (int)m_eRangedSpeed;
		m_knockbackTime = m_eKnockbackTime;
		m_dashTime = m_eDashTime;
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Staff);
	}
	
	//Grunts do a swingy thing that doesn't reset attackHitList
	public override void MeleeAttack()
	{
		base.MeleeAttack();
		
		if(m_equippedMelee == null)
		{
			return;
		}
		
		m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
		
		// Stops any swing still running so only one sweep is active.
		StopAttacks();
		
		StartCoroutine("SwingMelee");
	}
	
	public override void StopAttacks()
	{
		StopCoroutine("SwingMelee");
	}
	
	private IEnumerator SwingMelee()
	{
		if(this is BossGrunt)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyAttack);
		}
		else
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntAttack);
		}
		
		List<GameObject> _totalHitList = new List<GameObject>();
		
		var _startDirection = new Vector3(-0.4f, 0.6f, 0);
		var _endDirection = new Vector3(PARRY_RECOVER_TIME, -0.2f, 0);
		// One ray per 4 degrees between the start and end directions, both mirrored by the
		// facing's integer value; a 60 degree arc gives 15 rays.
		int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(_startDirection.x * (int)m_forwardDirection, _startDirection.y, 0),
		                                                new Vector3(_endDirection.x * (int)m_forwardDirection, _endDirection.y, 0)) / 4);
		Vector3[] _vectors = DravalixMath.GetConeVectors(_endDirection, _startDirection, _totalRays);
		// Reversed, so the sweep runs through the cone vectors in the opposite order to how
		// GetConeVectors returns them.
		System.Array.Reverse(_vectors);
		
		// All rays are spread over 60% of the swing time: 15 rays and a swing speed of 0.5 give 50
		// rays per second.
		float _totalRaysPerSecond = _totalRays / (GetTotalSwingSpeed() * 0.6f);
		float _currentRayCount = 0;
		int _raysUsedSoFar = 0;
		
		while(_raysUsedSoFar < _totalRays)
		{
			// Rays wait while the character is still winding up.
			if(m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
			{
				yield return null;
				continue;
			}
			_currentRayCount += _totalRaysPerSecond * Time.deltaTime;
			// Fractions accumulate and are rounded against the rays already used: at 50 rays per
			// second and 60 fps, 0.83 rays accrue per frame, so each frame sends 0 or 1 new rays.
			int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;
			
			for(int i = 0 ; i < _raysThisFrame ; i++) {
				
				// Stops overshoot when rounding would exceed the ray total.
				if(_raysUsedSoFar >= _totalRays) {
					break;
				}
				
				Vector3 _direction = Vector3.Scale(_vectors[_raysUsedSoFar], new Vector3((int)m_forwardDirection, 1, 1));
				// Rays start at half the controller height and reach the melee range.
				var _hits = Physics.RaycastAll(transform.position + Vector3.up * (m_movement.Controller.height/2), _direction, m_equippedMelee.Range);
				
				foreach(RaycastHit _hit in _hits) {
					
					// If a hit enemy transform is NOT contained in the hit already...
					Character _character = _hit.transform.GetComponent<Character>();
					// Any one object is damaged once per swing, however many rays cross it.
					if(_character != null && FactionManager.IsEnemy(this, _character) && !_totalHitList.Contains(_hit.transform.gameObject)) {
						// Add hit, damage hit
						_totalHitList.Add(_hit.transform.gameObject);
						Vector3 _momentum = (_hit.transform.position - transform.position).normalized * m_equippedMelee.LaunchFactor;
						DealMeleeDamage(_character, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, _momentum, GetTotalMeleeSpeed());
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyWeaponHit);
					}
				}
				
				_raysUsedSoFar++;
			}
			
			yield return null;
		}
		yield break;
	}

	protected override void Ragdoll(Vector3 a_momentum)
	{
		base.Ragdoll(a_momentum);	
		if(m_specialParticleReference != null)
		{
			Destroy(m_specialParticleReference);
		}
		
		//Get rid of its brain.
		Destroy(gameObject.GetComponent<AI_Grunt>());
	}
	
	public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
	{
		base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
		
		if(m_currentHealth > 0) {
			//Taking damage while not dead.
			
			//This one adds a sound after a certain amount of time, so it can't be spammed
			if(m_damagedByEffect == false && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
			{
				m_damagedByEffect = true;
				Invoke("WaitForSFX", 1.0f);
				PlayHurtSFX();
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
			else if(a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch ||
					a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
			{
				PlayHurtSFX();
			}
			else if(a_type == DamageType.DAMAGE_Spell)
			{
				// Spell hits play the hurt sound about 30% of the time.
				if(UnityEngine.Random.Range(0f, 1f) > 0.7)
				{
					PlayHurtSFX();
				}
			}
			else if(a_type == DamageType.DAMAGE_JumpPad)
			{
			}
		}
		
		//The final smack should play when the grunt is dead, even when hit by a hurtful spirit.
		else if (m_currentHealth <= 0) {
			// Only effect damage gets a smack on the killing hit.
			if(a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
			{
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
		}
	}
	
	public override bool Killed(Vector3 a_momentum)
	{
		if(base.Killed(a_momentum) == true)
		{
			if(this is BossGrunt)
			{
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyDeath);
			}
			else
			{
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath);
			}
			
			//Get rid of grunt pot on ragdoll
			Rigidbody pot = null;
			// If several rigidbodies are named HeadPot, the last one found is used.
			foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>()) {
				if(rb.name.Equals("HeadPot")) {
					pot = rb;
				}
			}
			if(pot != null) {
				foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>()) {
					if(!rb.name.Equals("HeadPot")) {
						// The pot ignores every other child collider so it falls clear of the
						// ragdoll.
						Physics.IgnoreCollision(rb.transform.GetComponent<Collider>(), pot.transform.GetComponent<Collider>());
					}
				}
					
				//The pot should opt into the static ragdoll.
				pot.tag = "DynamicObject";
				// Unparented and tagged DynamicObject so it moves on its own.
				pot.transform.parent = null;
			}
			
			return true;
		}
		
		return false;
	}
	
	void WaitForSFX() {
		m_damagedByEffect = false;
	}
	
	void PlayHurtSFX() {
		if(this is BossGrunt)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyHurt);
		}
		else
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt);
		}
	}
}
