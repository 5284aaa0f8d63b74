/*
 * Spawns burrow and emerge effects on a floor, wall or ceiling collider for the burrowing boss.
 * The head's forward raycast calls StartBurrowEffect with the hit point and travel direction on
 * each frame its ray touches this collider. Which side of the collider centre the hit lies on
 * decides the effect. A burrow trail is created once and kept until the tail piece enters the
 * trigger, while emerge bursts are limited by a 0.3-second timer.
 */
using UnityEngine;

public class DragonParticleTrigger : MonoBehaviour
{
    public DragonRumbleTrigger.RumbleSide m_rumbleSide;
        

    /// <summary>
    /// While set, no new trail spawns.
    /// </summary>
    private GameObject m_burrowEffect;
    
    private float m_emergeEffectTimer;
    /// <summary>
    /// Start sets the timer to 0 and Update counts it down, so a burst can fire once Update has
    /// run.
    /// </summary>
    private float m_emergeEffectMaxTimer = 0.3f;

    public void Start()
    {
        m_emergeEffectTimer = 0;
    }

    public void Update()
    {
        m_emergeEffectTimer -= Time.deltaTime;
    }

    public void StartBurrowEffect(Vector3 a_point, Vector3 a_direction)
    {
        // For the floor, a hit above the collider centre starts a trail and a hit below it places
        // a burst on the top face; the other sides mirror this on their own axis.
        switch(m_rumbleSide)
        {
            case DragonRumbleTrigger.RumbleSide.Floor:

                if((m_burrowEffect == null) && (a_point.y > collider.bounds.center.y))
                {
                    m_burrowEffect = ParticleManager.SpawnDragonBurrowParticleFloor(a_point);
                    Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);

                }
                else if (m_emergeEffectTimer < 0 && (a_point.y < collider.bounds.center.y))
                {
                    // Projects along the direction across the full thickness: with a 2-unit floor
                    // and direction (0.6, 0.8), the burst sits 1.5 units ahead in x.
                    Vector3 particlePosition = new Vector3(a_point.x + a_direction.x * (collider.bounds.size.y / Mathf.Abs(a_direction.y)), collider.bounds.max.y, 0);
                    ParticleManager.SpawnDragonFloorParticle(particlePosition);
                    m_emergeEffectTimer = m_emergeEffectMaxTimer;
					Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonAttack);

                }

                break;

            case DragonRumbleTrigger.RumbleSide.Leftwall:
                if ((m_burrowEffect == null) && (a_point.x > collider.bounds.center.x))
                {
                    m_burrowEffect = ParticleManager.SpawnDragonBurrowParticleLeftWall(a_point);
                    Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);

                }
                else if (m_emergeEffectTimer < 0 && (a_point.x < collider.bounds.center.x))
                {
                    // Same projection on the x axis, onto the right face.
                    Vector3 particlePosition = new Vector3(collider.bounds.max.x, a_point.y + a_direction.y * (collider.bounds.size.x / Mathf.Abs(a_direction.x)), 0);
                    ParticleManager.SpawnDragonLeftWallParticle(particlePosition);
                    m_emergeEffectTimer = m_emergeEffectMaxTimer;
					Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonAttack);
                }
                break;

            case DragonRumbleTrigger.RumbleSide.Rightwall:
                if ((m_burrowEffect == null) && (a_point.x < collider.bounds.center.x))
                {
                    m_burrowEffect = ParticleManager.SpawnDragonBurrowParticleRightWall(a_point);
                    Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);

                }
                else if (m_emergeEffectTimer < 0 && (a_point.x > collider.bounds.center.x))
                {
                    // Same projection, onto the left face.
                    Vector3 particlePosition = new Vector3(collider.bounds.min.x, a_point.y + a_direction.y * (collider.bounds.size.x / Mathf.Abs(a_direction.x)), 0);
                    ParticleManager.SpawnDragonRightWallParticle(particlePosition);
                    m_emergeEffectTimer = m_emergeEffectMaxTimer;
					Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonAttack);
                }
                break;

            case DragonRumbleTrigger.RumbleSide.Ceiling:

                if ((m_burrowEffect == null) && (a_point.y < collider.bounds.center.y))
                {
                    m_burrowEffect = ParticleManager.SpawnDragonBurrowParticleCeiling(a_point);
                    Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);

                }
                else if (m_emergeEffectTimer < 0 && (a_point.y > collider.bounds.center.y))
                {
                    // Same projection, onto the bottom face.
                    Vector3 particlePosition = new Vector3(a_point.x + a_direction.x * (collider.bounds.size.y / Mathf.Abs(a_direction.y)), collider.bounds.min.y, 0);
                    ParticleManager.SpawnDragonCeilingParticle(particlePosition);
                    m_emergeEffectTimer = m_emergeEffectMaxTimer;
					Camera.main.GetComponent<CameraFollow>().InitializeCameraShake(0.3f, 1f, false);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonRocks);
					SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossDragonAttack);


                }
                break;
        }

    }

    public void OnTriggerEnter(Collider a_collider)
    {
        DragonPiece dragon = a_collider.GetComponent<DragonPiece>();

        // The collider must be on the object holding DragonPiece; clearing the trail lets the next
        // pass start one.
        if (m_burrowEffect != null && dragon != null && dragon.IsTail)
        {
            ParticleManager.KillParticleTrail(m_burrowEffect);
            m_burrowEffect = null;
        }
    }

}
