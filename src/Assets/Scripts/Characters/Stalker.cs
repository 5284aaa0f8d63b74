/*
 * Sets up a Stalker enemy by copying inspector stats into the base character at Start, and gives
 * it three attacks: a projectile throw, a dash and a magnet. Each attack changes the character
 * state machine and starts a named coroutine that waits on state transitions. StopAttacks halts
 * all three coroutines by name and restores the collision layer and gravity. The dash moves the
 * Stalker to the IgnoreCharacters layer and sphere-casts between successive positions to damage
 * enemy-faction characters. TakeDamage chooses hurt sounds by damage type, limiting effect-damage
 * sounds to one per second.
 */
using UnityEngine;
using System.Collections;

public class Stalker : Enemy
{
    /// <summary>
    /// Inspector values copied into the base character fields in Start; health goes through
    /// ScaleHealth.
    /// </summary>
    public float m_eDashTime = 0;
    public int m_eMaxHealth = 0;
    public int m_eMaxEnergy = 0;
    public int m_eMeleePower = 0;
    public int m_eRangedPower = 0;
    public int m_eMeleeSpeed = 0;
    public int m_eRangedSpeed = 0;
    public float m_eKnockbackTime = 0;

    public GameObject m_projectile;
    public Transform m_castPoint;

    public float m_castRange = 0;
    /// <summary>
    /// Projectiles per throw; the loop runs while i &lt; count, so 2.5 gives 3.
    /// </summary>
    public float m_projectileCount = 0;

    /// <summary>
    /// Gravity recorded at Start so it can be restored after MagnetAttack zeroes it.
    /// </summary>
    private float m_standardGravity = 0;
    /// <summary>
    /// Point 8 units ahead of the collider centre in the dash direction, used as the origin for
    /// dash hit checks.
    /// </summary>
    private Vector3 m_offset;

    /// <summary>
    /// Set for one second after an effect-type hit so that repeated ticks don't replay the hurt
    /// sounds.
    /// </summary>
    private bool m_damagedByEffect;
    /// <summary>
    /// Interruptible dash sound, destroyed whenever another attack starts, the attacks stop or the
    /// Stalker dies.
    /// </summary>
    private AudioSource m_clipStalkerDash;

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
        m_dashTime = m_eDashTime;

        m_offset = Vector3.zero;

        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Staff);
        EquipSpell((Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject));
        // Read after base.Start so the value is the movement's configured gravity.
        m_standardGravity = m_movement.m_gravity;
    }

    public void DashAttack()
    {
        // With no melee weapon equipped it returns before any state change or coroutine.
        base.MeleeAttack();
        if (m_equippedMelee == null)
        {
            return;
        }
        Destroy(m_clipStalkerDash);
        m_clipStalkerDash = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_StalkerDashAttack);

        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashAttackPreDash);
        // Started by name so that StopCoroutine("SwingDash") in StopAttacks can halt it.
        StartCoroutine("SwingDash");
    }

    public override void MeleeAttack()
    {
        base.MeleeAttack();
        if (m_equippedMelee == null)
        {
            return;
        }
        Destroy(m_clipStalkerDash);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_StalkerThrowAttack, PARRY_TIME);
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
        StartCoroutine("SwingMelee");
    }

    public void MagnetAttack()
    {
        Destroy(m_clipStalkerDash);
        // Gravity stays zero until the Magnet coroutine sees the attack end or StopAttacks runs.
        m_movement.m_gravity = 0.0f;
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeMagnet);
        StartCoroutine("Magnet");
    }

    public override void StopAttacks()
    {
        Destroy(m_clipStalkerDash);
        StopCoroutine("SwingDash");
        StopCoroutine("SwingMelee");
        StopCoroutine("Magnet");
        gameObject.layer = Layer.Enemies;
        // Resets the layer and gravity in case a dash or magnet was cut short before its coroutine
        // restored them.
        m_movement.m_gravity = m_standardGravity;
    }

    IEnumerator Magnet()
    {
        while (StateMachine.IsAttacking)
        {
            yield return null;
        }
        m_movement.m_gravity = m_standardGravity;
    }

    IEnumerator SwingMelee()
    {
        while (StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
        {
            yield return null;
        }
        // Waits out the pre-swing first; this delay and the spacing between shots shrink as
        // MoveSpeedModifier grows, so doubling it halves both.
        yield return new WaitForSeconds(MANA_REGEN_RATE / m_movement.MoveSpeedModifier);

        float _angle = PARRY_COUNTER_TIME;
        float _delay = MANA_REGEN_RATE;

        for (int i = 0; i < m_projectileCount; ++i)
        {
            // Each projectile's y component grows by PARRY_TIME over the previous one, fanning
            // successive shots.
            Vector3 _direction = new Vector3((int)m_forwardDirection, _angle, 0).normalized;
            // Spawned at the cast point with z forced to 0.
            GameObject _projectile = (Instantiate(m_equippedSpell.Projectile, new Vector3(m_castPoint.position.x, m_castPoint.position.y, 0), Quaternion.identity * m_equippedSpell.Projectile.transform.rotation) as GameObject);
            _projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, _direction, m_equippedSpell.Projectile);
            ParticleManager.SpawnStalkerSlashParticle(m_castPoint.position);

            yield return new WaitForSeconds(_delay / m_movement.MoveSpeedModifier);
            _angle += PARRY_TIME;
        }
        yield return null;
    }

    IEnumerator SwingDash()
    {
        while (StateMachine.IsAttacking && StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_DashAttackPreDash)
        {
            yield return null;
        }
        
        // The layer switch lasts for the dash and is reverted at the end or by StopAttacks.
        gameObject.layer = Layer.IgnoreCharacters;

        if (Forward == ForwardDirection.FORWARD_Right)
        {
            m_offset = new Vector3(8, 0, 0);
            ParticleManager.SpawnPlayerDashRightParticle(transform.position);
        }
        else
        {
            m_offset = new Vector3(-8, 0, 0);
            ParticleManager.SpawnPlayerDashLeftParticle(transform.position);
        }

        // prevPos starts at the current probe point, so the first sweep covers only the first
        // frame's movement.
        Vector3 prevPos = collider.bounds.center + m_offset;

        while (StateMachine.IsAttacking && StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_DashAttackPostDash)
        {
            // Hits count only in the DashAttack state; prevPos updates after each check so every
            // frame sweeps just its own movement.
            if (StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_DashAttack)
            {
                CheckDashHits(prevPos);
                prevPos = collider.bounds.center + m_offset;
            }
            yield return null;
        }

        gameObject.layer = Layer.Enemies;
    }

    void CheckDashHits(Vector3 prevPos)
    {
        // Two sphere casts of radius 3 start at the current probe point: the first sweeps back to
        // prevPos and the second sweeps an equal distance further ahead.
        Vector3 moveVector = prevPos - (collider.bounds.center + m_offset);
        RaycastHit[] hits = Physics.SphereCastAll(collider.bounds.center + m_offset, 3, moveVector.normalized, moveVector.magnitude);
        for (int i = hits.Length - 1; i >= 0; --i)
        {
            Character c = hits[i].transform.GetComponent<Character>();
            if (c != null && FactionManager.IsEnemy(this, c))
            {
                // Knockback points from the Stalker to the victim, scaled by the weapon's
                // LaunchFactor.
                Vector3 momentum = (hits[i].transform.position - transform.position).normalized * m_equippedMelee.LaunchFactor;
                ParticleManager.SpawnStalkerSlashParticle(c.collider.bounds.center);
                DealMeleeDamage(c, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, momentum, GetTotalMeleeSpeed());
            }
        }

        moveVector = collider.bounds.center + m_offset - prevPos;
        hits = Physics.SphereCastAll(collider.bounds.center + m_offset, 3, moveVector.normalized, moveVector.magnitude);
        for (int i = hits.Length - 1; i >= 0; --i)
        {
            Character c = hits[i].transform.GetComponent<Character>();
            if (c != null && FactionManager.IsEnemy(this, c))
            {
                Vector3 momentum = (hits[i].transform.position - transform.position).normalized * m_equippedMelee.LaunchFactor;
                ParticleManager.SpawnStalkerSlashParticle(c.collider.bounds.center);
                DealMeleeDamage(c, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, momentum, GetTotalMeleeSpeed());
            }
        }
    }

    protected override void Ragdoll(Vector3 _momentum)
    {
        base.Ragdoll(_momentum);
        // The AI component is removed so it stops driving a ragdolled body.
        Destroy(GetComponent<AI_Stalker>());
    }

    public override void TakeDamage(System.Object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        if( m_currentHealth > 0 )
        {
            // Aspect, breath and persistent damage play hurt plus smack only while the flag is
            // clear; the flag clears after 1 second via WaitForSFX.
            if( !m_damagedByEffect && ( a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant() ) )
            {
                m_damagedByEffect = true;
                Invoke( "WaitForSFX", 1 );

                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else
            {
                if(a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch ||
                    a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
                {
                    PlayHurtSFX();
                }
                else if( a_type == DamageType.DAMAGE_Spell)
                {
                    // Spell hits play the hurt sound about 30% of the time; jump-pad damage plays
                    // nothing.
                    if (Random.Range(0.0f, 1.0f) > 0.7)
                        PlayHurtSFX();
                }
                else if (a_type == DamageType.DAMAGE_JumpPad)
                {
                }
            }
        }
        else if( m_currentHealth <= 0 )
        {
            // Fatal effect damage plays only the smack; other fatal hits leave sound to Killed.
            if( a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant() )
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
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_StalkerHurt);
    }

    public override bool Killed(Vector3 a_momentum)
    {
        // The dash sound is cut and the death sound played only when the base call reports the
        // kill.
        if( base.Killed(a_momentum) )
        {
            Destroy(m_clipStalkerDash);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_StalkerDeath);

            return true;
        }
        return false;
    }
}
