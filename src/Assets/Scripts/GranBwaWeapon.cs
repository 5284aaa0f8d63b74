/*
 * Creates a trigger zone that hurts enemies of its owner once per damage interval. After the
 * lifetime it removes its collider, and it destroys itself once its particles have played out.
 * FixedUpdate raises m_damageEnemies for one physics step per interval, and OnTriggerStay applies
 * damage only in that step.
 */
using UnityEngine;
using System.Collections;

public class GranBwaWeapon : MonoBehaviour
{

	#region CLASS_MEMBERS

	//////////////////////////////////////////////////////////////////////////
	///  Private Members
	//////////////////////////////////////////////////////////////////////////
	
	private Character	m_owner;
	private float		m_damageRate;
	private float		m_damageTimer;
	private int			m_damageAmount;

	/// <summary>
	/// True for a single physics step each interval. Trigger callbacks run after FixedUpdate in the
	/// same step, so they see the flag.
	/// </summary>
	private bool		m_damageEnemies;

	#endregion

	#region CLASS_METHODS

	//////////////////////////////////////////////////////////////////////////
	///  Public Inherited Methods
	//////////////////////////////////////////////////////////////////////////

	public void Initialize(Character a_owner, float a_lifetime, float a_damageRate, int a_damageAmount)
	{
		m_owner = a_owner;
		m_damageRate = a_damageRate;
		m_damageTimer = 0.0f;
		m_damageAmount = a_damageAmount;
		m_damageEnemies = false;

		StartCoroutine("DestroyEffect", a_lifetime);

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GranBwaWindSword);
	}  // End of Initialize()

	//////////////////////////////////////////////////////////////////////////
	///  Private Inherited Methods
	//////////////////////////////////////////////////////////////////////////
	
	private void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime gives the fixed step, so with a rate of 0.5 and a
		// 0.02 step, damage lands about every 25 steps.
		m_damageTimer += Time.deltaTime;

		if(m_damageTimer >= m_damageRate)
		{
			m_damageTimer = 0.0f;
			m_damageEnemies = true;
		}
		else
		{
			m_damageEnemies = false;
		}
	}  // End of FixedUpdate()

	//////////////////////////////////////////////////////////////////////////
	///  Inherited MonoBehaviour Methods
	//////////////////////////////////////////////////////////////////////////

	private void OnTriggerStay(Collider a_collider)
	{
		if(m_damageEnemies)
		{
			Character other = a_collider.GetComponent<Character>();
			
			if(other != null && FactionManager.IsEnemy(m_owner, other))
			{
				// Damage is applied with a null source. Each overlapping collider that carries an
				// enemy Character is hit in that step.
				other.TakeDamage(null, DamageType.DAMAGE_GranBwa, m_damageAmount, 0, Vector3.zero, 0.0f, false, false);

				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GranBwaDotHit);
			}
		}
	}  // End of OnTriggerStay()

	//////////////////////////////////////////////////////////////////////////
	///  Coroutines
	//////////////////////////////////////////////////////////////////////////

	private IEnumerator DestroyEffect(float a_lifetime)
	{
		yield return new WaitForSeconds(a_lifetime);

		// Removing the capsule collider ends the trigger callbacks, so no damage lands while the
		// particles fade.
		Destroy(GetComponent<CapsuleCollider>());
		float particleTimer = 0.0f;
		
		foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
		{
			system.loop = false;
			
			if(system.startLifetime + system.duration > particleTimer)
			{
				particleTimer = system.startLifetime + system.duration;
			}
		}
		
		Destroy(gameObject, particleTimer);
	}  // End of DestroyEffect()

#endregion

}  // End of GranBwaWeapon
