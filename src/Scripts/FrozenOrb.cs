/*
 * Runs a boss orb enemy that scales its health, resists knockback and external forces, and loops a
 * lifetime sound from Start. CastSpell spawns one projectile facing the given direction.
 * TakeDamage picks sounds by damage type, and effect damage adds an extra smack at most once per
 * second through a flag that an Invoke clears. Killed plays break effects, then destroys the
 * looping audio source and the object.
 */
using UnityEngine;

public class FrozenOrb : Enemy 
{
	public int				m_eMaxHealth;
	
	private AudioSource		m_LifetimeSFX;
	public bool m_damagedByEffect = false;

	// Use this for initialization
	protected override void Start() 
	{
		// Base setup runs first, so the health and resistance values below override anything it
		// set.
		base.Start();
		
		//play audio
		m_LifetimeSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BossIceOrbLifetime);
		// The sound call can return null, so looping is only set on a real source.
		if (m_LifetimeSFX != null)
			m_LifetimeSFX.loop = true;
		
		//setup character
		m_maxHealth = ScaleHealth(m_eMaxHealth);
		m_currentHealth = m_maxHealth;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback = true;
		
		//equip spell
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		// The spell object is created at the origin with the prefab's own rotation.
		EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossIceOrbSpawning);

		ParticleManager.SpawnFrozenOrbSpawnParticle(this.transform.position);
	}
	
	/// <summary>
	/// Casts the projectile
	/// </summary>
	public override void CastSpell(Vector3 a_direction)
	{
		// The base cast runs before the projectile is spawned.
		base.CastSpell(a_direction);
		
		//create projectile
		GameObject projectile = Instantiate(m_equippedSpell.Projectile, transform.position, 
						Quaternion.LookRotation(a_direction) * m_equippedSpell.Projectile.transform.rotation) as GameObject;
		
		//fire projectile
		SpellMovement projectileMovement = projectile.GetComponent<SpellMovement>();
		// The projectile is launched by its SpellMovement along a_direction.
		projectileMovement.InitializeProjectile(this, m_equippedSpell.Type, a_direction, 
										m_equippedSpell.Projectile, null, null);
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
			// Example: FireDOT ticks at 0 s, 0.5 s and 1.2 s. The 0 s tick plays hurt and smack,
			// 0.5 s plays only hurt, and 1.2 s plays both again because the flag was cleared at 1
			// s.
			if(m_damagedByEffect == false && (a_type == DamageType.DAMAGE_FireDOT || a_type == DamageType.DAMAGE_PoisonDOT || 
				a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath)) //only once and only on effect damage
			{
				m_damagedByEffect = true;
				// Invoked by name, so renaming WaitForSFX would break the reset without a compile
				// error.
				Invoke("WaitForSFX", 1f);
				PlayHurtSFX();
				SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
			}
			else
			{
				PlayHurtSFX();
			}
		}
		else if (m_currentHealth <= 0)
		{
			// A fatal effect hit plays only the smack here, with no hurt sound.
			if (a_type == DamageType.DAMAGE_FireDOT || a_type == DamageType.DAMAGE_PoisonDOT ||
				a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath)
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
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossIceOrbHurt);
	}
	
	/// <summary>
	/// Effects and destruction happen only when base.Killed returns true.
	/// </summary>
	public override bool Killed(Vector3 a_momentum)
	{
		//killed
		if (base.Killed(a_momentum))
		{
			//play particles
			ParticleManager.SpawnFrozenOrbBreakParticle(this.transform.position);
			
			//play audio
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossIceOrbDeath);
			// Death, hurt and explosion sounds play together.
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossIceOrbHurt);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
			
			//destroy lifetime audio
			Destroy(m_LifetimeSFX);
			
			//destroy
			Destroy(gameObject);
			
			// The lifetime AudioSource is destroyed with the object so its loop stops.
			return true;
		}
		
		return false;
	}
}
