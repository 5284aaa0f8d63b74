/*
 * Roots one character for a set lifetime and damages it at a fixed interval while it stays rooted,
 * with a looping wind sound. Initialize stores the settings and starts DestroyEffect. That
 * coroutine roots the target at once and, after the lifetime, unroots it and hands off to
 * DestroyParticle. DestroyParticle fades the particles, stops the sound, disables this component
 * and destroys the object. If the rooted character is destroyed early, Update takes the same
 * fade-out path.
 */
using UnityEngine;
using System.Collections;

public class GranBwaSpell : MonoBehaviour
{

	#region CLASS_MEMBERS

	//////////////////////////////////////////////////////////////////////////
	///  Private Members
	//////////////////////////////////////////////////////////////////////////

	private Character	m_owner;
	private Character	m_rootedCharacter;
	
	private float		m_damageRate;
	private float		m_damageTimer;
	private int			m_damageAmount;
	/// <summary>
	/// Set only when the target had a CharacterMovement to root; damage ticks require it.
	/// </summary>
	private bool		m_characterRooted;

	private AudioSource	m_clipGranBwaWind;

	#endregion

	#region CLASS_METHODS

	//////////////////////////////////////////////////////////////////////////
	///  Public Methods
	//////////////////////////////////////////////////////////////////////////

	public void Initialize(Character a_owner, Character a_rootedCharacter, float a_lifetime, float a_damageRate, int a_damageAmount)
	{
		m_owner = a_owner;
		m_rootedCharacter = a_rootedCharacter;

		m_damageRate = a_damageRate;
		m_damageTimer = 0.0f;
		m_damageAmount = a_damageAmount;

		m_characterRooted = false;

		// The coroutine runs up to its first yield during this call, so the target is already
		// rooted when Initialize returns.
		StartCoroutine("DestroyEffect", a_lifetime);
		
		m_clipGranBwaWind = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_GranBwaWindSpell);
		if(m_clipGranBwaWind != null) { m_clipGranBwaWind.loop = true; }
	}  // End of Initialize()

	//////////////////////////////////////////////////////////////////////////
	///  Inherited MonoBehaviour Methods
	//////////////////////////////////////////////////////////////////////////

	private void Update()
	{
		m_damageTimer += Time.deltaTime;

		if(m_damageTimer >= m_damageRate)
		{
			// The timer resets to zero rather than subtracting the rate, so overshoot is dropped:
			// with a rate of 0.5 and 0.2-second frames, ticks land every 0.6 seconds.
			m_damageTimer = 0.0f;

			if(m_rootedCharacter != null && m_characterRooted)
			{
				m_rootedCharacter.TakeDamage(m_owner, DamageType.DAMAGE_GranBwa, m_damageAmount, 0, Vector3.zero, 0.25f, false, true);

				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GranBwaDotHit);
			}
		}

		// A destroyed character compares equal to null in Unity, so losing the target ends the
		// effect early.
		if(m_rootedCharacter == null)
		{
			DestroyParticle();
			if(m_clipGranBwaWind != null) { Destroy(m_clipGranBwaWind, 1.5f); }
		}
	}  // End of Update()

	//////////////////////////////////////////////////////////////////////////
	///  Private Methods
	//////////////////////////////////////////////////////////////////////////
	
	private void RootCharacter()
	{
		if(m_rootedCharacter != null && m_rootedCharacter.CharacterMovement != null)
		{
			m_characterRooted = true;
			m_rootedCharacter.CharacterMovement.Rooted = true;
		}
	}

	private void UnRootCharacter()
	{
		if(m_rootedCharacter != null && m_rootedCharacter.CharacterMovement != null)
		{
			m_characterRooted = false;
			m_rootedCharacter.CharacterMovement.Rooted = false;
			Destroy(m_clipGranBwaWind);
		}
	}

	//////////////////////////////////////////////////////////////////////////
	///  Coroutines
	//////////////////////////////////////////////////////////////////////////

	private IEnumerator DestroyEffect(float a_lifetime)
	{
		RootCharacter();
		yield return new WaitForSeconds(a_lifetime);
		UnRootCharacter();
		DestroyParticle();
	}  // End of DestroyEffect()

	private void DestroyParticle()
	{
		float particleTimer = 0.0f;
		
		foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
		{
			system.loop = false;
			
			if(system.startLifetime + system.duration > particleTimer)
			{
				particleTimer = system.startLifetime + system.duration;
			}
		}

		if(m_clipGranBwaWind != null) { Destroy(m_clipGranBwaWind, 1.5f); }

		Destroy(gameObject, particleTimer);
		// Disabling the component stops Update, so neither the ticks nor the null check above run
		// again during the fade.
		enabled = false;
	}

#endregion

}  // End of GranBwaSpell
