/*
 * Implements the alchemist enemy that AI_Alchemist drives: Start copies inspector stats into the
 * base character, and the class supplies the hide, unhide and throw actions. Hide enters
 * STATE_Hide, and a coroutine waits for that state to end before SetHidden(true) turns off the
 * controller, renderer, colliders and hand particles; Unhide turns them back on at once. CastSpell
 * starts the Attack coroutine, which waits for the swing state and then throws m_projectile or
 * casts the equipped spell, aborting if the alchemist is hit first. TakeDamage adds hurt sounds
 * and a pot-kill achievement.
 */
using UnityEngine;
using System.Collections;

public class Alchemist : Enemy
{
    /// <summary>
    /// Awake defaults m_alchType to TYPE_Fire; the field is protected, so derived classes can
    /// change it.
    /// </summary>
    public enum AlchemistType : int
    {
        TYPE_Invalid = 0,
        TYPE_Fire,
        TYPE_Lightning,
        TYPE_Ice,
        TYPE_Max,
    }

    #region Variables
    /// <summary>
    /// Start copies these into the base stats; only max health passes through ScaleHealth.
    /// </summary>
    [SerializeField] public float m_eDashTime;
    [SerializeField] public int m_eMaxHealth;
    [SerializeField] public int m_eMaxEnergy;
    [SerializeField] public int m_eMeleePower;
    [SerializeField] public int m_eRangedPower;
    [SerializeField] public int m_eMeleeSpeed;
    [SerializeField] public int m_eRangedSpeed;

    [SerializeField] public float m_eKnockbackTime = 0;

    /// <summary>
    /// This is null until SetThrowType runs, and it is instantiated for each throw only when no
    /// spell is equipped.
    /// </summary>
    protected GameObject m_projectile;
    [SerializeField] public Transform m_throwOrigin;
    [SerializeField] public float m_throwSpeed;

    private SkinnedMeshRenderer m_renderer = null;
    private CharacterController m_controller = null;
    private EnemyHead m_headBox = null;
    private EnemyLaunchCollider m_ChildCollider = null;

    /// <summary>
    /// This flag limits the effect-damage hurt sound to once per second; WaitForSFX clears it.
    /// </summary>
    private bool m_damagedByEffect = false;
    /// <summary>
    /// This is set in Start only when an AI_Alchemist component is present, so SetHidden and Killed
    /// check it for null.
    /// </summary>
    protected AI_Alchemist m_ai;

    protected AlchemistType m_alchType;
    #endregion Variables

    #region Main Methods

    #region Initialization

    protected override void Awake()
    {
        base.Awake();
        m_alchType = AlchemistType.TYPE_Fire;
        // This needs an animation state named hide on this object.
        m_hideLength = animation["hide"].length;
        m_renderer = GetComponentInChildren<SkinnedMeshRenderer>();
        m_controller = GetComponent<CharacterController>();
        m_headBox = GetComponentInChildren<EnemyHead>();
        m_ChildCollider = GetComponentInChildren<EnemyLaunchCollider>();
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
        m_dashTime = m_eDashTime;
        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
        // A spell is equipped only for fire alchemists on level number 9 or higher, which sends
        // Attack down its spell branch.
        if(m_gameManager.LevelNum >= 9 && m_alchType == AlchemistType.TYPE_Fire)
        {
            EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
        }
        if(transform.GetComponent<AI_Alchemist>() != null)
        {
            m_ai = transform.GetComponent<AI_Alchemist>();
        }
    }
    #endregion Initialization

    #region Skills
    /// <summary>
    /// AI_Alchemist passes the target's bounds center as a_direction, and Attack treats it as a
    /// point by subtracting the throw origin from it.
    /// </summary>
    public override void CastSpell(Vector3 a_direction)
    {
        base.CastSpell(a_direction);

        if(m_equippedMelee == null)
            return;

        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
        // The coroutine is started by name so that StopAttacks can stop it with
        // StopCoroutine("Attack").
        StartCoroutine("Attack", a_direction);
    }
    public void Hide()
    {
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hide);
        StartCoroutine(Hiding());
        // The poof-out sound is delayed by PARRY_RECOVER_TIME seconds instead of playing when the
        // hide starts.
        Invoke("PlayPoofOutSFX", PARRY_RECOVER_TIME);


    }
    public void Unhide()
    {
        // Unlike Hide, this restores visibility at once without waiting on any state.
        SetHidden(false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistAttack);
    }
    private IEnumerator Attack(Vector3 a_target)
    {
        yield return new WaitForSeconds(0.31958333f);
        if(EquippedSpell == null)
        {
            // The projectile is parented at the throw origin so it stays at the hand until
            // release.
            GameObject _thrownObject = Instantiate(m_projectile) as GameObject;
            _thrownObject.transform.parent = m_throwOrigin;
            _thrownObject.transform.localPosition = Vector3.zero;

            // The projectile prefab must carry a WormSpit component.
            _thrownObject.GetComponent<WormSpit>().Caster = this;

            // This polls each frame until the swing state begins; if the alchemist is hit first,
            // the held projectile is destroyed so nothing is left behind.
            while(m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
            {
                if(m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit)
                {
                    Destroy(_thrownObject);
                    yield break;
                }
                
                yield return null;
            }

            // After a short wait into the swing, one more hit check can still cancel the throw.
            yield return new WaitForSeconds(0.06f);
                        
            if(m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit)
            {
                Destroy(_thrownObject);
                yield break;
            }

            // Unparenting lets the projectile travel in world space.
            _thrownObject.transform.parent = null;


            // For a target at (10,0,0) and a collider center at (0,0,0), the direction is (1,0,0),
            // launched at m_throwSpeed.
            _thrownObject.GetComponent<WormSpit>().LaunchSpit((a_target - _thrownObject.collider.bounds.center).normalized, m_throwSpeed, true, 1);

            yield return new WaitForSeconds(MANA_REGEN_RATE);
            // The collider is enabled only after MANA_REGEN_RATE seconds of flight.
            _thrownObject.collider.enabled = true;

        }
        else
        {
            while(m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
            {
                if(m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit)
                {
                    yield break;
                }

                yield return null;
            }

            yield return new WaitForSeconds(0.06f);

            if(m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit)
            {
                yield break;
            }

            // The spell branch uses the same wait and hit checks, then spawns at the throw origin
            // aimed from ZeroZ of that position toward the target.
            SpawnSpell(m_throwOrigin.position, (a_target - DravalixMath.ZeroZ(m_throwOrigin.position)).normalized);
        }
    }
    #endregion Skills

    #region Alchemist Specific
    IEnumerator Hiding()
    {
        // This shares its condition with AI_Alchemist.Hiding, so the AI reaches Hidden in the same
        // frame the body disappears.
        while(StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hide)
        {
            yield return null;
        }

        SetHidden(true);
    }

    /// <summary>
    /// This relies on the components cached in Awake, so any that are missing fail here. The
    /// object's own collider stays enabled, and the poof spawns at its center in both directions.
    /// </summary>
    public virtual void SetHidden(bool a_isHidden)
    {
        // Character
        m_controller.enabled = !a_isHidden;
        m_renderer.enabled = !a_isHidden;
        m_headBox.collider.enabled = !a_isHidden;
        m_ChildCollider.collider.enabled = !a_isHidden;
        m_ChildCollider.enabled = !a_isHidden;

        // The DifficultyLevel >= 7 check matches the tiers in which AI_Alchemist enables the hand
        // particles.
        if(m_ai != null && m_ai.HandParticles != null && DifficultyLevel >= 7)
        {
            for(int i = 0; i < m_ai.HandParticles.Length; i++)
            {
                m_ai.HandParticles[i].SetActive(!a_isHidden);
            }
        }

        ParticleManager.SpawnEnemyPoofParticle(this.collider.bounds.center);
    }
    #endregion Alchemist Specific

    #region Utility
    public void SetThrowType(ProjectileType a_projectile)
    {
        // Resources.Load returns null for a path that does not exist, and so does the as cast for
        // a non-GameObject asset.
        GameObject _bomb = Resources.Load(ProjectileTypeExtensions.ResourcePath(a_projectile)) as GameObject;

        m_projectile = _bomb;
    }

    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
        // Effect damage (aspect, breath or persistent types) while the cooldown is off plays a
        // hurt and smack sound and starts the cooldown. Effect damage during the cooldown matches
        // neither list below and stays silent.
        if(m_currentHealth > 0)
        {
            if(!m_damagedByEffect && ((a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath) || a_type.IsPersistant()))
            {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1.0f); // Set a cool down for how often they can say "Ugh"
                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else
            {
                if(a_type == DamageType.DAMAGE_Spell)
                {
                    // This is about a 40% chance of a hurt sound for spell damage.
                    if(Random.Range(0f, 1.0f) > 0.6)
                    {
                        PlayHurtSFX();
                    }
                }
                else if(a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
                {
                    // This is about a 70% chance for melee-like hits.
                    if(Random.Range(0f, 1.0f) > 0.3)
                    {
                        PlayHurtSFX();
                    }
                }
            }
        }
        else if(m_currentHealth <= 0)
        {
            if(a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
            {
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            if(a_type == DamageType.DAMAGE_Pot)
            {
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_KILL_ALCH_WITH_POT);
            }
        }
    }

    public override void StopAttacks()
    {
        base.StopAttacks();
        // Stopping by name works only because CastSpell started the coroutine with its string
        // name.
        StopCoroutine("Attack");
    }

    private void WaitForSFX()
    {
        m_damagedByEffect = false;
    }

    private void PlayHurtSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistHurt);
    }

    public override bool Killed(Vector3 a_momentum)
    {
        // The sounds and particle cleanup run only when the base reports a kill, and its result is
        // passed through.
        if(base.Killed(a_momentum))
        {
            if(m_ai != null && m_ai.HandParticles != null)
            {
                for(int i = 0; i < m_ai.HandParticles.Length; ++i)
                {
                    ParticleManager.KillParticleTrail(m_ai.HandParticles[i]);
                }
            }
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistDeath);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hide invokes this by name, so renaming it breaks the delayed call.
    /// </summary>
    private void PlayPoofOutSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofOut);
    }
    #endregion Utility

    #endregion Main Methods

    #region Getters & Setters
    public AlchemistType AlchType { get { return m_alchType; } }

    #endregion Getters & Setters
}
