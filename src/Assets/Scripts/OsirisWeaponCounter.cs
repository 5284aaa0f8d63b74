/*
 * Marks a target by recoloring its material and pulsing its emission ever faster, then after a
 * delay explodes. The explosion damages every enemy of the source within a radius and destroys its
 * own root object. Initialize stores the settings, tints the target through SetUpTarget and
 * schedules Explode with Invoke. Update drives the pulse from the elapsed fraction of the delay.
 */
using UnityEngine;

public class OsirisWeaponCounter : MonoBehaviour
{

	#region CLASS_MEMBERS

	//////////////////////////////////////////////////////////////////////////
	///  Private Members
	//////////////////////////////////////////////////////////////////////////
	
	private Character	m_source;

	private int			m_damage;
	private float		m_radius;

	private float		m_explodeTime;
	private Material	m_targetMaterial;
	private float		m_pulseSpeed;

	#endregion

	#region CLASS_METHODS

	//////////////////////////////////////////////////////////////////////////
	///  Public Methods
	//////////////////////////////////////////////////////////////////////////
	
	public void Initialize(Character a_source, Character a_target, float a_time, int a_damage, float a_explosionRadius)
	{
		if(a_source == null)
		{
			// Without a source, only this component is removed, and Explode is never scheduled.
			Destroy(this);
			return;
		}
		
		m_source = a_source;

		m_damage = a_damage;
		m_radius = a_explosionRadius;

		m_explodeTime = a_time;
		
		SetUpTarget(a_target);

		Invoke("Explode", a_time);
	}  // End of Initialize()

	//////////////////////////////////////////////////////////////////////////
	///  Private Methods
	//////////////////////////////////////////////////////////////////////////

	private void SetUpTarget(Character a_target)
	{
		if(a_target != null && a_target.CharacterMaterial != null)
		{
			m_targetMaterial = a_target.CharacterMaterial;

			m_targetMaterial.SetColor("_Color", new Color(0.0f, 0.788f, 0.169f));
			m_targetMaterial.SetColor("_EmisColor", new Color(0.0f, 0.788f, 0.169f));
			// The target's primary mask texture is reused as the emission texture, and the base
			// and emission colors are set to the same value.
			m_targetMaterial.SetTexture("_EmisTex", m_targetMaterial.GetTexture("_PrimaryMask"));

			m_pulseSpeed = 0.0f;

			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketSpell);
		}
	}  // End of SetUpTarget()

	//////////////////////////////////////////////////////////////////////////
	///  Inherited MonoBehaviour Methods
	//////////////////////////////////////////////////////////////////////////

	private void Update()
	{
		if(m_targetMaterial != null)
		{
			// m_pulseSpeed climbs from 0 to 1 over the delay. Multiplied by a factor that rises
			// from 1 to 26, it makes PingPong swing faster: at 0.5 the input is 6.75, which gives
			// 0.25.
			m_pulseSpeed += Time.deltaTime / m_explodeTime;

			m_targetMaterial.SetFloat("_EmisAmt", Mathf.PingPong(m_pulseSpeed * Mathf.Lerp(1.0f, 26.0f, m_pulseSpeed), 0.7f));
		}
	}  // End of Update()

	//////////////////////////////////////////////////////////////////////////
	///  Invoked Methods
	//////////////////////////////////////////////////////////////////////////

	private void Explode()
	{
		Collider[] hits = Physics.OverlapSphere(transform.position, m_radius);
		
		foreach(Collider hit in hits)
		{
			Character other = hit.GetComponent<Character>();
			
			if(other != null && FactionManager.IsEnemy(m_source, other))
			{
				other.TakeDamage(m_source, DamageType.DAMAGE_GenericAspect, m_damage, 0, Vector3.zero, 0.25f, true, true);
			}
		}
		ParticleManager.SpawnOsirisExplosion(transform.position);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketSword);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
	
		// The whole hierarchy from the root down is destroyed, not only this object.
		Destroy(transform.root.gameObject);
	}  // End of Explode()

	#endregion

}  // End of OsirisWeaponCounter
