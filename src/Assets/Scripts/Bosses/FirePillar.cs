/*
 * Runs a fire damage zone that stretches along its local Z axis and then contracts, on a schedule
 * fixed in Start. Start sets the damage values, spawns and rotates a matching particle effect, and
 * queues timed calls: growth at 0.18 s, particle stop and shrinking at 2.7 s, the end of shrinking
 * at 5.6 s, and destruction at 7 s. Each frame, Update changes the Z scale by the current rate and
 * moves the object forward by half that rate. Two coroutines lower the growth and shrink rates to
 * zero, so each phase slows to a stop.
 */
using UnityEngine;
using System.Collections;

public class FirePillar : DamageZone {
    public float m_speed = .8f;
    public float m_shrinkSpeed = .6f;

    public int m_fireDamage = 50;

    protected GameObject m_particle = null;
    private bool m_growing = false;
    private bool m_shrinking = false;

    public override void Start() {
        base.Start();
        // The times are absolute from Start, so the phases can overlap: shrinking begins at 2.7 s,
        // and StopShrinking runs 2.9 s later, at 5.6 s, before the 7 s destroy.
        Invoke("StartGrowing", .18f);
        Invoke("StopParticle", 2.7f);
        Invoke("StartShrinking", 2.7f);
        Invoke("StopShrinking", 2.7f + 2.9f);
        GameObject.Destroy(gameObject, 7f);
        Damage = m_fireDamage;
        DamageType = DamageType.DAMAGE_Fire;
        HitSound = SoundType.SOUND_FireJumping;

        // The particle is spawned at the collider's centre and tagged CleanUp along with this
        // object, so both are found by anything that sweeps that tag.
        GameObject particle = ParticleManager.SpawnAlchemistFirePillar(collider.bounds.center);
        gameObject.tag = "CleanUp";
        particle.tag = "CleanUp";
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchFirePillar);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BreakPot);
        particle.transform.localRotation = transform.localRotation;
        // The particle is first given this object's rotation and then turned a further 270 degrees
        // about world Y.
        particle.transform.Rotate(0f, 270f, 0f, Space.World);
        m_particle = particle;
    }

    public override void Update() {
        base.Update();

        // Shrinking is tested first because m_growing is never cleared, so once shrinking starts
        // the growth branch is skipped. After StopShrinking, both flags leave the growth branch
        // active again at whatever m_speed has decayed to.
        if (m_shrinking) {
            transform.localScale -= new Vector3(0.0f, 0.0f, m_shrinkSpeed);
            transform.localPosition += transform.forward * (m_shrinkSpeed / 2f) * Time.deltaTime * 50f;
        } else if (m_growing) {

            transform.localScale += new Vector3(0.0f, 0.0f, m_speed);

            transform.localPosition += transform.forward * (m_speed / 2f) * Time.deltaTime * 50f;
        }
    }

    public void StartGrowing() {
        m_growing = true;
        StartCoroutine("SlowGrowth");
    }

    public void StartShrinking() {
        m_shrinking = true;
        StartCoroutine("SlowShrink");
    }

    private IEnumerator SlowGrowth() {
        // Growth runs at full rate for 1.62 s, then m_speed falls by 0.85 per second until
        // shrinking begins. From the default 0.8 it reaches the 0 clamp after about 0.94 s.
        yield return new WaitForSeconds(1.35f + .27f);
        while (!m_shrinking) {
            m_speed -= Time.deltaTime * 0.85f;
            if (m_speed < 0f) {
                m_speed = 0f;
            }
            yield return null;
        }
    }

    private IEnumerator SlowShrink() {
        // The shrink rate is held for 1.35 s, then falls by 1 per second. From the default 0.6 it
        // hits 0 after 0.6 s. The loop exits when StopShrinking clears the flag.
        yield return new WaitForSeconds(1.35f);
        while (m_shrinking) {
            m_shrinkSpeed -= Time.deltaTime;
            if (m_shrinkSpeed < 0f) {
                m_shrinkSpeed = 0f;
            }
            yield return null;
        }
    }

    private void StopShrinking()
    {
        m_shrinking = false;
        // The zone's faction is set to 0 when the shrink phase ends, in the same call that stops
        // the shrinking.
        DZFaction = 0;
    }

    public void InitializeFromSpell(SpellMovement a_spell)
    {
        // Copies the casting spell's caster and faction onto this zone.
        Source = a_spell.Caster;
        SetDamageZoneFaction(a_spell.SpellFaction);
    }

    protected void StopParticle()
    {
        ParticleManager.KillParticleTrail(m_particle);
    }
}
