using UnityEngine;
using System;

/// <summary>
/// Slimeball that hops around at random on a timer.
/// </summary>
public class DancingSlimeball : MonoBehaviour
{
	private AudioSource m_LifetimeSFX;

	/// <summary>
	/// The m_dance timer.
	/// </summary>
	public float m_danceTimer = 1;
	
	/// <summary>
	/// The m_dance distance.
	/// </summary>
	public float m_danceDistance = 15;

	/// <summary>
	/// Cleanup only kills the trail; it does not destroy the object.
	/// </summary>
	private const float m_lifeTime = 10;

	/// <summary>
	/// Counts down separately; once it reaches zero, OnDestroy skips the impact sound.
	/// </summary>
	private float m_lifeTimeTimerForSFX = 10;
	
    public bool m_magicBall;
    private Character m_caster;
	
	/// <summary>
	/// The timer.
	/// </summary>
	private float m_timer;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{		
		// Kill the particle trail after 10 seconds no matter what.
		Invoke("Cleanup", m_lifeTime);
		if(m_magicBall)
		{
		}
		else
		{
		   SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
		}
	}

	/// <summary>
	/// Update the dance timer.
	/// </summary>
	public void Update()
	{
		m_lifeTimeTimerForSFX -= Time.deltaTime;
		m_timer += Time.deltaTime;
		// Each hop is an impulse of (±0.5, 0.8) times m_danceDistance; 15 gives (±7.5, 12, 0).
		if (m_timer >= m_danceTimer)
		{
            if(m_magicBall)
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_DemonPotProjectileBounce);
            }
            else
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitBounce);
                
            }
			// Play pseudo-dancing.
			if (DravalixMath.FiftyFifty())
			{
				rigidbody.AddForce(new Vector3(0.5f, 0.8f, 0) * m_danceDistance, ForceMode.Impulse);
				m_timer = 0;
			}
			else
			{
				rigidbody.AddForce(new Vector3(-0.5f, 0.8f, 0) * m_danceDistance, ForceMode.Impulse);
				m_timer = 0;
			}
		}
	}

	/// <summary>
	/// Initializes from spell.
	/// </summary>
	/// <param name="a_spell">Spell movement for boss slime attack.</param>
	public void InitializeFromSpell(SpellMovement a_spell)
	{
		// Requires a DamageZone on this object or a child.
		DamageZone _damageZone = GetComponentInChildren<DamageZone>();
		_damageZone.Source = a_spell.Caster;
		_damageZone.DamageType = DamageType.DAMAGE_LivingSpit;
		_damageZone.Damage = a_spell.Damage;
		_damageZone.SetDamageZoneFaction(a_spell.SpellFaction);
		m_caster = a_spell.Caster;

		if (!(m_caster is Player))
		{
			_damageZone.HitSound = SoundType.SOUND_SerketSword;
		}

		// Starts the lifetime sound 0.05 s later. Player casts get a one-shot; other casts keep a
		// handle that OnDestroy destroys.
		Invoke("PlayDancingSFX", 0.05f);
	}

	/// <summary>
	/// Plays an alternate Living Spit SFX depending on caster.
	/// </summary>
	private void PlayDancingSFX()
	{
		if (m_caster is Player && !m_magicBall)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitLifetime, UnityEngine.Random.Range(0.05f, 0.35f));
		}
		else if(m_magicBall)
		{
			m_LifetimeSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_DemonPotProjectileLifetime);
		}
		else
		{
			m_LifetimeSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BossWormLivingSpitLifetime);
		}
	}

	/// <summary>
	/// Shut down particle trail, and cleanup.
	/// </summary>
	private void Cleanup()
	{
		ParticleManager.KillParticleTrail(gameObject);
		if(m_magicBall)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossTurretShotDying);
		}
	}

    private void OnDestroy()
    {
		//Stop the lifetime SFX on destroy, and play the impact sound effect if we have not run out of lifetime.
		Destroy(m_LifetimeSFX);
		// Impact sounds play only if the object is destroyed before its lifetime runs out.
		if(m_magicBall && m_lifeTimeTimerForSFX > 0.0f)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossTurretShotDying);
		}
		else if(!m_magicBall && m_lifeTimeTimerForSFX > 0.0f)
		{
        	SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossWormLivingSpitImpact);
		}
    }
}
