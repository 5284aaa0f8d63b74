/*
 * Sets up a fly enemy that spits a fan of spell projectiles. Start copies the inspector stats into
 * the base character, finds two spine joints for LookDirection and picks the start or upgraded
 * spell by difficulty. CastSpell enters pre-swing and starts Spit, which waits for that state to
 * end and then fires m_projectileAmount projectiles. TakeDamage adds hurt sounds on top of the
 * base handling, and the AI_SpitFly component is removed on ragdoll or destroy.
 */
using UnityEngine;
using System.Collections;
// ReSharper disable once CheckNamespace
public class SpitFly : Enemy
{
    #region Inspector
    public int m_eMaxHealth;
    public int m_eMaxEnergy;
    public int m_eMeleePower;
    public int m_eRangedPower;
    public int m_eMeleeSpeed;
    public int m_eRangedSpeed;
    public float m_eKnockbackTime;
    /// <summary>
    /// Number of projectiles per spit, spread 2 degrees apart around the cast direction.
    /// </summary>
    public int m_projectileAmount = 1;

    public GameObject m_spellUpgrade;
    public GameObject m_spitCastPoint;
    public float m_spitSpeed;
    #endregion

    /// <summary>
    /// Throttles effect hurt sounds: set on an effect hit and cleared by WaitForSFX after one
    /// second.
    /// </summary>
    bool m_damagedByEffect;
    Transform m_spine1;
    Transform m_spine2;

    public Vector3 LookDirection
    {
        get
        {
            // Points from spine1 to spine2 in the xy plane, normalized; both joints are found in
            // Start, so this needs Start to have run.
            return new Vector3(m_spine2.position.x - m_spine1.position.x, m_spine2.position.y - m_spine1.position.y, 0).normalized;
        }
    }
	
    protected override void Start()
    {
        base.Start();
        m_characterArchetype = CharacterArchetype.TYPE_Fly;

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
        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Staff);
        // Difficulty 5 and above uses the upgraded spell; the rotation still comes from the start
        // spell's prefab.
        if (m_difficultyLevel < 5)
        {
            EquipSpell((GameObject)Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation), true);
        }
        else
        {
            EquipSpell((GameObject)Instantiate(m_spellUpgrade, Vector3.zero, m_startSpell.transform.rotation), true);
        }
    }

    public override void CastSpell(Vector3 a_direction)
    {
        base.CastSpell(a_direction);
        if (m_equippedMelee == null)
        {
            return;
        }
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
        StartCoroutine("Spit", a_direction);
    }

    public override void StopAttacks()
    {
        // Stops Spit by the same name it was started with.
        StopCoroutine("Spit");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Destroy(GetComponent<AI_SpitFly>());
    }

    IEnumerator Spit(Vector3 a_direction)
    {
        while (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
        {
            yield return null;
        }

        // Spit sound
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpitFlyAttack);

        // Traced: 3 projectiles give a correction of 1, a start of -4 and angles of -2, 0 and 2.
        // One projectile fires at 0, and 2 fire at -2 and 0. Zero fires nothing, though the sound
        // still plays.
        int _angleCorrection = Mathf.FloorToInt(m_projectileAmount / 2);
        float _angle = -2.0f * _angleCorrection - 2.0f;

        for (int i = 0; i < m_projectileAmount; i++)
        {
            _angle += 2.0f;
            var _spitDirection = Quaternion.AngleAxis(_angle, Vector3.forward) * a_direction;

            GameObject _projectile = (GameObject)Instantiate(m_equippedSpell.Projectile, new Vector3(m_spitCastPoint.transform.position.x, m_spitCastPoint.transform.position.y, 0), Quaternion.identity * m_equippedSpell.Projectile.transform.rotation);
            // Each projectile gets this fly as caster, the equipped spell's type and its own
            // rotated direction.
            _projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, _spitDirection, m_equippedSpell.Projectile, null, null);
        }
    }
    public override void EnterModule(Module a_Module)
    {
        // Ignores collision with every object tagged OneWay that exists when a module is entered,
        // so the fly passes through one-way platforms; objects spawned later are not covered.
        GameObject[] oneWays = GameObject.FindGameObjectsWithTag("OneWay");
        foreach (var item in oneWays)
        {
            Physics.IgnoreCollision(collider, item.collider);
        }
        base.EnterModule(a_Module);
    }
    protected override void Ragdoll(Vector3 a_momentum)
    {
        base.Ragdoll(a_momentum);
        Destroy(GetComponent<AI_SpitFly>());
    }
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {

        // Unlike the grunt's version, hurt sounds here play for damage from any source.
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        if (m_currentHealth > 0)
        {
            // Effect types play the hurt and smack sounds at most once per second; melee-like hits
            // always play the hurt sound; spells do so about 30 percent of the time.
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
                if (Random.Range(0.0f, 1.0f) > 0.7)
                {
                    PlayHurtSFX();
                }
            }
        }
        else if (m_currentHealth <= 0)
        {
            // Only effect-type damage makes a sound once health is at zero or below.
            if (a_type == DamageType.DAMAGE_GenericAspect ||
                a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
        }
    }
    void WaitForSFX()
    {
        m_damagedByEffect = false;
    }
    void PlayHurtSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyHurt);
    }

    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FlyDeath);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Left empty, so the base positioning is not run when this fly is asked to move to an optimal
    /// position.
    /// </summary>
    public override void MoveToOptimalPosition(Vector3 a_position, Direction a_oldDirection = Direction.DIRECTION_None)
    {
    }
}
