/*
 * Plays a short, damage-free hail effect and then removes itself. Initialize looks up the hail
 * particle system and cloud child objects, which must exist under the names shown, then starts the
 * DissolveRain sequence and a looping rain sound. The coroutine fades the cloud in over
 * DISSOLVE_TIME, plays hail for two seconds, stops every child particle system and fades the cloud
 * back out. It then destroys both the sound and the game object, about 2.4 seconds after starting.
 */
using UnityEngine;
using System.Collections;

public class TlalocPlayerRain : MonoBehaviour
{
    private const float DISSOLVE_TIME = 0.2f;
    private float m_dissolveTimer;
    private ParticleSystem m_hail;
    private GameObject m_cloud;
	private AudioSource m_rainSFX;

    public void Initialize()
    {
        m_hail = transform.FindChild("Tlaloc_Hail").particleSystem;
        m_cloud = transform.FindChild("TlalocWeaponCloud").gameObject;
        StartCoroutine("DissolveRain");
		
		// The sound is started only if none is held yet, so a second Initialize call does not
		// stack loops.
		if(m_rainSFX == null)
		{
			m_rainSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_TlalocRain);
			if(m_rainSFX != null)
			{
				m_rainSFX.loop = true;
			}
		}
    }

    private IEnumerator DissolveRain()
    {
        m_dissolveTimer = 0f;
        while (m_dissolveTimer < DISSOLVE_TIME)
        {
            m_dissolveTimer += Time.deltaTime;
            foreach (Renderer _renderer in m_cloud.GetComponentsInChildren<Renderer>())
            {
                _renderer.material.SetFloat("_Dissolve", Mathf.Lerp(0f, 1f, m_dissolveTimer / DISSOLVE_TIME));
            }
            yield return null;
        }
        // Forces the fully dissolved value of 1 on every renderer before the hail starts.
        foreach (Renderer _renderer in m_cloud.GetComponentsInChildren<Renderer>())
        {
            _renderer.material.SetFloat("_Dissolve", 1f);
        }
        m_hail.Play();
        // Hail runs for this fixed two seconds; there is no damage or collider involved.
        yield return new WaitForSeconds(2f);
        foreach (ParticleSystem _system in m_hail.GetComponentsInChildren<ParticleSystem>())
        {
            _system.Stop(true);
        }
        m_dissolveTimer = 0f;
        while (m_dissolveTimer < DISSOLVE_TIME)
        {
            m_dissolveTimer += Time.deltaTime;
            foreach (Renderer _renderer in m_cloud.GetComponentsInChildren<Renderer>())
            {
                _renderer.material.SetFloat("_Dissolve", Mathf.Lerp(1f, 0f, m_dissolveTimer / DISSOLVE_TIME));
            }
            yield return null;
        }
        foreach (Renderer _renderer in m_cloud.GetComponentsInChildren<Renderer>())
        {
            _renderer.material.SetFloat("_Dissolve", 0f);
        }
        Destroy(m_rainSFX);
        Destroy(gameObject);
    }
}
