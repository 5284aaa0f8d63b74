/*
 * Damaging rain cloud with a fixed lifetime. Initialize tags the object for clean-up, disables its
 * trigger collider, starts the fade-in, schedules StopRain DISSOLVE_TIME before the end, starts a
 * looping sound and schedules destruction at the lifetime. Once the fade-in finishes, the collider
 * and hail turn on, FixedUpdate opens a one-step damage window every DAMAGE_RATE, and
 * OnTriggerStay damages each overlapping enemy of the source during that window. StopRain turns
 * the collider off and fades the cloud out just before the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class TlalocSpellRain : MonoBehaviour
{
    private const float DAMAGE_RATE = 0.1f;
    private const float DISSOLVE_TIME = 0.2f;
    private Character m_source;
    private float m_timer;
    private bool m_acceptingDamage;
    private int m_damage;
    private float m_dissolveTimer;
    private bool m_dissolveFinished;
    private ParticleSystem m_hail;
    private GameObject m_cloud;
	private AudioSource m_rainSFX;

    public void Initialize(Character a_source, float a_lifetime, int a_damage)
    {
        tag = "CleanUp";
        // The trigger stays off until Dissolve finishes, so nothing is hit while the cloud is
        // still fading in.
        collider.enabled = false;
        m_source = a_source;
        m_damage = a_damage;
        m_acceptingDamage = false;
        m_dissolveFinished = false;
        m_hail = transform.FindChild("Tlaloc_Hail").particleSystem;
        m_cloud = transform.FindChild("TlalocWeaponCloud").gameObject;
        StartCoroutine("Dissolve");
        // A lifetime of 3 schedules the fade-out at 2.8 s, leaving exactly DISSOLVE_TIME before
        // the Destroy at 3 s.
        Invoke("StopRain", a_lifetime - DISSOLVE_TIME);
		
		if(m_rainSFX == null)
		{
			m_rainSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_TlalocRain);
			if(m_rainSFX != null)
			{
				m_rainSFX.loop = true;
			}
		}
		
        Destroy(gameObject, a_lifetime);
    }

    private IEnumerator Dissolve()
    {
        m_dissolveTimer = 0f;
        // With no cloud the fade is skipped, so the collider and hail turn on at once.
        if (m_cloud != null)
        {
            while (m_dissolveTimer < DISSOLVE_TIME)
            {
                m_dissolveTimer += Time.deltaTime;
                foreach (Renderer _renderer in m_cloud.GetComponentsInChildren<Renderer>())
                {
                    _renderer.material.SetFloat("_Dissolve", Mathf.Lerp(0f, 1f, m_dissolveTimer / DISSOLVE_TIME));
                }
                yield return null;
            }
        }
        m_dissolveFinished = true;
        collider.enabled = true;
        m_hail.Play();
    }

    private void StopRain()
    {
        StartCoroutine("DissolveOut");
        Destroy(m_rainSFX);
    }

    private IEnumerator DissolveOut()
    {
        m_dissolveFinished = false;
        collider.enabled = false;
        // Turning looping off lets the current emission cycle end instead of repeating.
        m_hail.loop = false;
        m_dissolveTimer = 0f;
        if (m_cloud != null)
        {
            while (m_dissolveTimer < DISSOLVE_TIME)
            {
                m_dissolveTimer += Time.deltaTime;
                foreach (Renderer _renderer in m_cloud.GetComponentsInChildren<Renderer>())
                {
                    _renderer.material.SetFloat("_Dissolve", Mathf.Lerp(1f, 0f, m_dissolveTimer / DISSOLVE_TIME));
                }
                yield return null;
            }
        }
    }

    private void FixedUpdate()
    {
        if (m_dissolveFinished)
        {
            // The flag is true only in the single fixed step where the timer passes DAMAGE_RATE;
            // OnTriggerStay runs after FixedUpdate in the same physics step, so each overlapping
            // enemy is hit once per window, roughly ten times a second.
            m_acceptingDamage = false;
            m_timer += Time.deltaTime;
            if (m_timer >= DAMAGE_RATE)
            {
                m_timer = 0f;
                m_acceptingDamage = true;
            }
        }
    }

    private void OnTriggerStay(Collider a_collider)
    {
        if (m_acceptingDamage)
        {
            Character _character = a_collider.GetComponent<Character>();
            // Once the source is gone, no further damage is dealt.
            if (_character != null && m_source != null && FactionManager.IsEnemy(m_source, _character))
            {
                ParticleManager.SpawnTlalocRainImpact(_character.AilmentParticleSpawnPoint.position);
                _character.TakeDamage(m_source, DamageType.DAMAGE_GenericAspect, m_damage, 0, Vector3.zero, 0.25f);
            }
        }
    }
}
