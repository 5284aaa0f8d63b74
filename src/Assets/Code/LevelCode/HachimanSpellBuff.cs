/*
 * Keeps a timed buff on a character. Initialize stores the character and duration, and for a
 * Player it spawns a particle at the left hand. Update destroys the component once the duration
 * passes or the character is gone. OnDestroy then clears the character's HachimanSpellBuff
 * reference and kills the particle.
 */
using UnityEngine;

public class HachimanSpellBuff : MonoBehaviour 
{
	private Character m_character;
	
	private float m_buffTimer;
    private float m_buffTime;
	
		private GameObject m_buffParticle;
	
	// Use this for initialization
	public void Initialize (Character a_character, float a_buffTime) 
	{
		m_character = a_character;
		m_buffTimer = 0;
		
		m_buffTime = a_buffTime;
		
		if (m_character != null && m_character is Player)
		{
			// Only a Player supplies m_leftHand, so other characters get no particle and
			// m_buffParticle stays null.
			m_buffParticle = ParticleManager.SpawnHachimanSpellBuff((m_character as Player).m_leftHand.position, (m_character as Player).m_leftHand.gameObject);
		}
	}
	
	/// <summary>
	/// Restarts the full duration without spawning a second particle.
	/// </summary>
	public void ResetTimer()
	{
		m_buffTimer = 0;
	}

	
	// Update is called once per frame
	void Update () 
	{
		m_buffTimer += Time.deltaTime;
		
		if (m_buffTimer >= m_buffTime || m_character == null)
		{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if(m_character != null)
		{
			m_character.HachimanSpellBuff = null;
		}
		
		ParticleManager.KillParticleTrail(m_buffParticle);
	}
	
}
