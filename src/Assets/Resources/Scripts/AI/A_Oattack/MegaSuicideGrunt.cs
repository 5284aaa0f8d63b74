/*
 * Drives a grunt enemy that carries barrel bombs as child rigidbodies. Start copies the inspector
 * stats into the base character, passing health through ScaleHealth, and equips a staff. A melee
 * attack moves the state machine into pre-swing and starts SwingMelee, which waits out that state
 * and then sets off every carried Barrel; Killed disarms them instead. TakeDamage handles
 * explosions itself, without the base method, and otherwise picks hurt sounds for hits from the
 * Player.
 */
using UnityEngine;
using System.Collections;
// ReSharper disable once CheckNamespace
public class MegaSuicideGrunt : Enemy
{
    #region Inspector
    public int m_eMaxHealth;
    public int m_eMaxEnergy;
    public int m_eMeleePower;
    public int m_eRangedPower;
    public int m_eMeleeSpeed;
    public int m_eRangedSpeed;
    public float m_eKnockbackTime;
    #endregion

    /// <summary>
    /// Set when an effect-type hit plays its hurt sound and cleared by WaitForSFX one second later,
    /// so damage over time gives at most one such sound per second.
    /// </summary>
    bool m_damagedByEffect;

    protected override void Start()
    {
        base.Start();
        m_characterArchetype = CharacterArchetype.TYPE_Grunt;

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
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void MeleeAttack()
    {
        base.MeleeAttack();

        // The yell plays even when no melee weapon is equipped and the attack goes no further.
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SuicideGrountYell);
        if (m_equippedMelee == null)
        {
            return;
        }
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
        StartCoroutine("SwingMelee");
    }

    IEnumerator SwingMelee()
    {
        // Waits for the pre-swing state to end, whatever state follows it, before the PARRY_TIME
        // delay.
        while (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
        {
            yield return null;
        }

        yield return new WaitForSeconds(PARRY_TIME);
        
        Rigidbody[] _childRigidbodies = transform.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody _rigid in _childRigidbodies)
        {
            Barrel _barrel = _rigid.GetComponent<Barrel>();
            if (_barrel != null)
            {
                _barrel.Source = this;
                // Dealing damage equal to the barrel's own current health takes it to zero, with
                // this grunt recorded as the source.
                _barrel.TakeDamage(_barrel.m_health, Vector3.zero, this);
            }
        }
    }

    public override bool Killed(Vector3 a_momentum)
    {
        // Barrels are disarmed only when the base reports the kill; a false result leaves them
        // armed and plays no death sound.
        if (base.Killed(a_momentum))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath);
            Rigidbody[] _childRigidbodies = transform.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody _rigid in _childRigidbodies)
            {
                Barrel _barrel = _rigid.GetComponent<Barrel>();
                if (_barrel != null)
                {
                    _barrel.DisarmBomb();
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

    protected override void Ragdoll(Vector3 a_momentum)
    {
        base.Ragdoll(a_momentum);
        // Removing the AI component stops it from driving the body once it is a ragdoll.
        Destroy(GetComponent<AI_SuicideGrunt>());
    }
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        // Explosions never reach base.TakeDamage: health and hit time are written directly, and
        // neither branch checks for death here.
        if (a_type == DamageType.DAMAGE_Explosion)
        {
            // 10% chance to actually blow away
            if (Random.Range(0.0f, 1.0f) > 0.9f)
            {
                // The incoming momentum is replaced with a fixed launch. If Forward casts to 1,
                // (3,1,0) normalizes to about (0.949,0.316,0), and scaling by 75 gives about
                // (71.2,23.7,0).
                a_momentum = (Vector3.right * (int)Forward * 3.0f + Vector3.up).normalized;
                a_momentum *= 75.0f;
                m_currentHealth -= a_damageAmount;
                m_hitTime = a_hitTime;
                m_movement.LaunchForce = a_momentum;
                m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Knockback);
            }
            // spazz out
            else
            {
                m_currentHealth -= a_damageAmount;
                m_hitTime = a_hitTime;
                // Unlike the other branch, the launch force uses the explosion's own momentum and
                // the state is not changed.
                m_movement.LaunchForce = a_momentum;
            }
            
        }
        else
        {
            // Base runs first so the health checks below see this hit already applied.
            base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

            // Hurt sounds are chosen only for Player sources; other sources get only the base
            // handling.
            if (a_damageSource is Player)
            {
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
                             a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot ||
                             a_type == DamageType.DAMAGE_BalorShockwave)
                    {
                        PlayHurtSFX();
                    }
                    else if (a_type == DamageType.DAMAGE_Spell)
                    {
                        // Roughly a 30 percent chance, so spells only sometimes trigger the hurt
                        // sound.
                        if (Random.Range(0.0f, 1.0f) > 0.7)
                        {
                            PlayHurtSFX();
                        }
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
        }
	}
    void WaitForSFX()
    {
        m_damagedByEffect = false;
    }
    void PlayHurtSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt);
    }
}
