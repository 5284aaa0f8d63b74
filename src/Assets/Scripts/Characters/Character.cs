/*
 * Each character keeps its own combat state: health with a layer of armour, mana that refills over
 * time, a stagger meter and timed ailments. Awake creates a CharacterStateMachine, and every
 * Update runs it first, then ticks invulnerability, stagger, mana and ailments. No derived stat is
 * stored. Each getter reads the equipped Weapon or Spell, the consumed StatBoosts (5% a point),
 * the active WeaponAttachments and the active Aspects, so new gear or boosts count from the next
 * read. A hit goes through the attacker's DealMeleeDamage or DealSpellDamage, which scale it, into
 * the target's TakeDamage, which drains armour, then health, then calls Die or changes state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The base of every hero and enemy: health, armour, mana and stagger, the stats that gear and
// aspects add up, equipment, status effects, and the state machine that plays it all out.
public class Character : MonoBehaviour
{
    // The value is used as a sign along the x axis
    public enum ForwardDirection
    {
        /// <summary>
        /// DealMeleeDamage casts this to int and multiplies it by the target's x offset from the
        /// attacker, so Left must stay -1 and Right +1.
        /// </summary>
        FORWARD_Left = -1,
        FORWARD_Right = 1,
    }

    /// <summary>
    /// Die reads this: only a TYPE_Player character skips Ragdoll when it dies.
    /// </summary>
    public enum CharacterType
    {
        TYPE_Player,
        TYPE_Enemy,
    }

    /// <summary>
    /// Stored in m_characterArchetype and returned by Archetype; nothing in this class branches on
    /// it.
    /// </summary>
    public enum CharacterArchetype
    {
        TYPE_Player,
        TYPE_Grunt,
        TYPE_Fly,
        TYPE_Worm,
    }

    // Same value as FactionManager.PlayerOneFaction, the side allies of the players are put on
    public enum FactionType
    {
        FACTION_Player = 1,
    }

    /// <summary>
    /// Base of GetTotalParryWindowTime. Attachments add their ParryWindowModifier to it.
    /// </summary>
    protected const float PARRY_TIME = 0.2f;
    protected const float PARRY_RECOVER_TIME = 0.8f;
    protected const float PARRY_COUNTER_TIME = 0.5f;
    /// <summary>
    /// Seconds per mana point with no ManaRegen boosts and no attachment modifiers.
    /// </summary>
    public const float MANA_REGEN_RATE = 0.1f;

    /// <summary>
    /// Each aspect array holds three entries, but GetActiveAspects reads only the first
    /// m_*AspectSlots of them. Awake sets every slot count to 1.
    /// </summary>
    private const int ASPECT_ARRAY_SIZE = 3;
    /// <summary>
    /// Health is counted in hundredths of a heart. m_maxHealth starts at one heart, and each
    /// MaxHealth boost point adds 100.
    /// </summary>
    private const int HEALTH_PER_HEART = 100;
    /// <summary>
    /// With this, GetTotalMaxHealth caps health at 100 * 7 * 2 = 1400 (two rows), or 700 for
    /// Hanuman.
    /// </summary>
    private const int HEARTS_PER_ROW = 7;
    /// <summary>
    /// Each MaxMana boost point adds 10 to GetTotalMaxMana. ConsumeStatBoost also fills the new
    /// mana.
    /// </summary>
    private const int MANA_PER_BOOST = 10;
    /// <summary>
    /// Each stat point adds 5% of the base. For example, base 20 with 4 points gives 20 + round(20
    /// * 0.05 * 4) = 24.
    /// </summary>
    private const float PERCENT_PER_STAT = 0.05f;
    /// <summary>
    /// Each melee speed point takes 2.5% off attack times. For example, 10 points give a 0.25
    /// speed-up, so the time scale is 0.75.
    /// </summary>
    private const float SPEED_PER_MELEE_SPEED = 0.025f;
    /// <summary>
    /// Floor of GetAttackTimeScale. However many speed-ups stack, an attack never takes less than a
    /// quarter of its base time.
    /// </summary>
    private const float MIN_ATTACK_TIME_SCALE = 0.25f;
    /// <summary>
    /// Base seconds of invulnerability. Update adds each active attachment's
    /// InvulnerableTimeModifier to it every frame.
    /// </summary>
    private const float INVULNERABLE_TIME = 1.0f;
    /// <summary>
    /// Applied once per LyssaPlayerBuff component on the object. It shortens attack times in
    /// GetAttackTimeScale and raises move speed in UpdateStatusEffects.
    /// </summary>
    private const float LYSSA_BUFF_SPEED = 0.05f;
    /// <summary>
    /// Dash time multiplier from an aspect whose IncreasedDashLength is true. GetTotalDashTime
    /// applies it only once, even if several aspects qualify.
    /// </summary>
    private const float LOKI_DASH_TIME_SCALE = 1.5f;
    /// <summary>
    /// Seconds the material stays white in DoFlashColor before its base colour comes back.
    /// </summary>
    private const float FLASH_COLOR_TIME = 0.1f;

    public GameObject m_startWeapon;
    public GameObject m_startSpell;
    /// <summary>
    /// Parent of the blind particle (falling back to the ailment spawn point) and of the Lyssa
    /// mark.
    /// </summary>
    public Transform m_headPoint;
    /// <summary>
    /// Parent of a weapon made by EquipMeleeWeapon and of the Lyssa weapon particle; when null, the
    /// weapon goes under the character's own transform.
    /// </summary>
    public Transform m_weaponEquipPoint;
    /// <summary>
    /// Full stagger meter. Start fills it, and Update refills it when a stagger ends.
    /// </summary>
    public int m_maxStagger = 100;
    /// <summary>
    /// Despite the name, this is a duration. A staggered character stays staggered for this many
    /// seconds before Update refills the meter.
    /// </summary>
    public float m_staggerRegenRate = 3.0f;

    /// <summary>
    /// Found by tag in Awake and may stay null. ConsumeSpirit checks it before use.
    /// </summary>
    protected GameManager m_gameManager;
    protected CharacterStateMachine m_stateMachine;
    protected Movement m_movement;
    protected Material m_material;
    protected string m_name;
    protected CharacterType m_characterType;
    protected CharacterArchetype m_characterArchetype;
    protected ForwardDirection m_forwardDirection = ForwardDirection.FORWARD_Right;
    /// <summary>
    /// Starts neutral. Egg and other callers set it through the Faction property.
    /// </summary>
    protected int m_factionNumber = FactionManager.NeutralFaction;

    protected Weapon m_equippedMelee;
    protected Spell m_equippedSpell;
    protected Breath m_equippedBreath;
    protected GameObject m_breathObject;

    protected bool m_wasLaunched;
    protected Character m_wasLaunchedBy;
    /// <summary>
    /// Set only when the damage source is a Player, or a SpellMovement whose Caster is a Player.
    /// Die copies it to an Enemy's KilledBy.
    /// </summary>
    protected Player m_lastDamageTakenBy;

    protected int m_currentHealth;
    protected int m_maxHealth = HEALTH_PER_HEART;
    /// <summary>
    /// A separate pool that absorbs damage before m_currentHealth in TakeDamage and AdjustHealth.
    /// </summary>
    protected int m_currentArmorHealth;
    protected int m_currentMana;
    protected int m_maxMana;
    protected bool m_isStaggered;
    protected int m_currentStagger;
    protected Color m_staggerColor = Color.yellow;
    /// <summary>
    /// Set to 1.5 when the meter breaks in TakeStaggerDamage and back to 1 when Update ends the
    /// stagger.
    /// </summary>
    protected float m_staggerDamageMultiplier = 1.0f;

    protected int m_meleePower;
    protected int m_rangedPower;
    protected int m_meleeSpeed;
    protected int m_rangedSpeed;
    protected int m_knockbackBoost;
    protected int m_luck;
    protected int m_rangedLifetime;

    protected float m_dashTime = 0.25f;
    protected float m_endOfDashRecover = 0.05f;
    protected int m_currentDashNum;
    protected float m_knockbackTime = 0.5f;
    protected float m_hitTime = 0.5f;
    protected float m_hideLength = 1.0f;
    protected float m_unhideLength = 1.0f;
    protected bool m_resistsFlinching;
    protected bool m_resistsExternalMovementForces;
    protected bool m_magnetic = true;
    protected Vector3 m_comboFinishHitDirection;

    protected int m_weaponAspectSlots;
    protected int m_playerAspectSlots;
    protected int m_spellAspectSlots;
    protected Aspect[] m_weaponAspects;
    protected Aspect[] m_playerAspects;
    protected Aspect[] m_spellAspects;
    /// <summary>
    /// Used by GetActiveAspects in place of all slotted aspects while m_aspectBuffsEnabled is
    /// false. It may be null.
    /// </summary>
    protected Aspect m_eventAspect;
    protected bool m_aspectBuffsEnabled = true;
    protected List<Spirit> m_consumedSpirits;
    /// <summary>
    /// When false, GetActiveAttachments returns an empty list, so the weapon's own attachments are
    /// switched off along with the spirits.
    /// </summary>
    protected bool m_spiritBuffsEnabled = true;

    protected Color m_primaryColor = Color.white;
    protected Color m_secondaryColor = Color.white;
    protected Color m_baseOutlineColor = Color.black;
    protected float m_baseOutlineSize;
    protected float m_baseOutlineAlpha = 1.0f;
    protected Color m_baseTextureColor = Color.white;
    protected float m_baseTextureEmissiveAmount;
    protected Color m_invulnerableOutlineColor = Color.white;
    protected Transform m_ailmentParticleSpawnPoint;
    protected GameObject m_minimapIcon;

    protected string m_customAnimationName;
    protected float m_customAnimationTime;

    protected bool m_isBoss;
    protected bool m_isMad;
    protected bool m_isConfused;
    protected bool m_isBlind;
    protected bool m_isFrozen;
    protected float m_frozenDamageModifier = 1.0f;
    protected bool m_isInvulnerable;
    protected float m_invulnerableTimer;
    protected bool m_ownsAShield;
    /// <summary>
    /// Set once by Killed. It blocks any further TakeDamage and makes later Killed calls return
    /// false.
    /// </summary>
    protected bool m_pendingDeath;
    protected bool m_shamashFireDOTActive;

    private Character m_leader;
    private List<StatBoost> m_consumedStatBoosts;
    private CharacterParticleRelease m_particleRelease;
    private int m_currentJumpNum;
    private bool m_wasParried;
    private bool m_isShielded;
    private bool m_isBeingEatenByShark;
    private bool m_customAnimationSpread;
    /// <summary>
    /// Climbs toward 1 while a power attack charges. UpdateStatusEffects resets it to the base once
    /// the character is neither charging nor power attacking.
    /// </summary>
    private float m_powerChargeAmount = Weapon.BASE_CHARGE_AMOUNT;
    /// <summary>
    /// Last frame's value, so UpdateStatusEffects starts the immune effect only on the frame
    /// charging begins.
    /// </summary>
    private bool m_wasPowerCharging;
    /// <summary>
    /// Last frame's InSlowDescent value, so the sound and particle play only when the descent
    /// begins.
    /// </summary>
    private bool m_wasInSlowDescent;
    private bool m_ragdolled;
    private float m_staggerTimer;
    private float m_manaRegenTimer;

    private bool m_isSlow;
    private float m_slowModifier = 1.0f;
    private float m_slowTimer;
    private float m_blindTimer;
    private GameObject m_blindParticle;
    private float m_madTimer;
    private bool m_effectedByDOT;
    private float m_fireDOTTimer;
    private float m_fireDOTTickTimer;
    private float m_fireDOTRate;
    private int m_fireDOTDamage;

    private HachimanSpellBuff m_hachimanSpellBuff;
    private HachimanWeaponBuff m_hachimanWeaponBuff;
    private GameObject m_lyssaEffectParticle;
    private GameObject m_lyssaBuffParticle;
    private List<ShivaDamageTrigger> m_shivaTriggers;
    private GameObject m_enemyShivaAura;
    /// <summary>
    /// Counts how many Shiva auras overlap this enemy. The visual stays until the last one calls
    /// RemoveEnemyShivaEffect.
    /// </summary>
    private int m_enemyShivaAuraCount;
    private GameObject m_spikeImmunityParticle;

    protected virtual void Awake()
    {
        // FindGameObjectWithTag returns null when no object has the tag, and m_gameManager then
        // stays null.
        GameObject _gameManagerObject = GameObject.FindGameObjectWithTag("GameManager");
        if (_gameManagerObject != null)
        {
            m_gameManager = _gameManagerObject.GetComponent<GameManager>();
        }

        m_movement = GetComponent<Movement>();
        // Built in Awake so that Start, Update and subclass code can rely on it. Update,
        // TakeDamage and the ailment methods still check for null.
        m_stateMachine = new CharacterStateMachine(this);

        // The arrays below hold three aspects, but only one slot of each kind counts at first.
        m_weaponAspectSlots = 1;
        m_playerAspectSlots = 1;
        m_spellAspectSlots = 1;
        m_weaponAspects = new Aspect[ASPECT_ARRAY_SIZE];
        m_playerAspects = new Aspect[ASPECT_ARRAY_SIZE];
        m_spellAspects = new Aspect[ASPECT_ARRAY_SIZE];
        m_consumedSpirits = new List<Spirit>();
        m_consumedStatBoosts = new List<StatBoost>();
        m_shivaTriggers = new List<ShivaDamageTrigger>();

        // Ailment particles hang off the child tagged EffectSpawnPoint, made here when the body has none
        foreach (Transform _child in GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren also returns this object's own transform. The first tagged
            // transform found wins.
            if (_child.CompareTag("EffectSpawnPoint"))
            {
                m_ailmentParticleSpawnPoint = _child;
                break;
            }
        }
        // With no tagged child, an empty one is made at the character's origin, so every ailment
        // particle has a parent.
        if (m_ailmentParticleSpawnPoint == null)
        {
            GameObject _spawnPoint = new GameObject("AilmentParticleSpawnPoint");
            _spawnPoint.tag = "EffectSpawnPoint";
            _spawnPoint.transform.parent = transform;
            _spawnPoint.transform.localPosition = Vector3.zero;
            m_ailmentParticleSpawnPoint = _spawnPoint.transform;
        }
        // CharacterParticleRelease is the coroutine host for every ailment effect. One is added
        // when missing and tied to this character before any effect can start.
        m_particleRelease = m_ailmentParticleSpawnPoint.GetComponent<CharacterParticleRelease>();
        if (m_particleRelease == null)
        {
            m_particleRelease = m_ailmentParticleSpawnPoint.gameObject.AddComponent<CharacterParticleRelease>();
        }
        m_particleRelease.Initialize(this);
    }

    // A character starts whole; subclasses set their own values after this
    protected virtual void Start()
    {
        // Uses the total, so any boosts already consumed count. Awake has created the boost list
        // by now, and SumStatBoosts would treat a missing list as 0 anyway.
        m_currentHealth = GetTotalMaxHealth();
        m_currentMana = GetTotalMaxMana();
        m_currentStagger = m_maxStagger;
        m_powerChargeAmount = Weapon.BASE_CHARGE_AMOUNT;
    }

    protected virtual void Update()
    {
        if (m_stateMachine != null)
        {
            // Runs before the timers below, so states see this frame's flags before they expire.
            m_stateMachine.UpdateState();
        }

        // Invulnerability after a hit wears off
        if (m_isInvulnerable)
        {
            m_invulnerableTimer += Time.deltaTime;
            float _invulnerableTime = INVULNERABLE_TIME;
            // The duration is rebuilt every frame, so adding or removing an attachment
            // mid-invulnerability changes when it ends.
            foreach (WeaponAttachment _attachment in GetActiveAttachments())
            {
                _invulnerableTime += _attachment.InvulnerableTimeModifier();
            }
            if (m_invulnerableTimer >= _invulnerableTime)
            {
                m_isInvulnerable = false;
                m_invulnerableTimer = 0.0f;
                if (m_material != null)
                {
                    // Restores the normal outline once invulnerability ends.
                    m_material.SetColor("_OutlineColor", m_baseOutlineColor);
                }
            }
        }

        // A staggered character stays open for m_staggerRegenRate seconds, then its stagger refills
        if (m_isStaggered)
        {
            // The timer counts up only while staggered. The else branch clears it, so each stagger
            // gets the full m_staggerRegenRate.
            m_staggerTimer += Time.deltaTime;
            if (m_staggerTimer >= m_staggerRegenRate)
            {
                m_isStaggered = false;
                m_staggerTimer = 0.0f;
                m_currentStagger = m_maxStagger;
                m_staggerDamageMultiplier = 1.0f;
                if (m_material != null)
                {
                    m_material.SetColor("_OutlineColor", m_baseOutlineColor);
                }
            }
        }
        else
        {
            m_staggerTimer = 0.0f;
        }

        // Mana comes back one point every MANA_REGEN_RATE seconds, faster with spirits and boosts
        if (m_currentMana < GetTotalMaxMana())
        {
            // For example, ManaRegen boosts totalling 5 give 0.1 / (1 + 0.5) ≈ 0.067 seconds per
            // point. Each attachment's ManaRegenModifier then scales the interval, so a modifier
            // below 1 speeds regeneration up.
            float _regenInterval = MANA_REGEN_RATE / (1.0f + 0.1f * SumStatBoosts(a_boost => a_boost.ManaRegenBoost()));
            foreach (WeaponAttachment _attachment in GetActiveAttachments())
            {
                _regenInterval *= _attachment.ManaRegenModifier();
            }
            m_manaRegenTimer += Time.deltaTime;
            // A zero or negative interval would divide by zero below, so in that case no mana is
            // given.
            if (_regenInterval > 0.0f && m_manaRegenTimer >= _regenInterval)
            {
                // A long frame may earn several points at once. For example, a 0.2-second frame at
                // 0.067 seconds per point gives 3 points, and the remainder stays in the timer.
                int _points = Mathf.FloorToInt(m_manaRegenTimer / _regenInterval);
                m_manaRegenTimer -= _points * _regenInterval;
                m_currentMana = Mathf.Min(GetTotalMaxMana(), m_currentMana + _points);
            }
        }
        else
        {
            // Full mana does not bank time. After spending mana, regeneration starts from a fresh
            // interval.
            m_manaRegenTimer = 0.0f;
        }

        UpdateStatusEffects();
    }

    protected virtual void OnDestroy()
    {
        RemoveAllShivaPlayerEffects();
        if (m_enemyShivaAura != null)
        {
            Destroy(m_enemyShivaAura);
        }
        if (m_blindParticle != null)
        {
            Destroy(m_blindParticle);
        }
    }

    //-------------------------------------------------------------------------------
    // Combat
    //-------------------------------------------------------------------------------

    // Armour takes the damage before health; a hit with momentum launches, any other hit flinches
    public virtual void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount = 0, Vector3 a_momentum = default(Vector3), float a_hitTime = 0.0f, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        // A dying or invulnerable character ignores the whole hit, including knockback and flinch.
        if (m_pendingDeath || m_isInvulnerable)
        {
            return;
        }

        Player _attacker = a_damageSource as Player;
        // Spell hits arrive with the SpellMovement as source, so the caster is looked up to credit
        // the kill and the stats.
        if (_attacker == null && a_damageSource is SpellMovement)
        {
            _attacker = (a_damageSource as SpellMovement).Caster as Player;
        }
        if (_attacker != null)
        {
            m_lastDamageTakenBy = _attacker;
        }

        if (a_damageAmount > 0)
        {
            // The run summary's damage stats of the hero who dealt it
            if (_attacker != null)
            {
                // PlayerNum is 1-based, so the stats index is PlayerNum - 1. Dealt damage is
                // capped at what the target had left. For example, a 100 hit on 30 health plus 20
                // armour records 50 dealt and 100 as the highest.
                GameStats.SetDamageDealt(_attacker.PlayerNum - 1, Mathf.Min(m_currentHealth + m_currentArmorHealth, a_damageAmount));
                GameStats.SetHighestDamage(_attacker.PlayerNum - 1, a_damageAmount);
            }
            int _damageLeft = a_damageAmount;
            if (m_currentArmorHealth > 0)
            {
                // Armour absorbs first. For example, 20 armour and a 50 hit leave 0 armour and
                // take 30 from health. Health may go below zero here.
                int _absorbed = Mathf.Min(m_currentArmorHealth, _damageLeft);
                m_currentArmorHealth -= _absorbed;
                _damageLeft -= _absorbed;
            }
            m_currentHealth -= _damageLeft;
        }

        if (a_hitTime > 0.0f)
        {
            // Only a positive a_hitTime replaces m_hitTime. The new value also stays for later
            // hits that pass 0.
            m_hitTime = a_hitTime;
        }

        // Checked even when a_damageAmount is 0, so a character already at or below zero health
        // dies on any hit.
        if (m_currentHealth <= 0)
        {
            Die(a_momentum);
            return;
        }

        if (m_movement == null || m_stateMachine == null)
        {
            return;
        }

        // A character that resists external forces gets no knockback from momentum. Its hit falls
        // through to the flinch test instead.
        if (!a_momentum.Equals(Vector3.zero) && !m_resistsExternalMovementForces)
        {
            m_movement.LaunchForce = a_momentum;
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Knockback);
        }
        else if (!m_resistsFlinching)
        {
            // A character without a CharacterController counts as grounded, so a_causeFlinch
            // decides for it.
            bool _grounded = m_movement.Controller == null || m_movement.Controller.isGrounded;
            if ((_grounded && a_causeFlinch) || (!_grounded && a_causeAirFlinch))
            {
                m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hit);
            }
        }
    }

    // Aspects, spirits, the weapon and the Hachiman buff work on a melee hit before the target takes it
    public virtual void DealMeleeDamage(Character a_damageTarget, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        if (a_damageTarget == null)
        {
            return;
        }

        // Snapshot of the unmodified damage. Every aspect and the from-behind bonus work from it,
        // while a_damageAmount collects the changes by ref.
        int _baseDamage = a_damageAmount;
        List<Aspect> _weaponAspects = GetActiveAspects(m_weaponAspects, m_weaponAspectSlots);
        foreach (Aspect _aspect in _weaponAspects)
        {
            _aspect.WeaponHit(a_damageTarget, this, _baseDamage, ref a_damageAmount);
        }
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            _aspect.DamageBuff(this, _baseDamage, ref a_damageAmount);
        }

        // Spirits add damage, more when striking from behind
        bool _fromBehind = (int)a_damageTarget.Forward * (a_damageTarget.transform.position.x - transform.position.x) > 0.0f;
        // The target is struck from behind when its facing sign times (target x - attacker x) is
        // positive. For example, a target facing right (+1) at x 5 with the attacker at x 3 gives
        // +2.
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            a_damageAmount += _attachment.GetDamageBoost(this);
            if (_fromBehind)
            {
                // The order sets the result. Additions come first, then the crit and Hachiman
                // doublings. For example, base 10, +2 from an attachment and a 0.5 from-behind
                // bonus make 17; a crit makes 34, and the Hachiman buff makes 68.
                a_damageAmount += Mathf.RoundToInt(_baseDamage * _attachment.DamageBoostFromBehind());
            }
            _attachment.OnWeaponHit(this, a_damageTarget);
        }

        if (m_equippedMelee != null)
        {
            m_equippedMelee.WeaponHit(this, a_damageTarget);
            m_equippedMelee.MakeEnemyBleed(this, a_damageTarget);
            // Random.Range with floats can return 1.0, so a crit chance of 1 or more always crits,
            // and 0 never does.
            if (Random.Range(0.0f, 1.0f) < m_equippedMelee.GetCritChance(this))
            {
                a_damageAmount *= 2;
            }
        }

        // Hachiman: a spell hit doubles melee damage for a while
        if (m_hachimanWeaponBuff != null)
        {
            a_damageAmount *= 2;
        }

        // The target may die inside this call. The after-damage aspects below still run, and they
        // get the final amount, not the base.
        a_damageTarget.TakeDamage(this, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        foreach (Aspect _aspect in _weaponAspects)
        {
            _aspect.WeaponHitAfterDamage(a_damageTarget, this, _baseDamage, ref a_damageAmount);
        }
    }

    // Spirits and the weapon work on a spell hit; the spell itself is the damage source
    public virtual void DealSpellDamage(SpellMovement a_spell, DamageType a_type, GameObject a_hitObject, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        // Uses GetComponent on the hit object itself, so a Character on a parent or child object
        // takes no spell damage here.
        Character _target = a_hitObject != null ? a_hitObject.GetComponent<Character>() : null;
        if (_target == null)
        {
            return;
        }

        int _baseDamage = a_damageAmount;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            a_damageAmount += _attachment.GetSpellDamageBoost(this);
            // The mana boost is read from the caster's current mana when the spell lands, not when
            // it was cast.
            a_damageAmount += _attachment.GetManaDamageBoost(m_currentMana);
            _attachment.OnSpellHit(this, _target);
        }

        if (m_equippedMelee != null)
        {
            // The weapon's modifier is worked out from the base spell damage, so attachment
            // bonuses do not feed into it.
            a_damageAmount += m_equippedMelee.GetSpellDamageModifier(_baseDamage);
        }

        // Hachiman: a melee hit doubles spell damage for a while
        if (m_hachimanSpellBuff != null)
        {
            a_damageAmount *= 2;
        }

        // The spell, not this character, is the source, and TakeDamage credits the caster through
        // SpellMovement.Caster.
        _target.TakeDamage(a_spell, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
    }

    // A mad or confused character hurts itself instead of attacking (a_damage is negative)
    protected virtual void DealConfusionDamage(int a_damage)
    {
        // AdjustHealth takes the loss from armour first and calls Die when health reaches zero.
        AdjustHealth(a_damage);
        FlashColor();
    }

    public void TakeStaggerDamage(Character a_source, int a_staggerAmount)
    {
        // While staggered, further stagger is ignored until Update refills the meter.
        if (m_isStaggered)
        {
            return;
        }

        // For example, with a 100 meter, hits of 40 leave 60, then 20, then -20. The last is
        // clamped to 0, and the character becomes staggered.
        m_currentStagger -= a_staggerAmount;
        if (m_currentStagger <= 0)
        {
            m_currentStagger = 0;
            m_isStaggered = true;
            m_staggerTimer = 0.0f;
            m_staggerDamageMultiplier = 1.5f;
            if (m_material != null)
            {
                m_material.SetColor("_OutlineColor", m_staggerColor);
            }
        }
    }

    // The first call ends the character's life and returns true; later calls return false
    public virtual bool Killed(Vector3 a_momentum)
    {
        if (m_pendingDeath)
        {
            return false;
        }

        m_pendingDeath = true;
        // Health is forced to 0 even when death came from somewhere other than damage.
        m_currentHealth = 0;

        StopAttacks();

        // Clearing the flags stops UpdateStatusEffects from ticking fire or other timers on a
        // dying character. The timers themselves keep their values.
        m_isFrozen = false;
        m_isMad = false;
        m_isConfused = false;
        m_isBlind = false;
        m_isSlow = false;
        m_effectedByDOT = false;
        m_shamashFireDOTActive = false;

        if (m_stateMachine != null)
        {
            // The stun is lifted before the state change, so nothing holds the character in the
            // stunned state instead of death.
            m_stateMachine.IsStunned = false;
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Death);
        }

        return true;
    }

    // The body goes limp: no more movement, control or animation, and the rigidbodies take the momentum
    protected virtual void Ragdoll(Vector3 a_momentum)
    {
        // Guards against a second ragdoll, since the components below are destroyed only once.
        if (m_ragdolled)
        {
            return;
        }
        m_ragdolled = true;

        // Destroy takes effect at the end of the frame, so these components still exist for the
        // rest of this one.
        Destroy(GetComponent<Movement>());
        Destroy(GetComponent<CharacterController>());
        Destroy(GetComponent<Animation>());
        if (m_ailmentParticleSpawnPoint != null)
        {
            Destroy(m_ailmentParticleSpawnPoint.gameObject);
        }

        // Every collider in the hierarchy is enabled, so the limbs can collide as they fall.
        foreach (Collider _child in GetComponentsInChildren<Collider>())
        {
            _child.enabled = true;
        }

        foreach (Rigidbody _ragdollPart in GetComponentsInChildren<Rigidbody>())
        {
            _ragdollPart.isKinematic = false;
            _ragdollPart.useGravity = true;
            // Each rigidbody gets the same impulse, a third of the hit's momentum. For example,
            // momentum (30, 15, 0) gives each part (10, 5, 0).
            _ragdollPart.AddForce(a_momentum / 3.0f, ForceMode.Impulse);
        }

        // Removes this component. From the next frame, Update and every stat getter stop for the
        // body.
        Destroy(this);
    }

    public virtual void ParryCounter(Character a_character)
    {
    }

    /// <summary>
    /// Killed and GiveStunEffect call this, so subclasses override it to cancel attacks in
    /// progress. The base does nothing.
    /// </summary>
    public virtual void StopAttacks()
    {
    }

    public virtual void MeleeAttack()
    {
    }

    public virtual void MeleeAttackTwo()
    {
    }

    public virtual void AirMeleeAttack()
    {
    }

    public virtual void SpecialAttack()
    {
    }

    public virtual void CastSpell(Vector3 a_direction)
    {
    }

    public virtual void UseItem()
    {
    }

    // Dashes tell the player aspects (Serket, Shamash...) which way the character dashed
    public virtual void DashLeft()
    {
        // Each active player aspect, or the event aspect while aspect buffs are off, gets the dash
        // direction.
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            _aspect.OnDash(this, ForwardDirection.FORWARD_Left);
        }
    }

    public virtual void DashRight()
    {
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            _aspect.OnDash(this, ForwardDirection.FORWARD_Right);
        }
    }

    // Bosses keep the callback and call it when their show-off is over
    public virtual void CinematicDoneMessage(System.Action a_callback)
    {
    }

    public virtual void EnterModule(Module a_module)
    {
    }

    // Stands the character on the floor below a_position
    public virtual void MoveToOptimalPosition(Vector3 a_position, Direction a_oldDirection = Direction.DIRECTION_None)
    {
        // The ray starts at a_position moved to z = 0 and goes straight down without limit. If it
        // hits nothing, the given height is kept.
        float _yPos = a_position.y;
        RaycastHit _hit;
        if (Physics.Raycast(new Vector3(a_position.x, a_position.y, 0.0f), Vector3.down, out _hit, Mathf.Infinity))
        {
            _yPos = _hit.point.y;
        }
        // Characters are always placed on the z = 0 plane.
        transform.position = new Vector3(a_position.x, _yPos, 0.0f);
    }

    public bool EvadeProjectiles()
    {
        // True as soon as any active attachment evades. With spirit buffs disabled, there are
        // none.
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            if (_attachment.EvadeProjectiles())
            {
                return true;
            }
        }
        return false;
    }

    protected bool DodgeAttack()
    {
        // True as soon as any active aspect dodges.
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            if (_aspect.DodgeAttack())
            {
                return true;
            }
        }
        return false;
    }

    // No flinch with an unwavering spirit, nor during a power attack
    protected bool ImmuneToInvulnerableFlinch()
    {
        // A power attack in progress makes the character immune, whatever its attachments say.
        if (m_stateMachine != null && m_stateMachine.IsPowerAttacking)
        {
            return true;
        }
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            if (_attachment.RemoveInvulnerableFlinch())
            {
                return true;
            }
        }
        return false;
    }

    //-------------------------------------------------------------------------------
    // Health, armour and mana
    //-------------------------------------------------------------------------------

    // Heals up to the total, or takes the loss from armour first
    public void AdjustHealth(int a_amount)
    {
        // Healing is capped at the total max health and never restores armour.
        if (a_amount >= 0)
        {
            m_currentHealth = Mathf.Min(GetTotalMaxHealth(), m_currentHealth + a_amount);
            return;
        }

        int _damageLeft = -a_amount;
        // Negative armour is treated as 0, so it cannot add to the damage. For example, 30 armour
        // and -50 leave 0 armour and take 20 from health.
        int _absorbed = Mathf.Min(Mathf.Max(m_currentArmorHealth, 0), _damageLeft);
        m_currentArmorHealth -= _absorbed;
        _damageLeft -= _absorbed;
        // Unlike TakeDamage, this never leaves health below zero.
        m_currentHealth = Mathf.Max(0, m_currentHealth - _damageLeft);
        if (m_currentHealth <= 0)
        {
            Die(Vector3.zero);
        }
    }

    // Health only, armour untouched
    public void AdjustNonArmoredHealth(int a_amount)
    {
        // Clamped to 0 and the total max health. Reaching zero still kills.
        m_currentHealth = Mathf.Clamp(m_currentHealth + a_amount, 0, GetTotalMaxHealth());
        if (m_currentHealth <= 0)
        {
            Die(Vector3.zero);
        }
    }

    // Armour hearts cover the health hearts, no more of them
    public void AdjustArmoredHealth(int a_amount)
    {
        // Armour is capped at the total max health. For example, 1400 total allows at most 1400
        // armour.
        m_currentArmorHealth = Mathf.Clamp(m_currentArmorHealth + a_amount, 0, GetTotalMaxHealth());
    }

    public void SetHealthTo(int a_health)
    {
        m_currentHealth = Mathf.Clamp(a_health, 0, GetTotalMaxHealth());
    }

    public void SetArmorTo(int a_armor)
    {
        // Only the lower bound is enforced here. Unlike AdjustArmoredHealth, this does not cap
        // armour at max health.
        m_currentArmorHealth = Mathf.Max(0, a_armor);
    }

    // Players ragdoll in their own Killed; an enemy's killer (whose aspects and weapon its death and
    // loot go by) is the hero who hurt it last
    private void Die(Vector3 a_momentum)
    {
        m_currentHealth = 0;
        Enemy _enemy = this as Enemy;
        // The first recorded killer stays. A later call cannot change KilledBy once it is set.
        if (_enemy != null && _enemy.KilledBy == null)
        {
            _enemy.KilledBy = m_lastDamageTakenBy;
        }
        // Killed returns false after the first death, so Ragdoll runs at most once through Die.
        // Players never ragdoll here.
        if (Killed(a_momentum) && m_characterType != CharacterType.TYPE_Player)
        {
            Ragdoll(a_momentum);
        }
    }

    //-------------------------------------------------------------------------------
    // Stats: base values plus stat boosts (5% a point), spirits and aspects
    //-------------------------------------------------------------------------------

    // Two rows of seven hearts at most (PlayerHUD); Hanuman never more than seven
    public virtual int GetTotalMaxHealth()
    {
        // For example, m_maxHealth 300 plus three MaxHealth boost points gives 600, well under the
        // 1400 cap. Boosts beyond the cap stay in the list but add nothing.
        int _cap = HEALTH_PER_HEART * HEARTS_PER_ROW * (this is Hanuman ? 1 : 2);
        return Mathf.Min(_cap, m_maxHealth + HEALTH_PER_HEART * SumStatBoosts(a_boost => a_boost.MaxHealthStatBoost()));
    }

    public int GetTotalMaxMana()
    {
        // Mana has no cap. Each MaxMana boost point adds MANA_PER_BOOST.
        return m_maxMana + MANA_PER_BOOST * SumStatBoosts(a_boost => a_boost.MaxManaStatBoost());
    }

    public int GetBaseMeleePower()
    {
        if (m_equippedMelee == null)
        {
            return 0;
        }
        // No weapon means no melee power. The stat bonus in GetTotalMeleePower then also comes to
        // 0.
        return m_equippedMelee.Damage + m_equippedMelee.GetWeaponDamageBoost();
    }

    public int GetTotalMeleePowerStat()
    {
        return m_meleePower + SumStatBoosts(a_boost => a_boost.MeleePowerStatBoost());
    }

    public virtual int GetTotalMeleePower()
    {
        int _base = GetBaseMeleePower();
        // For example, weapon damage 18 plus a boost of 2 gives base 20; 4 power points then give
        // 20 + round(20 * 0.05 * 4) = 24.
        return _base + Mathf.RoundToInt(_base * PERCENT_PER_STAT * GetTotalMeleePowerStat());
    }

    public int GetBaseSpellPower()
    {
        // No spell means 0 spell power, and the percentage bonus is then also 0.
        return m_equippedSpell != null ? m_equippedSpell.SpellDamage : 0;
    }

    public int GetTotalSpellPowerStat()
    {
        return m_rangedPower + SumStatBoosts(a_boost => a_boost.RangedPowerStatBoost());
    }

    public virtual int GetTotalSpellPower()
    {
        int _base = GetBaseSpellPower();
        return _base + Mathf.RoundToInt(_base * PERCENT_PER_STAT * GetTotalSpellPowerStat());
    }

    public int GetTotalStaggerPowerStat()
    {
        // Stagger power comes from boosts alone, with no base stat field.
        return SumStatBoosts(a_boost => a_boost.StaggerStatBoost());
    }

    public int GetTotalMeleeStagger()
    {
        int _base = m_equippedMelee != null ? m_equippedMelee.StaggerDamage : 0;
        // For example, a weapon stagger of 30 with 2 stagger points gives 30 + round(30 * 0.05 *
        // 2) = 33.
        return _base + Mathf.RoundToInt(_base * PERCENT_PER_STAT * GetTotalStaggerPowerStat());
    }

    public int GetTotalSpellStagger()
    {
        int _base = m_equippedSpell != null ? m_equippedSpell.StaggerDamage : 0;
        return _base + Mathf.RoundToInt(_base * PERCENT_PER_STAT * GetTotalStaggerPowerStat());
    }

    public int GetTotalKnockbackPower()
    {
        int _base = m_equippedMelee != null ? m_equippedMelee.LaunchFactor : 0;
        // Knockback adds the character's own m_knockbackBoost to the boosts before scaling the
        // weapon's LaunchFactor.
        int _stat = m_knockbackBoost + SumStatBoosts(a_boost => a_boost.KnockbackForceStatBoost());
        return _base + Mathf.RoundToInt(_base * PERCENT_PER_STAT * _stat);
    }

    public int GetTotalSpellCost()
    {
        if (m_equippedSpell == null)
        {
            return 0;
        }
        int _cost = m_equippedSpell.ManaCost;
        if (m_equippedMelee != null)
        {
            // For example, a cost of 20 with a 0.25 reduction gives 20 - 5 = 15. A reduction of 1
            // or more makes the spell free, never negative.
            _cost -= Mathf.RoundToInt(_cost * m_equippedMelee.GetSpellCostReduction(this));
        }
        return Mathf.Max(0, _cost);
    }

    public float GetTotalSpellSpeed()
    {
        float _base = m_equippedSpell != null ? m_equippedSpell.Speed : 0.0f;
        // A multiplier, not a rounded bonus. For example, speed 10 with 3 points gives 10 * 1.15 =
        // 11.5.
        return _base * (1.0f + PERCENT_PER_STAT * (m_rangedSpeed + SumStatBoosts(a_boost => a_boost.RangedSpeedStatBoost())));
    }

    public float GetTotalSpellLifetime()
    {
        float _base = m_equippedSpell != null ? m_equippedSpell.Lifetime : 0.0f;
        // Scaled the same way as spell speed, from the spell's own Lifetime.
        return _base * (1.0f + PERCENT_PER_STAT * (m_rangedLifetime + SumStatBoosts(a_boost => a_boost.SpellLifetimeStatBoost())));
    }

    public float GetTotalSpellMagnetAngle()
    {
        // Spirit attachments and spell aspects add their angles. The total is 0 when there are
        // none.
        float _angle = 0.0f;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            _angle += _attachment.SpellMagnetAngle();
        }
        foreach (Aspect _aspect in GetActiveAspects(m_spellAspects, m_spellAspectSlots))
        {
            _angle += _aspect.MagnetAngle();
        }
        return _angle;
    }

    public float GetTotalLuck()
    {
        // Starts from the character's own luck and adds each attachment's and the weapon's bonus.
        float _luck = m_luck;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            _luck += _attachment.LuckIncrease();
        }
        if (m_equippedMelee != null)
        {
            _luck += m_equippedMelee.GetLuckBoost();
        }
        return _luck;
    }

    public float GetTotalBaseMeleeSpeed()
    {
        return m_meleeSpeed + SumStatBoosts(a_boost => a_boost.MeleeSpeedStatBoost());
    }

    // The melee times below shrink with melee speed, spirits and Lyssa buffs
    public virtual float GetTotalSwingSpeed()
    {
        // Every melee timing below is multiplied by the same GetAttackTimeScale, so one speed-up
        // shortens all phases of an attack alike.
        return m_equippedMelee != null ? m_equippedMelee.SwingTime * GetAttackTimeScale() : 0.0f;
    }

    public float GetTotalWindUpSpeed()
    {
        return m_equippedMelee != null ? m_equippedMelee.WindUpTime * GetAttackTimeScale() : 0.0f;
    }

    public float GetTotalFollowUpSpeed()
    {
        return m_equippedMelee != null ? m_equippedMelee.FollowUpTime * GetAttackTimeScale() : 0.0f;
    }

    public virtual float GetTotalMeleeSpeed()
    {
        // The full attack time is the sum of its three phases.
        return GetTotalWindUpSpeed() + GetTotalSwingSpeed() + GetTotalFollowUpSpeed();
    }

    public float GetTotalPowerSwingSpeed()
    {
        // The power swing time depends only on whether the weapon is heavy. With no weapon, the
        // light time is used.
        float _swingTime = Weapon.LIGHT_WEAPON_POWER_SWING_TIME;
        if (m_equippedMelee != null && m_equippedMelee.Swing == Weapon.WeaponSwingType.TYPE_Heavy)
        {
            _swingTime = Weapon.HEAVY_WEAPON_POWER_SWING_TIME;
        }
        return _swingTime * GetAttackTimeScale();
    }

    public float GetTotalMandatoryTime()
    {
        return m_equippedMelee != null ? m_equippedMelee.MandatoryRecoveryTime * GetAttackTimeScale() : 0.0f;
    }

    public float GetTotalInteruptTime()
    {
        return m_equippedMelee != null ? m_equippedMelee.InteruptRecoveryTime * GetAttackTimeScale() : 0.0f;
    }

    public float GetTotalChargeRate()
    {
        // Divided by the time scale, so faster attacks charge faster. For example, a scale of 0.5
        // doubles the charge rate.
        return Weapon.BASE_CHARGE_RATE / GetAttackTimeScale();
    }

    public virtual float GetTotalParryWindowTime()
    {
        // Attachments add to the window, so a negative modifier shortens it.
        float _parryTime = PARRY_TIME;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            _parryTime += _attachment.ParryWindowModifier();
        }
        return _parryTime;
    }

    public float GetTotalDashTime()
    {
        // Attachments multiply the dash time, so their effects compound. For example, 0.25 * 1.2 *
        // 1.5 (Loki) = 0.45 seconds.
        float _dashTime = m_dashTime;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            _dashTime *= _attachment.DashTimeModifier();
        }
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            if (_aspect.IncreasedDashLength())
            {
                _dashTime *= LOKI_DASH_TIME_SCALE;
                break;
            }
        }
        return _dashTime;
    }

    // Whether an aspect (Loki) doubles the dash speed
    public bool GetTotalDashSpeed()
    {
        // Despite the name, this returns a flag, not a speed. GetTotalDashLength doubles the dash
        // speed when it is true.
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            if (_aspect.IncreasedDashSpeed())
            {
                return true;
            }
        }
        return false;
    }

    public float GetTotalDashLength()
    {
        // Length is speed times time. For example, speed 20 doubled to 40 times 0.375 seconds
        // (0.25 * 1.5) gives 15.
        float _dashSpeed = m_movement != null ? m_movement.m_dashSpeed : 0.0f;
        if (GetTotalDashSpeed())
        {
            _dashSpeed *= 2.0f;
        }
        return _dashSpeed * GetTotalDashTime();
    }

    protected int GetTotalDashes()
    {
        // Every character has one dash. Attachments and aspects add more.
        int _dashes = 1;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            _dashes += _attachment.AdditionalDashes();
        }
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            _dashes += _aspect.IncreaseDashes();
        }
        return _dashes;
    }

    public int GetTotalJumps()
    {
        // Every character has one jump. Attachments and aspects add more.
        int _jumps = 1;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            _jumps += _attachment.AdditionalJumps();
        }
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            _jumps += _aspect.IncreasedJumps();
        }
        return _jumps;
    }

    public virtual bool GetSlowedSpellStanceDescent()
    {
        // True when any active player aspect slows the descent in spell stance. InSlowDescent
        // combines this with being airborne.
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            if (_aspect.SlowedSpellStanceDescent())
            {
                return true;
            }
        }
        return false;
    }

    private float GetAttackTimeScale()
    {
        // For example, 8 speed points give 0.2, an attachment adds 0.1 and two Lyssa buffs add
        // 0.1, so the scale is 1 - 0.4 = 0.6.
        float _speedUp = GetTotalBaseMeleeSpeed() * SPEED_PER_MELEE_SPEED;
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            _speedUp += _attachment.MeleeSpeedBuff();
        }
        // Counts LyssaPlayerBuff components, so each stacked buff adds its own 5%.
        _speedUp += LYSSA_BUFF_SPEED * GetComponents<LyssaPlayerBuff>().Length;
        // Clamped so times never fall below a quarter, even with speed-ups worth more than 1.
        return Mathf.Max(MIN_ATTACK_TIME_SCALE, 1.0f - _speedUp);
    }

    private int SumStatBoosts(System.Func<StatBoost, int> a_boostValue)
    {
        // a_boostValue picks one stat from each boost. With no list yet, for example before Awake,
        // the sum is 0.
        int _total = 0;
        if (m_consumedStatBoosts != null)
        {
            foreach (StatBoost _boost in m_consumedStatBoosts)
            {
                _total += a_boostValue(_boost);
            }
        }
        return _total;
    }

    // The weapon's attachments and the consumed spirits, while spirit buffs are on
    private List<WeaponAttachment> GetActiveAttachments()
    {
        // Built fresh on every call, so a new weapon or spirit counts at once. Callers only read
        // it.
        List<WeaponAttachment> _attachments = new List<WeaponAttachment>();
        // Disabling spirit buffs also silences the equipped weapon's own attachments.
        if (!m_spiritBuffsEnabled)
        {
            return _attachments;
        }
        if (m_equippedMelee != null && m_equippedMelee.Attachments != null)
        {
            // Weapon attachments come first, then one attachment per consumed spirit. Null spirits
            // or attachments are skipped.
            _attachments.AddRange(m_equippedMelee.Attachments);
        }
        if (m_consumedSpirits != null)
        {
            foreach (Spirit _spirit in m_consumedSpirits)
            {
                if (_spirit != null && _spirit.Attachment != null)
                {
                    _attachments.Add(_spirit.Attachment);
                }
            }
        }
        return _attachments;
    }

    // The slotted aspects, or the event aspect while aspect buffs are off
    private List<Aspect> GetActiveAspects(Aspect[] a_aspects, int a_slots)
    {
        List<Aspect> _aspects = new List<Aspect>();
        if (m_aspectBuffsEnabled)
        {
            // Reads at most a_slots entries and never past the array. Empty slots are skipped, so
            // the list holds only real aspects.
            for (int i = 0; a_aspects != null && i < a_slots && i < a_aspects.Length; ++i)
            {
                if (a_aspects[i] != null)
                {
                    _aspects.Add(a_aspects[i]);
                }
            }
        }
        else if (m_eventAspect != null)
        {
            // The event aspect stands in only while aspect buffs are off, and only if one was
            // given.
            _aspects.Add(m_eventAspect);
        }
        return _aspects;
    }

    //-------------------------------------------------------------------------------
    // Equipment
    //-------------------------------------------------------------------------------

    // The old weapon drops as a pickup
    public void EquipWeapon(GameObject a_weaponObject, bool a_updatePersistentList)
    {
        // The Weapon may sit on a child of a_weaponObject. Without one, nothing changes.
        Weapon _weapon = a_weaponObject != null ? a_weaponObject.GetComponentInChildren<Weapon>() : null;
        if (_weapon == null)
        {
            return;
        }
        // Re-equipping the current weapon does not unequip it first.
        if (m_equippedMelee != null && m_equippedMelee != _weapon)
        {
            m_equippedMelee.UnequipWeapon();
        }
        // This method does not assign m_equippedMelee. It hands this character to the Weapon's own
        // EquipWeapon.
        _weapon.EquipWeapon(this, a_updatePersistentList);
    }

    // The old spell drops as a scroll
    public void EquipSpell(GameObject a_spellObject, bool a_updatePersistentList = true)
    {
        // As with weapons, the Spell may sit on a child, and a missing one changes nothing.
        Spell _spell = a_spellObject != null ? a_spellObject.GetComponentInChildren<Spell>() : null;
        if (_spell == null)
        {
            return;
        }
        if (m_equippedSpell != null && m_equippedSpell != _spell)
        {
            // The old spell is unequipped only when it differs from the new one.
            m_equippedSpell.UnequipSpell();
        }
        _spell.EquipSpell(this, a_updatePersistentList);
    }

    public virtual void EquipBreath(GameObject a_breathObject, Breath a_breath)
    {
        // Stored as given, with no unequip of a previous breath.
        m_breathObject = a_breathObject;
        m_equippedBreath = a_breath;
    }

    // Enemies fight with a weapon of their own body; one of that type is made when the body has none,
    // hitting with the character's melee power
    protected void EquipMeleeWeapon(Weapon.WeaponType a_type)
    {
        // Reuses a Weapon of that type already in the hierarchy. The first match wins.
        foreach (Weapon _childWeapon in GetComponentsInChildren<Weapon>())
        {
            if (_childWeapon.Type == a_type)
            {
                m_equippedMelee = _childWeapon;
                return;
            }
        }

        GameObject _weaponObject = new GameObject("Weapon");
        _weaponObject.transform.parent = m_weaponEquipPoint != null ? m_weaponEquipPoint : transform;
        _weaponObject.transform.localPosition = Vector3.zero;
        Weapon _weapon = _weaponObject.AddComponent<Weapon>();
        _weapon.m_weaponType = a_type;
        // A melee power of 0 leaves the new Weapon's default damage.
        if (m_meleePower > 0)
        {
            _weapon.m_damage = m_meleePower;
        }
        m_equippedMelee = _weapon;
    }

    // Fires one projectile of the equipped spell
    protected GameObject SpawnSpell(Vector3 a_position, Vector3 a_direction)
    {
        // Without a spell or projectile, no projectile is made and null is returned.
        if (m_equippedSpell == null || m_equippedSpell.Projectile == null)
        {
            return null;
        }

        // A zero direction stays zero after normalizing, so the projectile keeps the prefab's own
        // rotation.
        Vector3 _direction = a_direction.normalized;
        Quaternion _rotation = m_equippedSpell.Projectile.transform.rotation;
        if (_direction != Vector3.zero)
        {
            // The prefab's rotation is applied on top of the look rotation, keeping its offset
            // from the flight direction.
            _rotation = Quaternion.LookRotation(_direction) * _rotation;
        }

        GameObject _projectile = Instantiate(m_equippedSpell.Projectile, a_position, _rotation) as GameObject;
        SpellMovement _spellMovement = _projectile.GetComponent<SpellMovement>();
        if (_spellMovement != null)
        {
            // The caster is passed in, so the projectile's later hits reach DealSpellDamage and
            // credit this character.
            _spellMovement.InitializeProjectile(this, m_equippedSpell.Type, _direction, m_equippedSpell.Projectile);
        }
        return _projectile;
    }

    //-------------------------------------------------------------------------------
    // Aspects, spirits and stat boosts
    //-------------------------------------------------------------------------------

    public void ConsumeSpirit(GameObject a_spiritObject)
    {
        // Only a Spirit on the object itself counts. Without one, nothing is consumed.
        Spirit _spirit = a_spiritObject != null ? a_spiritObject.GetComponent<Spirit>() : null;
        if (_spirit == null)
        {
            return;
        }

        // There is no duplicate check. Consuming the same spirit twice lists it twice, and its
        // attachment then counts twice.
        m_consumedSpirits.Add(_spirit);

        // The spirit is carried from now on, out of the room's objects
        if (m_gameManager != null && m_gameManager.Level != null && m_gameManager.Level.CurrentModule != null)
        {
            // Removed from the room's persistent objects, so it does not come back as a pickup
            // when the module is rebuilt.
            m_gameManager.Level.CurrentModule.UpdatePersistentObjectList(a_spiritObject, false);
        }
        // Parented and deactivated, so the spirit travels with the character while
        // GetActiveAttachments still reads its Attachment.
        a_spiritObject.transform.parent = transform;
        a_spiritObject.SetActive(false);
        // Its pickup is used up (Osiris's room waits for the taken one to be gone)
        Destroy(a_spiritObject.GetComponent<Pickup>());
    }

    // A new heart or mana comes filled
    public void ConsumeStatBoost(StatBoost.BoostType a_type, int a_amount)
    {
        // An amount of 0 or less adds nothing. An unknown type stops the loop at once.
        for (int i = 0; i < a_amount; ++i)
        {
            StatBoost _boost = CreateStatBoost(a_type);
            if (_boost == null)
            {
                return;
            }
            m_consumedStatBoosts.Add(_boost);
            // The new capacity comes filled. For example, 250/300 health plus one heart gives
            // 350/400.
            m_currentHealth = Mathf.Min(GetTotalMaxHealth(), m_currentHealth + HEALTH_PER_HEART * _boost.MaxHealthStatBoost());
            m_currentMana = Mathf.Min(GetTotalMaxMana(), m_currentMana + MANA_PER_BOOST * _boost.MaxManaStatBoost());
        }
    }

    public void RemoveStatBoost(StatBoost.BoostType a_type)
    {
        // Removes only the first boost of that type, so one call undoes one point.
        for (int i = 0; i < m_consumedStatBoosts.Count; ++i)
        {
            if (m_consumedStatBoosts[i].StatBoostType == a_type)
            {
                m_consumedStatBoosts.RemoveAt(i);
                // Current values are clamped down to the new totals but never raised.
                m_currentHealth = Mathf.Min(m_currentHealth, GetTotalMaxHealth());
                m_currentMana = Mathf.Min(m_currentMana, GetTotalMaxMana());
                return;
            }
        }
    }

    private static StatBoost CreateStatBoost(StatBoost.BoostType a_type)
    {
        // Maps each boost type to its class. Any other type gives null, and ConsumeStatBoost then
        // stops.
        switch (a_type)
        {
            case StatBoost.BoostType.BOOST_MaxHealth:
                return new StatBoost_Health();
            case StatBoost.BoostType.BOOST_MaxMana:
                return new StatBoost_Mana();
            case StatBoost.BoostType.BOOST_MeleePower:
                return new StatBoost_MeleePower();
            case StatBoost.BoostType.BOOST_SpellPower:
                return new StatBoost_SpellPower();
            case StatBoost.BoostType.BOOST_MeleeSpeed:
                return new StatBoost_MeleeSpeed();
            case StatBoost.BoostType.BOOST_SpellSpeed:
                return new StatBoost_SpellSpeed();
            case StatBoost.BoostType.BOOST_ManaRegen:
                return new StatBoost_ManaRegen();
            case StatBoost.BoostType.BOOST_KnockbackForce:
                return new StatBoost_KnockbackForce();
            case StatBoost.BoostType.BOOST_SpellLifetime:
                return new StatBoost_SpellLifetime();
            case StatBoost.BoostType.BOOST_Stagger:
                return new StatBoost_StaggerDamage();
            case StatBoost.BoostType.BOOST_Milk:
                return new StatBoost_Milk();
            default:
                return null;
        }
    }

    public void DisableSpirits()
    {
        m_spiritBuffsEnabled = false;
    }

    public void EnableSpirits()
    {
        m_spiritBuffsEnabled = true;
    }

    // The slotted aspects rest while a_eventAspect (may be null) stands in for all of them
    public void DisableAspects(Aspect a_eventAspect)
    {
        // The unequip hook runs for whatever is active now, slotted aspects or an earlier event
        // aspect. Calling this twice therefore swaps one event aspect for another cleanly.
        if (m_aspectBuffsEnabled)
        {
            foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
            {
                _aspect.OnPlayerUnEquip(this);
            }
        }
        else if (m_eventAspect != null)
        {
            m_eventAspect.OnPlayerUnEquip(this);
        }

        // The flag is set before the new aspect is stored, so GetActiveAspects returns only the
        // event aspect from now on.
        m_aspectBuffsEnabled = false;
        m_eventAspect = a_eventAspect;
        if (m_eventAspect != null)
        {
            m_eventAspect.OnPlayerEquip(this);
        }
    }

    public void EnableAspects()
    {
        // Already enabled means nothing to undo, so the slotted aspects' equip hooks do not run
        // twice.
        if (m_aspectBuffsEnabled)
        {
            return;
        }
        if (m_eventAspect != null)
        {
            m_eventAspect.OnPlayerUnEquip(this);
        }

        m_eventAspect = null;
        m_aspectBuffsEnabled = true;
        // The slotted aspects get their equip hooks again, since DisableAspects ran their unequip
        // hooks.
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            _aspect.OnPlayerEquip(this);
        }
    }

    public void UnequipPlayerAspect(Aspect a_aspect)
    {
        // Searches all three entries, not only the active slots, and compares by reference. Only
        // the first match is cleared.
        for (int i = 0; i < m_playerAspects.Length; ++i)
        {
            if (m_playerAspects[i] == a_aspect)
            {
                // The unequip hook runs even while aspect buffs are disabled.
                m_playerAspects[i].OnPlayerUnEquip(this);
                m_playerAspects[i] = null;
                return;
            }
        }
    }

    public bool RevealMap()
    {
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            // True when any active attachment reveals the map.
            if (_attachment.RevealMap())
            {
                return true;
            }
        }
        return false;
    }

    public bool ShowLocationOfSpecialRooms()
    {
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            // True when any active player aspect shows the special rooms.
            if (_aspect.ShowLocationOfSpecialRooms())
            {
                return true;
            }
        }
        return false;
    }

    public bool HasSkeletonKey()
    {
        foreach (WeaponAttachment _attachment in GetActiveAttachments())
        {
            // True when any active attachment gives infinite keys.
            if (_attachment.InfiniteKeys())
            {
                return true;
            }
        }
        return false;
    }

    //-------------------------------------------------------------------------------
    // Status effects
    //-------------------------------------------------------------------------------

    private void UpdateStatusEffects()
    {
        // The slow lifts; Lyssa buffs quicken the step
        if (m_isSlow)
        {
            // The slow lasts while its timer is above zero. Then the modifier goes back to full
            // speed.
            m_slowTimer -= Time.deltaTime;
            if (m_slowTimer <= 0.0f)
            {
                m_isSlow = false;
                m_slowModifier = 1.0f;
            }
        }
        if (m_movement != null)
        {
            // Set every frame, so the slow and the Lyssa buffs multiply. For example, a 0.5 slow
            // with two Lyssa buffs gives 0.5 * 1.1 = 0.55.
            m_movement.MoveSpeedModifier = m_slowModifier * (1.0f + LYSSA_BUFF_SPEED * GetComponents<LyssaPlayerBuff>().Length);
        }

        if (m_isBlind)
        {
            m_blindTimer -= Time.deltaTime;
            if (m_blindTimer <= 0.0f)
            {
                m_isBlind = false;
                if (m_blindParticle != null)
                {
                    // The trail is killed through ParticleManager, and the field is cleared so a
                    // new blind spawns a fresh particle.
                    ParticleManager.KillParticleTrail(m_blindParticle);
                    m_blindParticle = null;
                }
            }
        }

        if (m_isMad)
        {
            m_madTimer -= Time.deltaTime;
            if (m_madTimer <= 0.0f)
            {
                // Madness and confusion end together.
                m_isMad = false;
                m_isConfused = false;
            }
        }

        // Fire burns a_damage every rate seconds until its time is out
        if (m_effectedByDOT)
        {
            m_fireDOTTimer -= Time.deltaTime;
            m_fireDOTTickTimer += Time.deltaTime;
            if (m_fireDOTTickTimer >= m_fireDOTRate)
            {
                // The tick timer resets to 0 instead of subtracting, so at most one tick fires a
                // frame. For example, a rate of 0.5 and a length of 2 give about four ticks.
                m_fireDOTTickTimer = 0.0f;
                // A null source credits no player. A tick may kill the character, and Killed then
                // clears the burning flag.
                TakeDamage(null, DamageType.DAMAGE_FireDOT, m_fireDOTDamage, 0, Vector3.zero, 0.0f, false, false);
            }
            if (m_fireDOTTimer <= 0.0f)
            {
                m_effectedByDOT = false;
                m_shamashFireDOTActive = false;
            }
        }

        // The power charge and slow descent effects need both the state machine and the particle
        // host.
        if (m_stateMachine == null || m_particleRelease == null)
        {
            return;
        }

        // The immune outline shows while a power attack is charged
        bool _powerCharging = m_stateMachine.IsPowerCharging;
        if (_powerCharging)
        {
            // The charge rises at GetTotalChargeRate per second and stops at 1.
            m_powerChargeAmount = Mathf.Min(1.0f, m_powerChargeAmount + GetTotalChargeRate() * Time.deltaTime);
            if (!m_wasPowerCharging)
            {
                // Started only on the frame charging begins, not on every charging frame.
                m_particleRelease.StartCoroutine("ImmuneEffect");
            }
        }
        else if (!m_stateMachine.IsPowerAttacking)
        {
            // The charge is kept through the power attack itself, so the attack can read how far
            // it was charged.
            m_powerChargeAmount = Weapon.BASE_CHARGE_AMOUNT;
        }
        m_wasPowerCharging = _powerCharging;

        bool _inSlowDescent = InSlowDescent;
        if (_inSlowDescent && !m_wasInSlowDescent)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiBodyOn);
            m_particleRelease.StartCoroutine(m_particleRelease.ReleaseSlowDescentParticle(AttachAilmentParticle(ParticleManager.SpawnSkadiDescentParticle())));
        }
        m_wasInSlowDescent = _inSlowDescent;
    }

    private GameObject AttachAilmentParticle(GameObject a_particle)
    {
        // The particle follows the ailment spawn point, so it moves with the character.
        a_particle.transform.parent = m_ailmentParticleSpawnPoint;
        a_particle.transform.localPosition = Vector3.zero;
        return a_particle;
    }

    // Slows movement to a_slowAmount of its speed for a_duration seconds
    public virtual void GiveSlowEffect(float a_slowAmount, float a_duration, bool a_useSlowParticle = true, bool a_playDelayedSFX = false)
    {
        // A repeat slow replaces the modifier but keeps the longer duration. For example, 1 second
        // left and a new 0.5-second slow leave the timer at 1 with the new modifier.
        bool _wasSlow = m_isSlow;
        m_isSlow = true;
        m_slowModifier = a_slowAmount;
        m_slowTimer = Mathf.Max(m_slowTimer, a_duration);

        if (a_playDelayedSFX)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit, 0.2f);
        }
        // The particle plays only when the character was not already slowed.
        if (a_useSlowParticle && !_wasSlow && m_particleRelease != null)
        {
            m_particleRelease.StartCoroutine(m_particleRelease.ReleaseSlowParticle(AttachAilmentParticle(ParticleManager.SpawnSkadiSlowParticle())));
        }
    }

    // Frozen until the character is back on its feet; launches then hit a_damageModifier times harder
    public void FreezeCharacter(float a_damageModifier)
    {
        // A repeat freeze changes only the damage modifier. The sound, animation stop and particle
        // happen on the first freeze.
        m_frozenDamageModifier = a_damageModifier;
        if (m_isFrozen)
        {
            return;
        }

        m_isFrozen = true;
        SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit);
        // Uses the legacy animation property of the component.
        if (animation != null)
        {
            animation.Stop();
        }
        if (m_particleRelease != null)
        {
            m_particleRelease.StartCoroutine(m_particleRelease.FreezeCharacter(AttachAilmentParticle(ParticleManager.SpawnSkadiSlowParticle())));
        }
    }

    public void UnfreezeCharacter()
    {
        m_isFrozen = false;
        m_frozenDamageModifier = 1.0f;
    }

    public void GiveStunEffect(float a_duration, bool a_useParticle)
    {
        if (m_stateMachine == null)
        {
            return;
        }

        // A repeat stun replaces StunTime with a_duration, even a shorter one, and changes state
        // again.
        bool _wasStunned = m_stateMachine.IsStunned;
        m_stateMachine.StunTime = a_duration;
        m_stateMachine.IsStunned = true;
        StopAttacks();
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Stunned);

        if (a_useParticle && !_wasStunned && m_particleRelease != null)
        {
            m_particleRelease.StartCoroutine(m_particleRelease.ReleaseStunParticle(AttachAilmentParticle(ParticleManager.SpawnStunParticle())));
        }
    }

    public void GiveBlindEffect(float a_duration)
    {
        m_isBlind = true;
        // A repeat blind keeps the longer duration and reuses the existing particle.
        m_blindTimer = Mathf.Max(m_blindTimer, a_duration);
        if (m_blindParticle == null)
        {
            // Falls back to the ailment spawn point when there is no head point.
            Transform _parent = m_headPoint != null ? m_headPoint : m_ailmentParticleSpawnPoint;
            m_blindParticle = ParticleManager.SpawnShamashBlindParticle(_parent.position, _parent);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashBlind);
        }
    }

    // A mad character sees everyone as an enemy and its attacks hurt itself
    public void GiveMadEffect(float a_duration)
    {
        bool _wasMad = m_isMad;
        m_isMad = true;
        m_isConfused = true;
        // A repeat keeps the longer duration. The confusion particle plays only on the first.
        m_madTimer = Mathf.Max(m_madTimer, a_duration);

        if (!_wasMad && m_particleRelease != null)
        {
            m_particleRelease.StartCoroutine(m_particleRelease.ReleaseMadParticle(AttachAilmentParticle(ParticleManager.SpawnConfusionParticle())));
        }
    }

    // a_shamash fire spreads to allies when the burning character is slammed into a wall
    public void GiveFireDOTEffect(bool a_shamash, float a_length, float a_rate, int a_damage)
    {
        bool _wasBurning = m_effectedByDOT;
        m_effectedByDOT = true;
        // The Shamash flag stays on until the burn expires, even if a plain fire follows.
        m_shamashFireDOTActive = m_shamashFireDOTActive || a_shamash;
        m_fireDOTTimer = Mathf.Max(m_fireDOTTimer, a_length);
        // The latest source's rate and damage replace the old ones, while the duration keeps the
        // longer of the two.
        m_fireDOTRate = a_rate;
        m_fireDOTDamage = a_damage;

        if (!_wasBurning)
        {
            // The tick timer resets only on a fresh burn, so refreshing a burn does not delay its
            // next tick.
            m_fireDOTTickTimer = 0.0f;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyOnFire);
            if (m_particleRelease != null)
            {
                m_particleRelease.StartCoroutine(m_particleRelease.ReleaseFireDOTParticle(AttachAilmentParticle(ParticleManager.SpawnFireDOTParticle())));
            }
        }
    }

    // Poison restarts when given again
    public void GivePoisonDOTEffect(float a_rate, int a_damage, float a_totalTime)
    {
        PoisonDOT _oldPoison = GetComponent<PoisonDOT>();
        if (_oldPoison != null)
        {
            // Destroy is deferred, so for the rest of this frame the old and new PoisonDOT exist
            // together.
            Destroy(_oldPoison);
        }
        else if (m_particleRelease != null)
        {
            // The particle plays only when no poison was running.
            m_particleRelease.StartCoroutine(m_particleRelease.ReleasePoisonDOTParticle(AttachAilmentParticle(ParticleManager.SpawnPoisonDOTParticle())));
        }

        gameObject.AddComponent<PoisonDOT>().Initialize(this, a_rate, a_damage, a_totalTime);
    }

    // Serket: the dash leaves a trail that poisons and slows the enemies it touches
    public void GiveSerketDashEffect(float a_lifetime, float a_slowScale, float a_slowTime, float a_DOTTotalTime, float a_DOTRate, int a_DOTDamage)
    {
        // The trigger is left at the dash start in world space and not parented, so it stays
        // behind as the character moves.
        GameObject _trigger = new GameObject("SerketDashTrigger");
        _trigger.transform.position = transform.position;
        _trigger.AddComponent<SerketDashTrigger>().Initialize(this, a_lifetime, a_slowScale, a_slowTime, a_DOTTotalTime, a_DOTRate, a_DOTDamage);

        if (m_particleRelease != null)
        {
            m_particleRelease.StartCoroutine(m_particleRelease.ReleaseDashTrailParticle(ParticleManager.SpawnSerketDashTrail(gameObject)));
        }
    }

    // Shamash: the dash leaves a trail of flames that burns the enemies standing in it
    public void GiveShamashDashEffect(float a_lifetime, float a_damageRate, int a_damageAmount)
    {
        // Like the Serket trail, the trigger stays in the world where the dash began.
        GameObject _trigger = new GameObject("ShamashDashTrigger");
        _trigger.transform.position = transform.position;
        _trigger.AddComponent<ShamashDashTrigger>().Initialize(this, a_lifetime, a_damageRate, a_damageAmount);

        if (m_particleRelease != null)
        {
            m_particleRelease.StartCoroutine(m_particleRelease.ReleaseDashTrailParticle(ParticleManager.SpawnShamashDashTrail(gameObject)));
        }
    }

    // Hachiman: melee hits double spell damage for a_time seconds
    public void GiveHachimanSpellBuffEffect(float a_time)
    {
        // A repeat refreshes the timer instead of stacking, so the doubling in DealSpellDamage
        // never goes past x2.
        if (m_hachimanSpellBuff != null)
        {
            m_hachimanSpellBuff.ResetTimer();
            return;
        }
        m_hachimanSpellBuff = gameObject.AddComponent<HachimanSpellBuff>();
        m_hachimanSpellBuff.Initialize(this, a_time);
    }

    // Hachiman: spell hits double melee damage for a_time seconds
    public void GiveHachimanWeaponBuffEffect(float a_time)
    {
        // A repeat refreshes the timer instead of stacking, so melee damage doubles at most once.
        if (m_hachimanWeaponBuff != null)
        {
            m_hachimanWeaponBuff.ResetTimer();
            return;
        }
        m_hachimanWeaponBuff = gameObject.AddComponent<HachimanWeaponBuff>();
        m_hachimanWeaponBuff.Initialize(this, a_time);
    }

    // Lyssa as a player aspect: her mark over the head
    public void GiveLyssaPlayerEffect()
    {
        // Made once, 2.5 units left of the head. Without a head point, no mark appears.
        if (m_lyssaEffectParticle == null && m_headPoint != null)
        {
            m_lyssaEffectParticle = ParticleManager.SpawnLyssaBreathBuff(m_headPoint.position + Vector3.left * 2.5f, m_headPoint.gameObject);
        }
    }

    public void RemoveLyssaPlayerEffect()
    {
        if (m_lyssaEffectParticle != null)
        {
            ParticleManager.KillParticleTrail(m_lyssaEffectParticle);
            m_lyssaEffectParticle = null;
        }
    }

    // Each Lyssa buff quickens attacks and steps for its own time
    public void GiveLyssaPlayerBuff()
    {
        // Each call adds another LyssaPlayerBuff component. Their count sets the speed bonus in
        // GetAttackTimeScale and UpdateStatusEffects.
        gameObject.AddComponent<LyssaPlayerBuff>().Initialize(this);
        if (m_lyssaBuffParticle == null && m_weaponEquipPoint != null)
        {
            m_lyssaBuffParticle = ParticleManager.SpawnLyssaWeaponBuff(m_weaponEquipPoint.position, m_weaponEquipPoint.gameObject);
        }
    }

    public void RemoveLyssaPlayerBuff(LyssaPlayerBuff a_buff)
    {
        if (a_buff == null)
        {
            return;
        }
        // Destroy is deferred, so GetComponents below still returns a_buff, and the loop skips it.
        Destroy(a_buff);

        // The particle goes with the last buff
        foreach (LyssaPlayerBuff _buff in GetComponents<LyssaPlayerBuff>())
        {
            // Any other buff left keeps the particle alive.
            if (_buff != a_buff)
            {
                return;
            }
        }
        if (m_lyssaBuffParticle != null)
        {
            ParticleManager.KillParticleTrail(m_lyssaBuffParticle);
            m_lyssaBuffParticle = null;
        }
    }

    // Shiva's aura (or the Alchemist's lightning aura) hurts the enemies around; a timed one is refreshed
    public void GiveShivaPlayerEffect(float a_damageRate, int a_damageAmount, float a_lifetime, bool a_replaceShivaWithLightning)
    {
        foreach (ShivaDamageTrigger _trigger in m_shivaTriggers)
        {
            // IsShiva differs from a_replaceShivaWithLightning exactly when the existing trigger
            // is the same kind as the one asked for.
            if (_trigger != null && _trigger.IsShiva != a_replaceShivaWithLightning)
            {
                // Only a timed aura is refreshed. A permanent one (lifetime 0 or less) is left as
                // it is, and no second one is made.
                if (a_lifetime > 0.0f)
                {
                    _trigger.ResetTimer();
                }
                return;
            }
        }

        // The aura is a child at the character's origin, so it follows the character.
        GameObject _auraObject = new GameObject("ShivaDamageTrigger");
        _auraObject.transform.parent = transform;
        _auraObject.transform.localPosition = Vector3.zero;
        ShivaDamageTrigger _newTrigger = _auraObject.AddComponent<ShivaDamageTrigger>();
        _newTrigger.Initialize(this, a_damageRate, a_damageAmount, a_lifetime, a_replaceShivaWithLightning);
        m_shivaTriggers.Add(_newTrigger);
    }

    // a_removeShiva takes away Shiva's own aura, otherwise a_trigger goes
    public void RemoveShivaPlayerEffect(bool a_removeShiva, ShivaDamageTrigger a_trigger)
    {
        // Walks backwards so RemoveAt does not skip entries. Null entries are pruned along the
        // way.
        for (int i = m_shivaTriggers.Count - 1; i >= 0; --i)
        {
            ShivaDamageTrigger _trigger = m_shivaTriggers[i];
            if (_trigger == null || (a_removeShiva ? _trigger.IsShiva : _trigger == a_trigger))
            {
                m_shivaTriggers.RemoveAt(i);
                if (_trigger != null)
                {
                    Destroy(_trigger.gameObject);
                }
            }
        }
    }

    protected void RemoveAllShivaPlayerEffects()
    {
        // Guards OnDestroy in case the list was never created.
        if (m_shivaTriggers == null)
        {
            return;
        }
        foreach (ShivaDamageTrigger _trigger in m_shivaTriggers)
        {
            if (_trigger != null)
            {
                Destroy(_trigger.gameObject);
            }
        }
        m_shivaTriggers.Clear();
    }

    // Shows on an enemy while it is inside a Shiva aura
    public void GiveEnemyShivaEffect()
    {
        // For example, two overlapping auras raise the count to 2, and leaving one keeps the
        // visual.
        m_enemyShivaAuraCount++;
        if (m_enemyShivaAura == null)
        {
            // Spawned at the centre of the character's collider.
            m_enemyShivaAura = ParticleManager.SpawnEnemyShivaAura(collider.bounds.center, transform);
        }
    }

    public void RemoveEnemyShivaEffect()
    {
        // Never drops below 0, so an extra remove does nothing.
        m_enemyShivaAuraCount = Mathf.Max(0, m_enemyShivaAuraCount - 1);
        if (m_enemyShivaAuraCount == 0 && m_enemyShivaAura != null)
        {
            ParticleManager.KillParticleTrail(m_enemyShivaAura);
            m_enemyShivaAura = null;
        }
    }

    public bool GetImmuneToSpikes()
    {
        // True when any active player aspect grants spike immunity.
        foreach (Aspect _aspect in GetActiveAspects(m_playerAspects, m_playerAspectSlots))
        {
            if (_aspect.ImmuneToSpikes())
            {
                return true;
            }
        }
        return false;
    }

    // Shows while an immune character walks on spikes
    public void GiveSpikeImmunityEffect()
    {
        if (m_spikeImmunityParticle == null)
        {
            // Made once and reused until RemoveSpikeImmunityEffect kills it.
            m_spikeImmunityParticle = ParticleManager.SpawnItzliImmuneParticle(collider.bounds.center, gameObject);
        }
    }

    public void RemoveSpikeImmunityEffect()
    {
        if (m_spikeImmunityParticle != null)
        {
            ParticleManager.KillParticleTrail(m_spikeImmunityParticle);
            m_spikeImmunityParticle = null;
        }
    }

    protected bool HasAilment()
    {
        // Blindness is not counted as an ailment here.
        return m_isFrozen || m_isSlow || m_isMad || m_effectedByDOT || EffectedByPoisonDOT || (m_stateMachine != null && m_stateMachine.IsStunned);
    }

    protected void FlashColor()
    {
        if (m_material != null)
        {
            // Stopping first restarts the 0.1-second flash on rapid hits instead of running two at
            // once. StopCoroutine by name stops only coroutines started by name.
            StopCoroutine("DoFlashColor");
            StartCoroutine("DoFlashColor");
        }
    }

    private IEnumerator DoFlashColor()
    {
        m_material.SetColor("_Color", Color.white);
        yield return new WaitForSeconds(FLASH_COLOR_TIME);
        if (m_material != null)
        {
            // Checked again after the wait, in case the material is gone.
            m_material.SetColor("_Color", m_baseTextureColor);
        }
    }

    //-------------------------------------------------------------------------------
    // Animation
    //-------------------------------------------------------------------------------

    // Plays a_name for a_time seconds (0: the clip's own length); a_spread stretches the clip over the time
    public void PlayCustomAnimation(string a_name, float a_time = 0.0f, bool a_spread = false)
    {
        // Stored before the state change, so the custom animation state reads these values as it
        // starts.
        m_customAnimationName = a_name;
        m_customAnimationTime = a_time;
        m_customAnimationSpread = a_spread;
        if (m_stateMachine != null)
        {
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_CustomAnimation);
        }
    }

    //-------------------------------------------------------------------------------
    // Properties
    //-------------------------------------------------------------------------------

    public ForwardDirection Forward { get { return m_forwardDirection; } set { m_forwardDirection = value; } }
    public CharacterStateMachine StateMachine { get { return m_stateMachine; } }
    public Movement CharacterMovement { get { return m_movement; } }
    public Material CharacterMaterial { get { return m_material; } }
    public CharacterArchetype Archetype { get { return m_characterArchetype; } }
    public string CharacterName { get { return m_name; } }
    public CharacterType Type { get { return m_characterType; } }

    public Weapon EquippedMeleeWeapon { get { return m_equippedMelee; } set { m_equippedMelee = value; } }
    public Spell EquippedSpell { get { return m_equippedSpell; } set { m_equippedSpell = value; } }
    public Breath EquippedBreath { get { return m_equippedBreath; } }
    public GameObject EquippedBreathObject { get { return m_breathObject; } }

    public int Faction { get { return m_factionNumber; } set { m_factionNumber = value; } }
    public Character Leader { get { return m_leader; } set { m_leader = value; } }
    public bool WasLaunched { get { return m_wasLaunched; } set { m_wasLaunched = value; } }
    public Character WasLaunchedBy { get { return m_wasLaunchedBy; } set { m_wasLaunchedBy = value; } }
    public Player LastDamagedBy { get { return m_lastDamageTakenBy; } }

    /// <summary>
    /// Sets the raw value, with no clamp and no death check.
    /// </summary>
    public int CurrentHealth { get { return m_currentHealth; } set { m_currentHealth = value; } }
    /// <summary>
    /// The getter returns the capped total with boosts, but the setter writes only the base
    /// m_maxHealth.
    /// </summary>
    public int MaxHealth { get { return GetTotalMaxHealth(); } set { m_maxHealth = value; } }
    public int CurrentArmorHealth { get { return m_currentArmorHealth; } set { m_currentArmorHealth = value; } }
    public int CurrentMana { get { return m_currentMana; } set { m_currentMana = value; } }
    public int MaxMana { get { return GetTotalMaxMana(); } }
    public bool IsStaggered { get { return m_isStaggered; } }
    public int CurrentStagger { get { return m_currentStagger; } set { m_currentStagger = value; } }
    public int MaxStagger { get { return m_maxStagger; } }

    public int MeleePower { get { return m_meleePower; } }
    public int RangedPower { get { return m_rangedPower; } }
    public int MeleeSpeed { get { return m_meleeSpeed; } }
    public int RangedSpeed { get { return m_rangedSpeed; } }

    public float DashTime { get { return m_dashTime; } }
    public float EndOfDashRecover { get { return m_endOfDashRecover; } }
    /// <summary>
    /// Dash and jump counters, compared by callers against GetTotalDashes and GetTotalJumps.
    /// </summary>
    public int CurrentDashNum { get { return m_currentDashNum; } set { m_currentDashNum = value; } }
    public int CurrentJumpNum { get { return m_currentJumpNum; } set { m_currentJumpNum = value; } }
    public float KnockbackTime { get { return m_knockbackTime; } }
    public float HitTime { get { return m_hitTime; } }
    public float HideTime { get { return m_hideLength; } }
    public float UnhideTime { get { return m_unhideLength; } }
    public bool ResistsExternalMovementForces { get { return m_resistsExternalMovementForces; } set { m_resistsExternalMovementForces = value; } }
    public bool Magnetic { get { return m_magnetic; } set { m_magnetic = value; } }
    public float PowerChargeAmount { get { return m_powerChargeAmount; } }
    public bool WasParried { get { return m_wasParried; } set { m_wasParried = value; } }

    public int WeaponAspectSlots { get { return m_weaponAspectSlots; } }
    public int PlayerAspectSlots { get { return m_playerAspectSlots; } }
    public int SpellAspectSlots { get { return m_spellAspectSlots; } }
    public Aspect[] WeaponAspects { get { return m_weaponAspects; } }
    public Aspect[] PlayerAspects { get { return m_playerAspects; } }
    public Aspect[] SpellAspects { get { return m_spellAspects; } }
    public Aspect EventAspect { get { return m_eventAspect; } }
    public bool AspectBuffsEnabled { get { return m_aspectBuffsEnabled; } }
    public List<Spirit> ConsumedSpirits { get { return m_consumedSpirits; } }
    public List<StatBoost> ConsumedStatBoosts { get { return m_consumedStatBoosts; } }
    public bool SpiritBuffsEnabled { get { return m_spiritBuffsEnabled; } }

    public Color PrimaryColor { get { return m_primaryColor; } }
    public Color SecondaryColor { get { return m_secondaryColor; } }
    public Color BaseOutlineColor { get { return m_baseOutlineColor; } }
    public float BaseOutlineSize { get { return m_baseOutlineSize; } }
    public float BaseOutlineAlpha { get { return m_baseOutlineAlpha; } }
    public Color BaseTextureColor { get { return m_baseTextureColor; } }
    public float BaseTextureEmissiveAmount { get { return m_baseTextureEmissiveAmount; } }
    public Transform AilmentParticleSpawnPoint { get { return m_ailmentParticleSpawnPoint; } }
    public GameObject MapIcon { get { return m_minimapIcon; } }

    // The looks of the ailments, lerped in and out by CharacterParticleRelease
    public Color SlowTextureColor { get { return new Color(0.55f, 0.8f, 1.0f); } }
    public Color FireDOTTextureColor { get { return new Color(1.0f, 0.45f, 0.1f); } }
    public Color PoisonDOTTextureColor { get { return new Color(0.45f, 1.0f, 0.3f); } }
    public Color StunTextureColor { get { return new Color(1.0f, 0.9f, 0.4f); } }
    public Color MadTextureColor { get { return new Color(0.8f, 0.2f, 0.6f); } }
    public float FrozenEmissiveAmount { get { return 0.5f; } }
    public float StatusAilmentEmissiveAmount { get { return 0.35f; } }
    public Color FrozenOutlineColor { get { return new Color(0.6f, 0.9f, 1.0f); } }
    /// <summary>
    /// Frozen and immune outlines are sized from the base outline: twice as thick, or one and a
    /// half times.
    /// </summary>
    public float FrozenOutlineSize { get { return m_baseOutlineSize * 2.0f; } }
    public float FrozenOutlineAlpha { get { return 1.0f; } }
    public Color ImmuneOutlineColor { get { return new Color(1.0f, 0.85f, 0.3f); } }
    public float ImmuneOutlineSize { get { return m_baseOutlineSize * 1.5f; } }

    public string CustomAnimationName { get { return m_customAnimationName; } set { m_customAnimationName = value; } }
    public float CustomAnimationTime { get { return m_customAnimationTime; } set { m_customAnimationTime = value; } }
    public bool CustomAnimationSpread { get { return m_customAnimationSpread; } }

    public bool IsBoss { get { return m_isBoss; } }
    public bool IsMad { get { return m_isMad; } }
    public bool IsConfused { get { return m_isConfused; } }
    public bool IsBlind { get { return m_isBlind; } }
    public bool IsSlow { get { return m_isSlow; } }
    public bool IsFrozen { get { return m_isFrozen; } }
    public float FrozenDamageModifier { get { return m_frozenDamageModifier; } }
    public bool IsInvulnerable { get { return m_isInvulnerable; } }
    public bool IsShielded { get { return m_isShielded; } set { m_isShielded = value; } }
    public bool OwnsAShield { get { return m_ownsAShield; } set { m_ownsAShield = value; } }
    public bool IsBeingEatenByShark { get { return m_isBeingEatenByShark; } set { m_isBeingEatenByShark = value; } }
    public bool PendingDeath { get { return m_pendingDeath; } }
    public bool EffectedByDOT { get { return m_effectedByDOT; } }
    /// <summary>
    /// True while a PoisonDOT component is on the object. There is no separate flag.
    /// </summary>
    public bool EffectedByPoisonDOT { get { return GetComponent<PoisonDOT>() != null; } }
    public bool InSlowDescent
    {
        get
        {
            // True only while in spell state, airborne with a controller, and with an aspect that
            // slows the descent.
            return m_stateMachine != null && m_stateMachine.InSpellState && m_movement != null && m_movement.Controller != null
                && !m_movement.Controller.isGrounded && GetSlowedSpellStanceDescent();
        }
    }
    /// <summary>
    /// Setting these to null ends the doubling, since DealMeleeDamage and DealSpellDamage test only
    /// for null.
    /// </summary>
    public HachimanSpellBuff HachimanSpellBuff { get { return m_hachimanSpellBuff; } set { m_hachimanSpellBuff = value; } }
    public HachimanWeaponBuff HachimanWeaponBuff { get { return m_hachimanWeaponBuff; } set { m_hachimanWeaponBuff = value; } }
}
