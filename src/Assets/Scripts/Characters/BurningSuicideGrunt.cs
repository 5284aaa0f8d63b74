/*
 * Implements a grunt that sets itself on fire: MeleeAttack yells and enters the pre-swing state,
 * and the SwingMelee coroutine waits that state out plus PARRY_TIME before Ignite. Ignite applies
 * fire damage over time to the grunt, shows the ignition objects and turns the first one into a
 * fire DamageZone. Death extinguishes them. TakeDamage picks hurt sounds by damage type, and
 * Ragdoll removes the AI component.
 */
using UnityEngine;
using System.Collections;

public class BurningSuicideGrunt : Enemy {

    public int m_eMaxHealth = 0;
    public int m_eMaxEnergy = 0;
    public int m_eMeleePower = 0;
    public int m_eRangedPower = 0;
    public int m_eMeleeSpeed = 0;
    public int m_eRangedSpeed = 0;
    public float m_eKnockbackTime = 0;
    public GameObject[] m_ignitionObjects;

    /// <summary>
    /// Set for one second after an effect-type hit plays its sounds, limiting those sounds to one
    /// burst per second.
    /// </summary>
    private bool damagedByEffect = false;

	protected override void Start () 
    {
        base.Start();
        m_characterArchetype = Character.CharacterArchetype.TYPE_Grunt;
        // Of the inspector stats, only max health goes through ScaleHealth; current health and
        // mana start full.
        m_maxHealth = ScaleHealth(m_eMaxHealth);
        m_currentHealth = m_maxHealth;
        m_maxMana = m_eMaxEnergy;
        m_currentMana = m_maxMana;
        m_meleePower = m_eMeleePower;
        m_rangedPower = m_eRangedPower;
        m_meleeSpeed = m_eMeleeSpeed;
        m_rangedSpeed = m_eRangedSpeed;
        m_knockbackTime = m_eKnockbackTime;

        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Staff);

        transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", new Color(0.21176470588f, 0.21176470588f, 0.21176470588f));
	}
    protected override void Update() 
    {
        base.Update();
    }

    public override void MeleeAttack() 
    {
        // The yell plays even when no melee weapon is equipped; without one the attack stops
        // there.
        base.MeleeAttack();

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SuicideGrountYell);

        if (m_equippedMelee == null) 
        {
            return;
        }

        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);

        StartCoroutine("SwingMelee");
	}
    private IEnumerator SwingMelee()
    {
        // Ignition happens once the pre-swing state ends by any means, after PARRY_TIME more.
        while (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
        {
            yield return 0;
        }
        yield return new WaitForSeconds(PARRY_TIME);

        Ignite();
    }
    private void Ignite()
    {
        GiveFireDOTEffect(false, float.PositiveInfinity, 1.0f, 25);

        for(int i =0; i < m_ignitionObjects.Length;i++)
        {
            m_ignitionObjects[i].SetActive(true);
        }

        // Needs at least one ignition object; the first deals 100 fire damage with this grunt as
        // its source.
        DamageZone explosion = m_ignitionObjects[0].AddComponent<DamageZone>();
        explosion.Source = this;
        explosion.Damage = 100;
        explosion.DamageType = DamageType.DAMAGE_Fire;
    }
    private void Extinguish()
    {
        transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", new Color(0.0f, 0.0f, 0.0f));
        transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", new Color(0.0f, 0.0f, 0.0f));
        // Particle systems go to ParticleManager.KillParticleTrail; other objects are destroyed
        // outright.
        for(int i =0; i < m_ignitionObjects.Length;i++)
        {
            if(m_ignitionObjects[i].GetComponent<ParticleSystem>() != null)
            {
                ParticleManager.KillParticleTrail(m_ignitionObjects[i]);
            }
            else
            {
                Destroy(m_ignitionObjects[i]);
            }
        }
    }
    public override bool Killed(Vector3 a_momentum)
    {
        // Extinguishes and plays the death sound only when the base class reports a kill.
        if (base.Killed(a_momentum))
        {
            Extinguish();
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath);
            return true;
        }
        return false;
    }
    protected override void OnDestroy() 
    {
        base.OnDestroy();
    }

    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
        
        if (m_currentHealth > 0)
        {
            // Aspect, breath and persistent damage share the one-second sound gate; WaitForSFX
            // reopens it.
            if (!damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type)))
            {
                damagedByEffect = true;
                Invoke("WaitForSFX", 1.0f);
                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
            {
                PlayHurtSFX();
            }
            else if (a_type == DamageType.DAMAGE_Spell)
            {
                // Random.Range in [0,1]: about 30% of spell hits play the hurt sound.
                if (Random.Range(0.0f, 1.0f) > 0.7 )
                {
                    PlayHurtSFX();
                }
            }
        }
        else if(m_currentHealth <= 0)
        {
            if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type))
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
        }
    }
    private void WaitForSFX()
    {
        damagedByEffect = false;
    }

    private void PlayHurtSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt);
    }

    protected override void Ragdoll(Vector3 a_momentum) 
    {
        base.Ragdoll(a_momentum);
        // Removes the AI so it no longer drives the ragdolled body.
        Destroy(GetComponent<AI_SuicideGrunt>());
    }
}
