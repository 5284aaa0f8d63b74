/*
 * A grunt enemy whose stats come from inspector values and whose melee attack blows up the Barrel
 * components on its child rigidbodies. MeleeAttack enters pre-swing and starts a coroutine. The
 * coroutine waits until that state ends plus PARRY_TIME, then deals each barrel its full health in
 * damage with this grunt as the source. On death the barrels are disarmed instead. TakeDamage
 * picks hurt sounds by damage type, and Ragdoll removes the AI and marks the backpack as a dynamic
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SuicideGrunt : Enemy
{
    public int m_eMaxHealth;
    public int m_eMaxEnergy;
    public int m_eMeleePower;
    public int m_eRangedPower;
    public int m_eMeleeSpeed;
    public int m_eRangedSpeed;
    public float m_eKnockbackTime;


    protected override void Start()
    {
        base.Start();
        m_characterArchetype = CharacterArchetype.TYPE_Grunt;

        // Only health goes through ScaleHealth; the other stats are copied as they are, and
        // current health and mana start full.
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

        // Objects whose name contains "Fast" get a different primary colour.
        if (transform.gameObject.name.Contains("Fast")) transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", new Color(0.16078432f, 0.32156864f, 0.3372549f));
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void MeleeAttack()
    {
        base.MeleeAttack();
        // The yell plays before the weapon check, so it plays even when the attack stops there.
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SuicideGrountYell);

        // Quick sanity check:
        if (m_equippedMelee == null) { return; }

        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
        StartCoroutine("SwingMelee");
    }

    IEnumerator SwingMelee()
    {
        // Waits frame by frame until the state machine leaves pre-swing.
        while (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
        {
            yield return null;
        }

        yield return new WaitForSeconds(PARRY_TIME);
        foreach (var _rigid in transform.GetComponentsInChildren<Rigidbody>())
        {
            var _barrel = _rigid.GetComponent<Barrel>();
            if (_barrel != null)
            {
                // Sets the source first so the barrel records this grunt as the one that caused
                // its destruction.
                _barrel.Source = this;
                _barrel.TakeDamage(_barrel.m_health, Vector3.zero, this);
            }

        }
    }

    public override bool Killed(Vector3 a_momentum)
    {
        // Sound and disarming happen only when the base class reports the kill.
        if (base.Killed(a_momentum))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath);

            foreach (var mine in transform.GetComponentsInChildren<Rigidbody>())
            {
                var minescpt = mine.GetComponent<Barrel>();
                if (minescpt != null)
                {
                    minescpt.DisarmBomb();
                }
            }
            return true;
        }
        return false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Set by the first aspect, breath or persistent hit and cleared by WaitForSFX 1 s later.
    /// During that second, such hits skip the effect branch and its sounds.
    /// </summary>
    private bool m_damagedByEffect = false;

    public override void TakeDamage(System.Object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        if (m_currentHealth > 0)
        {
            if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect ||
                a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
            {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1.0f);
                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch ||
                a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
            {
                PlayHurtSFX();
            }
            else if (a_type == DamageType.DAMAGE_Spell && UnityEngine.Random.Range(0.0f, 1.0f) > 0.7)
            {
                PlayHurtSFX();
            }
        }
        else if (m_currentHealth <= 0)
        {
            if (a_type == DamageType.DAMAGE_GenericAspect ||
                a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
        }
    }

    private void WaitForSFX()
    {
        m_damagedByEffect = false;
    }


    private void PlayHurtSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt);
    }


    protected override void Ragdoll(Vector3 a_momentum)
    {
        base.Ragdoll(a_momentum);

        //get rid of all unnecessary scripts:
        Destroy(GetComponent<AI_SuicideGrunt>());

        //mark the backpack as a dynamic object:
        foreach (var rigid in GetComponentsInChildren<Rigidbody>())
        {
            if (rigid.name.Equals("BackPack"))
            {
                rigid.tag = "DynamicObject";
            }
        }
    }
}
