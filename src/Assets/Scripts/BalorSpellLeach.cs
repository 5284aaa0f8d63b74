/*
 * A mana orb homes in on one target character and, on touching it, restores mana and then fades
 * out. Initialize sets the target and the amount. LateUpdate steers toward the target's collider
 * center at a fixed speed, and OnTriggerEnter ignores every collider except the target's.
 */
using UnityEngine;

public class BalorSpellLeach : MonoBehaviour
{

	#region CLASS_MEMBERS

	//////////////////////////////////////////////////////////////////////////
	///  Private Constants
	//////////////////////////////////////////////////////////////////////////

	private const float	MOVE_SPEED = 60.0f;

	//////////////////////////////////////////////////////////////////////////
	///  Private Members
	//////////////////////////////////////////////////////////////////////////

	private Character	m_target;
	private int			m_manaGain;

	#endregion

	#region CLASS_METHODS

	//////////////////////////////////////////////////////////////////////////
	///  Public Methods
	//////////////////////////////////////////////////////////////////////////

	public void Initialize(Character a_target, int a_manaGain)
	{
		m_target = a_target;
		m_manaGain = a_manaGain;
	}  // End of Initialize()

	//////////////////////////////////////////////////////////////////////////
	///  Inherited MonoBehaviour Methods
	//////////////////////////////////////////////////////////////////////////

	private void LateUpdate()
	{
		if(m_target != null)
		{
			transform.Translate((m_target.collider.bounds.center - transform.position).normalized * MOVE_SPEED * Time.deltaTime);
		}
	}

	private void OnTriggerEnter(Collider a_collider)
	{
		Character other = a_collider.GetComponent<Character>();

		if(other != null && other == m_target)
		{
			// The gain is capped at the target's total max mana: with 40 of 100 and a gain of 80,
			// mana becomes 100, not 120.
			other.CurrentMana = Mathf.Min(other.GetTotalMaxMana(), other.CurrentMana + m_manaGain);

			// Removing this object's collider stops further trigger events, so the gain applies
			// only once while the particles finish.
			Destroy(collider);

			float particleTimer = 0.0f;

			foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
			{
				system.loop = false;

				if(system.duration + system.startLifetime > particleTimer)
				{
					particleTimer = system.duration + system.startLifetime;
				}
			}

			// Waits for the slowest child system, measured as its duration plus its start
			// lifetime.
			Destroy(gameObject, particleTimer);
		}
	}  // End of OnTriggerEnter()

#endregion

}  // End of BalorSpellLeach
