/*
 * Runs a lightning alchemist whose attack is a timed damage zone. Start adds a DamageZone to
 * m_damageZone dealing 100 lightning damage. The Attack coroutine winds up, spawns lightning,
 * enables the zone for one second and waits for idle. Knockback, hiding, stopping and death each
 * switch the zone off or remove it.
 */
using UnityEngine;
using System.Collections;

// ReSharper disable once CheckNamespace
public class LightningAlchemist : Alchemist
{
    public GameObject m_damageZone;
	bool m_attacking;
	
    protected override void Awake()
    {
        base.Awake();
        m_alchType = AlchemistType.TYPE_Lightning;
    }
	protected override void Update()
	{
		base.Update();
		// Knockback cancels the attack midway and hides the zone so it cannot keep dealing damage.
		if (StateMachine.IsBeingKnockedBack)
		{
			m_damageZone.SetActive(false);
			StopCoroutine("Attack");
		}
	}
	protected override void Start()
	{
		base.Start();
		DamageZone _damageZone = m_damageZone.gameObject.AddComponent<DamageZone>();
		_damageZone.Source = this;
		_damageZone.Damage = 100;
		_damageZone.DamageType = DamageType.DAMAGE_Lightning;
		_damageZone.HitSound = SoundType.SOUND_RaiginBody;
		m_resistsFlinching = true;
	}

    public override void CastSpell(Vector3 a_direction)
    {
        // Only a melee weapon is required; its damage is read again in Attack.
        if (m_equippedMelee == null)
        {
            return;
        }
        StartCoroutine("Attack");
    }
    IEnumerator Attack()
    {
        m_attacking = true;
        if (m_isMad)
        {
            // Passes a negative amount three times the weapon damage; a weapon damage of 10 passes
            // -30.
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }
        PlayCustomAnimation("psychicThrowWindup", 2.0f, false);
        yield return new WaitForSeconds(1.8f);
        // m_magnetic stays false from the throw until the alchemist is idle again, and only then
        // are it and m_attacking restored.
        m_magnetic = false;
        PlayCustomAnimation("psychicThrowAndToIdle", 0.0f, false);
        yield return new WaitForSeconds(PARRY_TIME);
        ParticleManager.SpawnRaijinLightningParticle(m_damageZone.collider.bounds.center + Vector3.up * 17.0f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaijinZap);
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_AlchemistLightningAttack);
        yield return new WaitForSeconds(PARRY_TIME);
        m_damageZone.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        m_damageZone.SetActive(false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistAttack);
        PlayCustomAnimation("Laugh", 3.0f, true);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }
        m_magnetic = true;
        m_attacking = false;
    }
    public override void SetHidden(bool a_isHidden)
    {
        base.SetHidden(a_isHidden);
        m_attacking = false;
        m_magnetic = true;
        m_damageZone.SetActive(false);
    }
    public override void StopAttacks()
    {
        base.StopAttacks();
        m_attacking = false;
        m_magnetic = true;
        StopCoroutine("Attack");
    }
    public override bool Killed(Vector3 a_momentum)
    {
        Destroy(m_damageZone);
        return base.Killed(a_momentum);
    }
	
	public bool Attacking
	{
		get {return m_attacking;}
	}
}
