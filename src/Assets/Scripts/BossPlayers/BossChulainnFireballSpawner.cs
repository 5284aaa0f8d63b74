/*
 * Marks a placed fire: Start plays an explosion and a looping burn sound, then schedules
 * SpawnFireball. SpawnFireball reschedules itself with Invoke every 2.0 to 2.3 seconds for as long
 * as the object exists. The DamageSource, Damage and Type values set by the creator are copied
 * onto each fireball's DamageZone.
 */
using UnityEngine;
using System;

public class BossChulainnFireballSpawner : MonoBehaviour
{
    public GameObject m_fireballObj;

    private AudioSource m_clipFireBurning;
    private float       m_spawnTime = 2.0f;

    public Character    DamageSource { get; set; }
    public int          Damage { get; set; }
    public DamageType   Type { get; set; }

    public void Start()
    {
        ParticleManager.SpawnAgniExplosionParticle(transform.position);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
        Invoke("SpawnFireball", m_spawnTime + UnityEngine.Random.Range(00.0f, 0.3f));
        m_clipFireBurning = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_FireBurnning, 0.3f);
        if (m_clipFireBurning != null)
        {
            m_clipFireBurning.loop = true;
        }
    }

    public void SpawnFireball()
    {
        // Spawns one unit below the emitter and pushes it sideways with an impulse between -4 and
        // 4 on x. The prefab needs a Rigidbody and a DamageZone.
        GameObject obj = Instantiate(m_fireballObj, transform.position - new Vector3(0.0f, 1.0f, 0.0f), Quaternion.identity) as GameObject;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniLightOnFire);
        obj.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-4.0f, 4.0f), 0.0f, 0.0f), ForceMode.Impulse);
        DamageZone dz = obj.GetComponent<DamageZone>();
        dz.Source = DamageSource;
        dz.Damage = Damage;
        dz.DamageType = Type;
        dz.HitSound = SoundType.SOUND_FireJumping;

        Invoke("SpawnFireball", m_spawnTime + UnityEngine.Random.Range(00.0f, 0.3f));
    }

    private void OnDestroy()
    {
        // Removes the looping burn source along with the emitter so the sound does not outlive it.
        Destroy(m_clipFireBurning);
    }
}
