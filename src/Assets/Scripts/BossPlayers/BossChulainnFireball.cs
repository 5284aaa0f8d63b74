/*
 * A fireball damage zone that, after the base trigger handling, spawns an explosion particle and
 * destroys itself on touching an object tagged Seasonal or OneWay.
 */
using UnityEngine;

public class BossChulainnFireball : DamageZone
{

    public override void Start()
    {
        base.Start();
        HitSound = SoundType.SOUND_FireJumping;
    }

    public override void OnTriggerEnter(Collider a_other)
    {
        base.OnTriggerEnter(a_other);
        if (a_other.tag == "Seasonal" || a_other.tag == "OneWay")
        {
            ParticleManager.SpawnChulainnFireballExplosion(transform.collider.bounds.center);
            Destroy(this.gameObject);
        }
    }
}
