/*
 * Moves a shockwave sideways from its source every frame. Once it has existed 0.1 seconds, it
 * spawns a particle burst and checks a sphere for enemies of the source on every frame, damaging
 * each one only once. Initialize must be called to start the movement and to schedule destruction
 * after the given lifetime; destroying the object also ends the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BalorShockwave : MonoBehaviour
{

	#region CLASS_MEMBERS

	//////////////////////////////////////////////////////////////////////////
	///  Private Constants
	//////////////////////////////////////////////////////////////////////////

	private const float MOVE_SPEED = 45.0f;
	private const float WAVE_HEIGHT = 4.0f;

	//////////////////////////////////////////////////////////////////////////
	///  Private Members
	//////////////////////////////////////////////////////////////////////////
	
	private Character	m_source;

	private float		m_direction;
	/// <summary>
	/// Characters this wave has already damaged. It is checked before each hit, so a character that
	/// overlaps the wave for many frames still takes damage only once.
	/// </summary>
	private List<Character>	m_hitList;

	#endregion

	#region CLASS_METHODS

	//////////////////////////////////////////////////////////////////////////
	///  Public Inherited Methods
	//////////////////////////////////////////////////////////////////////////

	private void Awake()
	{
		transform.tag = "CleanUp";
	}

	public void Initialize(Character a_source, float a_lifetime)
	{
		m_source = a_source;
		// The source's facing, cast to int, scales Vector3.right in MoveProjectile, so its sign
		// picks which way the wave travels.
		m_direction = (int)m_source.Forward;
		m_hitList = new List<Character>();

		StartCoroutine("MoveProjectile");

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BalorShockwave);

		Destroy(gameObject, a_lifetime);
	}  // End of Initialize()

	//////////////////////////////////////////////////////////////////////////
	///  Private Methods
	//////////////////////////////////////////////////////////////////////////
	
	private IEnumerator MoveProjectile()
	{
		float shockwaveTimer = 0.0f;

		while(true)
		{
			transform.Translate(Vector3.right * m_direction * MOVE_SPEED * Time.deltaTime);

			shockwaveTimer += Time.deltaTime;

			// shockwaveTimer is never reset, so after the first 0.1 seconds this block runs on
			// every frame.
			if(shockwaveTimer >= 0.1f)
			{
				ParticleManager.SpawnBalorShockwave(transform.position, null);

				// The sphere has radius 2 and is centered 2 units above the wave, so it reaches
				// from the wave's origin up to 4 units high.
				Collider[] hits = Physics.OverlapSphere(transform.position + Vector3.up * 2.0f, 2.0f);

				for(int i = 0; i < hits.Length; ++i)
				{
					Character other = hits[i].collider.GetComponent<Character>();

					if(other != null
						&& m_source != null
						&& FactionManager.IsEnemy(m_source, other)
						&& !m_hitList.Contains(other))
					{
						m_hitList.Add(other);

						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BalorShockwaveHit);

						// Damage equals the source's total melee power at the moment of the hit.
						other.TakeDamage(m_source, DamageType.DAMAGE_BalorShockwave, m_source.GetTotalMeleePower(), 0, Vector3.zero, 0.25f, true, true);
					}
				}
			}

			yield return null;
		}
	}  // End of MoveProjectile()

#endregion

#region EVENT_HANDLERS
#endregion

}  // End of BalorShockwave
