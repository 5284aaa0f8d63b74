/*
 * Keeps a timed buff on a character's weapon. Initialize stores the character and duration and
 * attaches a particle to the weapon equip point. Update counts elapsed time, and OnDestroy clears
 * the character's HachimanWeaponBuff reference and kills the particle.
 */
using UnityEngine;

public class HachimanWeaponBuff : MonoBehaviour 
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
		
		// Parents the particle to the equip point so it follows the weapon.
		m_buffParticle = ParticleManager.SpawnHachimanWeaponBuff(m_character.m_weaponEquipPoint.position, m_character.m_weaponEquipPoint.gameObject);
	}
	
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
			// Removes only this component, not the character's GameObject, and this triggers
			// OnDestroy below.
			Destroy(this);
		}
	}
		
		void OnDestroy()
		{
		if(m_character != null)
		{
			m_character.HachimanWeaponBuff = null;
		}
		
		ParticleManager.KillParticleTrail(m_buffParticle);
	}
	
}
