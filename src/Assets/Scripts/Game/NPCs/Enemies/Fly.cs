/*
 * A fly enemy that copies its stats from inspector values, attacks with a straight dash paced by
 * its state machine, and plays type-specific sounds when hurt or killed. MeleeAttack enters
 * wind-up, while QuickAttack goes straight to the swing. Both start SwingMelee, which runs while
 * the state stays in wind-up or swing, raycasts along the body each frame, deals damage and moves
 * to post-swing. The AI steers using HitCharacter, Colliding and LookDirection. LookDirection and
 * Colliding rely on references fetched in Start.
 */
using UnityEngine;
using System.Collections;

public class Fly : Enemy
{
    // Create vairables for storing stats.
    public int m_eMaxHealth;
    /// <summary>
    /// These inspector stats are copied into the base character fields in Start; only health is
    /// passed through ScaleHealth.
    /// </summary>
    public int m_eMaxEnergy;
    public int m_eMeleePower;
    public int m_eRangedPower;
    public int m_eMeleeSpeed;
    public int m_eRangedSpeed;
    public float m_eKnockbackTime;

    // fly's trail
    private TrailRenderer m_flyTrailRenderer;
    private TriggerTaggedCounter m_triggerCounter;
    /// <summary>
    /// Stays true for one second after an effect hurt sound, so repeated aspect, breath or
    /// persistent damage does not replay it on every tick.
    /// </summary>
    public bool m_damagedByEffect;

    // These spines will combine to create the look direction of the fly
    private Transform m_spine1;
    private Transform m_spine2;
    /// <summary>
    /// Set when a swing damages an enemy character, and cleared at the start of each swing.
    /// </summary>
    private bool m_hitCharacter;
    public bool HitCharacter { get { return m_hitCharacter; } }

    /// <summary>
    /// True while at least one object carrying the counter's tag is inside the child trigger.
    /// </summary>
    public bool Colliding { get { return m_triggerCounter.Count > 0; } }

    public Vector3 LookDirection
    {
        get
        {
            // Points from spine1 to spine2 in the XY plane, so it follows the animated body rather
            // than the transform. Normalizing gives zero if both joints share the same XY.
            return new Vector3(
                        m_spine2.position.x - m_spine1.position.x,
                        m_spine2.position.y - m_spine1.position.y,
                        0.0f).normalized;

        }
    }

    // Use this for stats initialization
    protected override void Start()
    {
        base.Start();
        // Set stats.
        m_characterArchetype = CharacterArchetype.TYPE_Fly;
        // Health is scaled and starts full; mana also starts full.
        m_maxHealth = ScaleHealth(m_eMaxHealth);
        m_currentHealth = m_maxHealth;
        m_maxMana = m_eMaxEnergy;
        m_currentMana = m_maxMana;
        m_meleePower = m_eMeleePower;
        m_rangedPower = m_eRangedPower;
        m_meleeSpeed = m_eMeleeSpeed;
        m_rangedSpeed = m_eRangedSpeed;
        m_knockbackTime = m_eKnockbackTime;

        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);

        m_spine1 = transform.Find("joints/Hips/spine1");
        m_spine2 = transform.Find("joints/Hips/spine1/spine2");
        
        m_flyTrailRenderer = GetComponent<TrailRenderer>();
        m_triggerCounter = GetComponentInChildren<TriggerTaggedCounter>();
    }

    /// <summary>
    /// Turns off every collider on this object and its children, then turns them all back on after
    /// a_time seconds via Invoke. FlyLovebug uses this on freshly spawned flies.
    /// </summary>
    public void DelayedEnable(float a_time)
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();
        foreach (Collider col in colliders)
        {
            col.enabled = false;
        }

        Invoke("DelayedEnableInvoke", a_time);
    }

    private void DelayedEnableInvoke()
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();
        foreach (Collider col in colliders)
        {
            col.enabled = true;
        }
    }

    public override void MeleeAttack()
    {
        base.MeleeAttack();

        if (m_equippedMelee == null)
        {
            return;
        }

        // Wind-up comes first. SwingMelee waits through it and begins hit checks only once the
        // state machine moves to the single-attack state.
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);

        StartCoroutine("SwingMelee");
    }

    /// <summary>
    /// Like MeleeAttack, but it enters the swing at once without a wind-up; AI_Fly uses it to chain
    /// attacks.
    /// </summary>
    public void QuickAttack()
    {
        base.MeleeAttack();

        if (m_equippedMelee == null)
        {
            return;
        }

        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack);
        
        StartCoroutine("SwingMelee");
    }

    /// <summary>
    /// StopCoroutine by string only stops coroutines started by the same string, which matches how
    /// SwingMelee is started.
    /// </summary>
    public override void StopAttacks()
    {
        StopCoroutine("SwingMelee");
        if (m_flyTrailRenderer != null)
        {
            m_flyTrailRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Lets the fly pass through OneWay objects, other enemies and enemy-layer CleanUp objects by
    /// ignoring collisions between each of them and its own collider. For enemies and CleanUp
    /// objects, pairs where either collider is disabled are skipped.
    /// </summary>
    public override void EnterModule(Module a_Module)
    {
        GameObject[] oneWays = GameObject.FindGameObjectsWithTag("OneWay");
        for (int ii = oneWays.Length - 1; ii >= 0; ii--)
        {
            Physics.IgnoreCollision(collider, oneWays[ii].collider);
        }

        GameObject[] fellowEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int ii = fellowEnemies.Length - 1; ii >= 0; ii--)
        {
            if (fellowEnemies[ii] != gameObject && fellowEnemies[ii].collider != null &&
                collider.enabled && fellowEnemies[ii].collider.enabled)
            {
                Physics.IgnoreCollision(collider, fellowEnemies[ii].collider, true);
            }
        }

        GameObject[] cleanups = GameObject.FindGameObjectsWithTag("CleanUp");
        for (int ii = cleanups.Length - 1; ii >= 0; ii--)
        {
            if (cleanups[ii] != gameObject && cleanups[ii].layer == Layer.Enemies && cleanups[ii].collider != null &&
                collider.enabled && cleanups[ii].collider.enabled)
            {
                Physics.IgnoreCollision(collider, cleanups[ii].collider, true);
            }
        }

        base.EnterModule(a_Module);
    }

    /// <summary>
    /// During the swing, plays the attack sound once, shows the trail and raycasts 3.5 units along
    /// LookDirection. A hit enemy takes damage with momentum pushed away from the fly. Same-side
    /// enemy-layer characters and OneWay surfaces are passed through, and any other hit ends the
    /// swing.
    /// </summary>
    IEnumerator SwingMelee()
    {
        bool hasPlayedSound = false;
        m_hitCharacter = false;

        int _frameCounter = 0;

        while (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
        {
            if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
            {
                if (!hasPlayedSound)
                {
                    if (name.Contains("FlySmall"))
                    {
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlySmallAttack);
                    }
                    else
                    {
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyAttack);
                    }
                    hasPlayedSound = true;
                }
                
                if (m_flyTrailRenderer != null)
                {
                    m_flyTrailRenderer.enabled = true;
                }

                RaycastHit hitInfo;

                

                // The counter must exceed 3, so swing frames 0 to 3 skip the raycast.
                if (_frameCounter > 3 && 
                    Physics.Raycast(transform.position, LookDirection, out hitInfo, 3.5f, Layer.FlyAttackRaycastMask))
                {
                    Character _character = hitInfo.transform.GetComponent<Character>();
                    if (_character != null)
                    {
                        if (FactionManager.IsEnemy(this, _character))
                        {
                            m_hitCharacter = true;

                            // Knockback runs from the fly toward the victim, scaled by the
                            // weapon's launch factor.
                            Vector3 _momentum = (hitInfo.transform.position - transform.position).normalized * m_equippedMelee.LaunchFactor;

                            DealMeleeDamage(_character, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, _momentum, GetTotalMeleeSpeed());

                            if (hitInfo.transform.GetComponent<Enemy>())
                                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPunchHit);
                        }
                        else if (_character.gameObject.layer == Layer.Enemies && _character.collider != null)
                        {
                            // Same-side characters on the enemy layer are flown through without
                            // ending the swing.
                            yield return null;
                            continue;
                        }
                    }

                    if (hitInfo.transform.CompareTag("OneWay"))
                    {
                        yield return null;
                        continue;
                    }

                    // Any other hit moves to post-swing, which ends the loop at its next check.
                    // This includes a damaged enemy, a non-character, or a same-side character off
                    // the enemy layer.
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack);
                    yield return null;
                }

                _frameCounter++;
            }
            yield return null;
        }

        if (m_flyTrailRenderer != null)
        {
            m_flyTrailRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Removes the AI once ragdolled; the AI's OnDestroy then unsubscribes its state handler.
    /// </summary>
    protected override void Ragdoll(Vector3 a_momentum)
    {
        base.Ragdoll(a_momentum);

        Destroy(GetComponent<AI_Fly>());
    }

    // This function is called when taking damage.
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        // After the base applies damage: effect damage plays the hurt and smack sounds at most
        // once per second, and direct hits always play the hurt sound. Spells play it when the
        // roll exceeds 0.7, about 30% of the time. A killing blow from effect damage plays only
        // the smack.
        if (m_currentHealth > 0)
        {
            if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type)))
            {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1);
                
                PlayHitSound();

                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave )
            {
                PlayHitSound();
            }
            else if (a_type == DamageType.DAMAGE_Spell)
            {
                if (Random.Range(0.0f, 1.0f) > 0.7)
                {
                    PlayHitSound();
                }
            }
            else if (a_type == DamageType.DAMAGE_JumpPad)
            {
            }
        }
        else if (m_currentHealth <= 0)
        {
            if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type))
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
        }
    }

    void WaitForSFX()
    {
        m_damagedByEffect = false;
    }

    /// <summary>
    /// Plays a death sound only when the base reports the kill, picking the small variant by object
    /// name.
    /// </summary>
    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            if (name.Contains("FlySmall"))
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SmallFlyDeath);
            }
            else
            {
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyDeath);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Empty override, so this call never moves a fly.
    /// </summary>
    public override void MoveToOptimalPosition(Vector3 a_position, Direction a_oldDirection = Direction.DIRECTION_None)
    {
        
    }

    /// <summary>
    /// Picks the hurt sound by enemy type; any other type plays nothing.
    /// </summary>
    private void PlayHitSound()
    {
        switch (m_type)
        {
            case EnemyType.ENEMY_SmallFly:
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SmallFlyHurt);
                break;

            case EnemyType.ENEMY_Fly:
            case EnemyType.ENEMY_SpitFly:
            case EnemyType.ENEMY_FireFly:
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyHurt);
                break;

            default:break;
        }
    }
}
