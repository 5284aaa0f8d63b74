/*
 * Drives a player character on top of Character. Update counts down parry immunity, toggles weapon
 * trails and runs whichever attack is queued in m_pendingAttack. Ground, air and power attacks
 * first refuse busy states, then may lunge toward a distant target found by a cone of rays.
 * Otherwise they advance the combo state and start a coroutine that sweeps rays across an arc,
 * handing each struck target to MeleeDamage, AirMeleeDamage or SpecialMeleeDamage. TakeDamage
 * resolves parries first, then immunities, armor before health, aspect and spirit callbacks,
 * blinking and death. Static keys and influence are shared by every Player instance and scale
 * damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public abstract class Player : Character
{
    /// <summary>
    /// Item-use timing constants exposed to other classes; nothing in this class reads them.
    /// </summary>
    public const float USE_ITEM_TIME = 0.25f;
    public const float USE_ITEM_RECOVER_TIME = 0.25f;
    /// <summary>
    /// Start turns this into max health at 100 points per heart, clamped to 1..14 hearts: 3 gives
    /// 300, 0 gives 100 and 20 gives 1400.
    /// </summary>
    public int m_startingHearts = 1;
    /// <summary>
    /// Start copies these inspector values into the inherited m_dashTime and m_endOfDashRecover, so
    /// the copies are what the dash states see after Start.
    /// </summary>
    public float m_publicDashTime = 0.25f;
    public float m_publicEndOfDashRecover = 0.05f;

    /// <summary>
    /// Per-frame forward force for combo swings one to five, indexed 0..4 by SwingMelee and
    /// multiplied by facing (±1). It must hold at least five entries or the fifth combo state
    /// indexes past the end.
    /// </summary>
    public float[] m_meleeComboMoveForces = { 2.0f, 2.0f, 5.0f, 1.0f, 1.0f };
    /// <summary>
    /// Forward force applied every frame of a power swing in SwingMeleeSpecial, multiplied by
    /// facing.
    /// </summary>
    public float m_meleePowerMoveForce = 3.0f;

    /// <summary>
    /// InvokeRepeating interval for InvulnerableBlink; each call flips renderer visibility, so
    /// 0.075 s gives about 13 flips, or 6.5 full blinks, per second.
    /// </summary>
    private const float INVULNERABLE_BLINK_RATE = 0.075f;
    /// <summary>
    /// Duration of the red tint in FlashRed, also used as the delay of the hurt sound on shield
    /// hits.
    /// </summary>
    private const float FLASH_RED_TIME = 0.15f;

    public Texture2D m_playerParticleTexture;

    public Transform m_leftHand;

    /// <summary>
    /// Static, so every Player instance reads and writes the same key and influence counts;
    /// ResetResources zeroes both.
    /// </summary>
    protected static int s_currentKeys = 0;
    /// <summary>
    /// Influence multiplies the hoarding bonus in spell damage, melee power and spell power: with
    /// influence 10 and hoarding 0.02, damage gains 20 %.
    /// </summary>
    protected static int s_currentInfluence = 0;

    protected PlayerType m_playerType;
    protected Texture2D m_characterPortrait = null;
    protected InputType m_inputType;
    protected Color m_particleTextureColor;

    /// <summary>
    /// Seven attack directions each: indices 0..4 are the combo swings, 5 the downward power swing
    /// and 6 the upward one. SetUpAttackVectors fills them and every swing coroutine indexes them,
    /// so it must run first.
    /// </summary>
    protected Vector3[] m_startAttackVector = null;
    protected Vector3[] m_finishAttackVector = null;

    public enum PendingAttackType
    {
        ATTACK_None,
        ATTACK_Melee,
        ATTACK_AirMelee,
        ATTACK_Special,
        ATTACK_PowerFollow,
        ATTACK_Max,
    }

    /// <summary>
    /// Queued attack consumed in Update. An attack method clears it only when it actually swings,
    /// so a request made during a busy state is retried every frame until the state allows it.
    /// </summary>
    protected PendingAttackType m_pendingAttack = PendingAttackType.ATTACK_None;

    /// <summary>
    /// One-based player index: layers pick PlayerOne only for 1, and every GameStats call passes
    /// m_playerNum - 1.
    /// </summary>
    protected int m_playerNum;

    protected Vector3 m_launchAttackDirection = new Vector3();

    /// <summary>
    /// m_powerFollowTarget is set when a power swing ends to the first hit character left in a
    /// knockback state, and reset to null when the next power swing starts.
    /// </summary>
    protected bool m_canPowerFollow = false;
    protected Transform m_powerFollowTarget = null;
    /// <summary>
    /// Flips 0→1→0 each time an air combo reaches its last swing. AirMeleeAttack updates it before
    /// the swing lands and AirMeleeDamage launches only when it reads 1, so the first, third,
    /// fifth... completed air combo launch.
    /// </summary>
    protected int m_airCombosCompleted = 0;
    /// <summary>
    /// Parry immunity lasts while m_parryImmune is true; Update drains m_parryImmuneTime and resets
    /// it to 1 s when it ends, and every successful parry also sets it back to 1 s.
    /// </summary>
    protected float m_parryImmuneTime;
    protected bool m_parryImmune = false;
    protected MeshRenderer m_indicator;

    protected Transform m_spellCastPoint;

    /// <summary>
    /// Base range of the magnet lunge rays; Start sets 15 and GetTotalMagnetDistance adds
    /// attachment, spirit and weapon bonuses.
    /// </summary>
    protected int m_magnetDistance;

    protected GameObject m_weaponTrail = null;

    /// <summary>
    /// Objects currently overlapping the player. Raycasts do not report colliders they start
    /// inside, so the swing coroutines also walk this list to strike enemies pressed against the
    /// player.
    /// </summary>
    protected List<UnityEngine.Object> m_insideObjectList = null;

    protected GameObject m_balorEye = null;

    private CameraFollow m_cameraFollow;

    /// <summary>
    /// False right after a successful magnet lunge, so the next attack call skips the cone search
    /// and swings; any call that reaches the swing sets it true again.
    /// </summary>
    private bool m_checkMagnet;

    /// <summary>
    /// Every child renderer except those on objects named "Indicator"; blinking and death toggle
    /// these.
    /// </summary>
    private List<Renderer> m_allAttachedRenderers;

    /// <summary>
    /// Current blink phase; true means renderers are hidden.
    /// </summary>
    private bool m_blinking;

    /// <summary>
    /// Arguments for SwingMelee and SwingAirMelee, passed through StartCoroutine as one boxed
    /// value. swingNum indexes the attack vectors and scales damage; swingForward multiplies sweep
    /// direction, push and knockback sign; swungFromPlayer makes the weapon's WeaponSwung run.
    /// </summary>
    public struct SwingMeleeParam
    {
        public int swingNum;
        public int swingForward;
        public bool swungFromPlayer;
    }

    /// <summary>
    /// Arguments for SpawnSpellProjectiles: useSpawnPoint picks spawnPoint over the spell cast
    /// point, and useParticle adds the cast burst particle.
    /// </summary>
    public struct SpawnProjectileParameter
    {
        public Vector3 direction;
        public Vector3 spawnPoint;
        public bool useSpawnPoint;
        public bool useParticle;

        public SpawnProjectileParameter(Vector3 a_direction, Vector3 a_spawnPoint, bool a_useSpawnPoint, bool a_useParticle)
        {
            direction = a_direction;
            spawnPoint = a_spawnPoint;
            useSpawnPoint = a_useSpawnPoint;
            useParticle = a_useParticle;
        }
    }

    /// <summary>
    /// The archetype is assigned before base.Awake so the base sees a player. DontDestroyOnLoad
    /// keeps the player, and with it the static resources' owner, alive across scene loads; a
    /// minimap icon is spawned and bound to this transform and controller.
    /// </summary>
    protected override void Awake()
    {
        m_characterArchetype = CharacterArchetype.TYPE_Player;
        base.Awake();
        DontDestroyOnLoad(this.gameObject);
        m_spellCastPoint = transform.FindChild("SpellCastPoint");
        m_minimapIcon = Instantiate(Resources.Load("Minimap/MinimapIcons/MinimapIcon") as GameObject) as GameObject;
        m_minimapIcon.GetComponent<MinimapIcon>().Initialize(transform, MinimapIcon.IconType.ICON_Player, GetComponent<CharacterController>(), Direction.DIRECTION_None);
    }

    public bool m_isHealthCritical = false;

    /// <summary>
    /// Sets player defaults after base.Start, so these values override whatever the base assigned.
    /// m_playerNum must already be set through PlayerNum, because ChangeToPlayerLayer reads it
    /// here, and Camera.main must carry a CameraFollow.
    /// </summary>
    protected override void Start()
    {
        // Marked invalid before base.Start; a subclass can assign its real type after calling
        // this.
        m_playerType = PlayerType.PLAYER_Invalid;

        base.Start();

        m_particleTextureColor = Color.white;

        m_pendingAttack = PendingAttackType.ATTACK_None;

        m_parryImmuneTime = 1.0f;
        m_parryImmune = false;

        // The indicator is found by tag among all child transforms; if several carry the tag, the
        // last one found is kept, but each one found gets Initialize.
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
        {
            if (child.CompareTag("Indicator"))
            {
                m_indicator = child.GetComponent<MeshRenderer>();
                child.GetComponent<Indicator>().Initialize();
            }
        }

        m_hitTime = 0.50f;
        m_characterType = CharacterType.TYPE_Player;

        // Clamp of hearts to 1..14 before converting to health at 100 per heart; for example 5
        // hearts gives m_maxHealth 500, and current health starts full.
        if (m_startingHearts < 1)
        {
            m_maxHealth = 100;
        }
        else if (m_startingHearts > 14)
        {
            m_maxHealth = 1400;
        }
        else
        {
            m_maxHealth = m_startingHearts * 100;
        }

        m_currentHealth = m_maxHealth;
        // Mana starts full at 40; CastSpell refuses a spell whose total cost exceeds the current
        // amount.
        m_maxMana = 40;
        m_currentMana = m_maxMana;

        m_meleePower = 0;
        m_rangedPower = 0;
        m_meleeSpeed = 0;
        m_rangedSpeed = 0;
        m_knockbackBoost = 0;
        m_rangedLifetime = 0;

        m_luck = 0;

        // Default combo-finisher knockback direction, up and forward; each ground finisher
        // replaces it with a random angle and each air launch resets it to this value.
        m_comboFinishHitDirection = new Vector3(0.7f, 0.3f, 0.0f);
        m_launchAttackDirection = Vector3.zero;

        m_dashTime = m_publicDashTime;
        m_endOfDashRecover = m_publicEndOfDashRecover;

        // Expects a child path mesh/Renderer with a SkinnedMeshRenderer. Reading .material gives
        // this player its own material instance, so outline and color changes below and in
        // SetInvulnerable and FlashRed do not spread to other objects.
        m_material = transform.FindChild("mesh").FindChild("Renderer").GetComponent<SkinnedMeshRenderer>().material;

        // Base outline values are captured so they can be restored after temporary outline
        // changes.
        m_baseOutlineSize = m_material.GetFloat("_OutlineSize");
        m_baseOutlineColor = m_material.GetColor("_OutlineColor");
        m_baseOutlineAlpha = m_material.GetFloat("_OutlineAlpha");

        m_canPowerFollow = true;
        m_powerFollowTarget = null;
        m_airCombosCompleted = 0;

        m_factionNumber = 1;

        m_magnetDistance = 15;

        m_insideObjectList = new List<UnityEngine.Object>();

        // Base tint captured before any FlashRed runs.
        m_baseTextureColor = m_material.GetColor("_Color");
        m_baseTextureEmissiveAmount = m_material.GetFloat("_EmisAmt");

        m_allAttachedRenderers = new List<Renderer>();

        // Renderers are filtered by object name here, while the indicator above is found by tag,
        // so only an object actually named "Indicator" stays out of the blink list.
        foreach (Renderer child in transform.GetComponentsInChildren<Renderer>())
        {
            if (child.transform.name != "Indicator")
            {
                m_allAttachedRenderers.Add(child);
            }
        }

        // Fresh copies of the start weapon and spell are spawned at the origin and handed to
        // EquipWeapon and EquipSpell; the swing, magnet and damage code below assume
        // m_equippedMelee is set from here on.
        EquipWeapon(Instantiate(m_startWeapon, Vector3.zero, m_startWeapon.transform.rotation) as GameObject, true);
        EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);

        // Must come before any attack, because every swing and the arc checks index
        // m_startAttackVector and m_finishAttackVector.
        SetUpAttackVectors();

        ChangeToPlayerLayer();

        m_cameraFollow = Camera.main.GetComponent<CameraFollow>();

        m_checkMagnet = true;

        // The eye object is spawned 18 units above the player with z zeroed, parented to the
        // ailment particle spawn point so it follows the player, and bound to this player.
        m_balorEye = Instantiate(Resources.Load<GameObject>("AspectObjects/EyeOfBalor"), (transform.position + (Vector3.up * 18.0f)).ZeroZ(), Quaternion.identity) as GameObject;
        m_balorEye.transform.parent = m_ailmentParticleSpawnPoint;
        m_balorEye.GetComponent<EyeOfBalor>().Initialize(this);
    }

    /// <summary>
    /// Builds the seven swing arcs. Vector3.Angle between start and finish only sets how many 3°
    /// rays a swing casts; the rotation sign set in each coroutine decides which way the sweep
    /// turns. Combo 0: Angle((0.3,0.7),(0.3,-0.7)) ≈ 133.6°, so floor(133.6/3) = 44 rays.
    /// </summary>
    protected virtual void SetUpAttackVectors()
    {
        m_startAttackVector = new Vector3[7];
        m_finishAttackVector = new Vector3[7];

        // Even combo indices 0, 2 and 4 run from up-forward to down-forward; odd indices 1 and 3
        // run from down-forward to up-forward, matching the alternating rotation signs in
        // SwingMelee.
        for (int i = 0; i < 5; ++i)
        {
            if (i % 2 == 0)
            {
                m_startAttackVector[i] = new Vector3(0.3f, 0.7f, 0.0f);
                m_finishAttackVector[i] = new Vector3(0.3f, -0.7f, 0.0f);
            }
            else
            {
                m_startAttackVector[i] = new Vector3(0.3f, -0.7f, 0.0f);
                m_finishAttackVector[i] = new Vector3(0.3f, 0.7f, 0.0f);
            }
        }

        // Index 5 (down power swing) runs from (0.3,-0.7) to (0.75,1.0), about 120°, or 39 rays;
        // index 6 (up power swing) from (0.3,0.7) to (0.2,-0.8), about 143°, or 47 rays.
        for (int i = 5; i < 7; ++i)
        {
            if (i % 2 == 0)
            {
                m_startAttackVector[i] = new Vector3(0.3f, -0.7f, 0.0f);
                m_finishAttackVector[i] = new Vector3(0.75f, 1.0f, 0.0f);
            }
            else
            {
                m_startAttackVector[i] = new Vector3(0.3f, 0.7f, 0.0f);
                m_finishAttackVector[i] = new Vector3(0.2f, -0.8f, 0.0f);
            }
        }
    }

    /// <summary>
    /// Runs base logic, counts down parry immunity, keeps the weapon trail emitting only during
    /// active swing states, dispatches the queued attack and clears blinking once invulnerability
    /// is gone.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // Example: after a parry, immunity holds for 1 s of scaled time; the next frame that
        // drives the timer to zero or below ends immunity and rearms the timer to 1 s.
        if (m_parryImmune)
        {
            m_parryImmuneTime -= Time.deltaTime;
            if (m_parryImmuneTime <= 0.0f)
            {
                m_parryImmune = false;
                m_parryImmuneTime = 1.0f;
            }
        }

        // Trails emit only during combo, air combo and power swing states; all recovery and charge
        // states switch emission off.
        if (m_equippedMelee != null)
        {
            if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboOne ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboTwo ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboThree ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFour ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFive ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingDown ||
                m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp)
            {
                m_equippedMelee.EnableParticleTrailEmission(true);
            }
            else
            {
                m_equippedMelee.EnableParticleTrailEmission(false);
            }
        }

        // Only melee, air melee and special are dispatched; ATTACK_PowerFollow is not handled
        // here. Each attack method returns early without clearing the queue when the state is
        // busy, which makes this a per-frame retry.
        if (m_pendingAttack == PendingAttackType.ATTACK_Melee)
        {
            MeleeAttack();
        }
        else if (m_pendingAttack == PendingAttackType.ATTACK_AirMelee)
        {
            AirMeleeAttack();
        }
        else if (m_pendingAttack == PendingAttackType.ATTACK_Special)
        {
            SpecialAttack();
        }

        // Runs every frame while not invulnerable: it cancels any leftover blink invoke and forces
        // every tracked renderer visible, so the player never stays hidden once invulnerability
        // ends.
        if (!m_isInvulnerable)
        {
            CancelInvoke("InvulnerableBlink");
            foreach (Renderer child in m_allAttachedRenderers)
            {
                child.enabled = true;
            }
        }
    }

    /// <summary>
    /// Adds the attachment and spirit boss bonus on boss targets before the base applies the hit:
    /// 100 damage with a 0.25 boost becomes 125.
    /// </summary>
    public override void DealMeleeDamage(Character a_damageTarget, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        if (a_damageTarget.IsBoss)
        {
            a_damageAmount += Mathf.RoundToInt((float)a_damageAmount * GetTotalBossBoost());
        }

        base.DealMeleeDamage(a_damageTarget, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
    }

    /// <summary>
    /// Spell damage first gains influence × hoarding, then the boss bonus compounds on that.
    /// Example: 100 damage, influence 10, hoarding 0.02 gives 120; against a boss with 0.25 boost
    /// it becomes 120 + 30 = 150.
    /// </summary>
    public override void DealSpellDamage(SpellMovement a_spell, DamageType a_type, GameObject a_hitObject, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        a_damageAmount += Mathf.RoundToInt((float)a_damageAmount * (s_currentInfluence * GetTotalHoardingBonus()));

        if (a_hitObject != null && a_hitObject.GetComponent<Character>() != null && a_hitObject.GetComponent<Character>().IsBoss)
        {
            a_damageAmount += Mathf.RoundToInt((float)a_damageAmount * GetTotalBossBoost());
        }

        base.DealSpellDamage(a_spell, a_type, a_hitObject, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);
    }

    /// <summary>
    /// Resolves an incoming hit. Parry paths run first and return without damage, so a parry
    /// succeeds even while invulnerable. Then invulnerability, god mode, parry immunity, dodge and
    /// spike immunity may cancel the hit; otherwise armor absorbs before health and the reactions
    /// follow.
    /// </summary>
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {

        // Any amount not divisible by 25 goes through the rounding helper with increment 25, so
        // health moves in quarter-heart steps (25 of a 100-point heart).
        if (a_damageAmount % 25 != 0)
        {
            a_damageAmount = DravalixMath.RoundToNearestIncrement(25, a_damageAmount);
        }

        // The weapon may rewrite the amount through ref before the parry checks, so it changes
        // what every later step sees.
        m_equippedMelee.OnDamaged(ref a_damageAmount);

        // Only the Theseus subclass takes doubled knockback momentum.
        if (this is Theseus)
        {
            a_momentum = a_momentum * 2.0f;
        }

        // A hit of a parryable type is parried when the player is in the parry state or a random
        // roll in 0..1 is at or below the weapon's auto-parry chance. Branch order matters:
        // destroyable, then non-destroyable, then projectile, then an Enemy source. A parryable
        // hit that matches none falls through to normal damage.
        if (a_type.CanParry())
        {
            if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Parry ||
                UnityEngine.Random.Range(0.0f, 1.0f) <= m_equippedMelee.GetChanceToAutoParry(this))
            {
                if (a_type.CanParryDestroyable())
                {
                    // This branch casts the source to DamageZone and destroys the whole root
                    // object of that zone.
                    Destroy(((DamageZone)a_damageSource).transform.root.gameObject);
                    m_parryImmune = true;
                    m_parryImmuneTime = 1.0f;
                    ParticleManager.SpawnParryParticle(this.collider.bounds.center);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerProjectileParrySuccess);
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_ParryCounter);
                    GameStats.SetParrySuccess(m_playerNum - 1);
                    return;
                }
                else if (a_type.CanParryNonDestroyable())
                {
                    m_parryImmune = true;
                    m_parryImmuneTime = 1.0f;
                    ParticleManager.SpawnParryParticle(this.collider.bounds.center);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerProjectileParrySuccess);
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_ParryCounter);
                    GameStats.SetParrySuccess(m_playerNum - 1);
                    return;
                }
                else if (a_type.CanParryProjectile())
                {
                    // A parried worm spit turns the player toward its caster, or toward the spit
                    // itself when it has no caster, then is sent back toward the caster's collider
                    // center or straight along the new facing. The player becomes its caster and
                    // it relaunches at three times its speed; the last argument is 5 against a
                    // boss caster and 15 otherwise.
                    if (a_type.CanParryProjectileWormspit() && a_damageSource is WormSpit)
                    {
                        if ((a_damageSource as WormSpit).Caster != null)
                        {
                            if (((WormSpit)a_damageSource).Caster.transform.position.x - this.transform.position.x > 0.0f)
                                m_forwardDirection = ForwardDirection.FORWARD_Right;
                            else
                                m_forwardDirection = ForwardDirection.FORWARD_Left;
                        }
                        else
                        {
                            if (((WormSpit)a_damageSource).transform.position.x - this.transform.position.x > 0.0f)
                                m_forwardDirection = ForwardDirection.FORWARD_Right;
                            else
                                m_forwardDirection = ForwardDirection.FORWARD_Left;
                        }

                        // The facing chosen above decides the fallback direction: Vector3.right ×
                        // (int)m_forwardDirection gives (1,0,0) facing right and (-1,0,0) facing
                        // left.
                        Vector3 reflectDirection = ((WormSpit)a_damageSource).Caster != null ? (((WormSpit)a_damageSource).Caster.collider.bounds.center - ((WormSpit)a_damageSource).transform.position).normalized : Vector3.right * (int)m_forwardDirection;
                        ((WormSpit)a_damageSource).rigidbody.useGravity = false;
                        ((WormSpit)a_damageSource).rigidbody.velocity = Vector3.zero;
                        if ((a_damageSource as WormSpit).Caster != null && (a_damageSource as WormSpit).Caster.IsBoss)
                        {
                            (a_damageSource as WormSpit).Caster = this;
                            (a_damageSource as WormSpit).LaunchSpit(reflectDirection, (a_damageSource as WormSpit).Magnitude * 3.0f, (a_damageSource as WormSpit).Impulse, 5);
                        }
                        else
                        {
                            (a_damageSource as WormSpit).Caster = this;
                            (a_damageSource as WormSpit).LaunchSpit(reflectDirection, (a_damageSource as WormSpit).Magnitude * 3.0f, (a_damageSource as WormSpit).Impulse, 15);
                        }

                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell);
                    }
                    else if (a_type.CanParryProjectileSpell() && a_damageSource is SpellMovement)
                    {
                        // A parried spell faces the player toward its caster, then is reflected at
                        // the caster's collider center with the player as owner, using 5 against a
                        // boss and 15 otherwise. A spell with no caster is destroyed after its
                        // SpawnedObject link is cleared.
                        if ((a_damageSource as SpellMovement).Caster != null)
                        {
                            if (((SpellMovement)a_damageSource).Caster.transform.position.x - this.transform.position.x > 0.0f)
                                m_forwardDirection = ForwardDirection.FORWARD_Right;
                            else
                                m_forwardDirection = ForwardDirection.FORWARD_Left;
                        }
                        else
                        {
                            if (((SpellMovement)a_damageSource).transform.position.x - this.transform.position.x > 0.0f)
                                m_forwardDirection = ForwardDirection.FORWARD_Right;
                            else
                                m_forwardDirection = ForwardDirection.FORWARD_Left;
                        }

                        if ((a_damageSource as SpellMovement).Caster != null)
                        {
                            Vector3 reflectDirection = (((SpellMovement)a_damageSource).Caster.collider.bounds.center - ((SpellMovement)a_damageSource).transform.position).normalized;
                            if ((a_damageSource as SpellMovement).Caster.IsBoss)
                            {
                                (a_damageSource as SpellMovement).Reflect(reflectDirection, this, 5);
                            }
                            else
                            {
                                (a_damageSource as SpellMovement).Reflect(reflectDirection, this, 15);
                            }
                        }
                        else
                        {
                            if ((a_damageSource as SpellMovement).SpawnedObject != null)
                            {
                                (a_damageSource as SpellMovement).SpawnedObject = null;
                            }

                            Destroy((a_damageSource as SpellMovement).gameObject);
                        }

                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell);
                    }

                    // Every projectile parry grants 1 s of parry immunity and enters the counter
                    // state, whether or not the source matched worm spit or spell.
                    m_parryImmune = true;
                    m_parryImmuneTime = 1.0f;
                    ParticleManager.SpawnParryParticle(this.collider.bounds.center);
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerProjectileParrySuccess);
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_ParryCounter);
                    GameStats.SetParrySuccess(m_playerNum - 1);
                    return;
                }
                else if (a_damageSource is Enemy)
                {
                    ParryCounter(a_damageSource as Enemy);
                    m_parryImmune = true;
                    m_parryImmuneTime = 1.0f;
                    ParticleManager.SpawnPlayerHitParticle(this.collider.bounds.center);
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_ParryCounter);
                    GameStats.SetParrySuccess(m_playerNum - 1);

                    // Parrying a Stalker while it is in its dash attack state unlocks an
                    // achievement.
                    if (a_damageSource is Stalker && (a_damageSource as Stalker).StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_DashAttack)
                    {
                        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_PARRY_STALKER_DASH);
                    }
                    return;
                }
            }
        }

        // Immunity checks sit after the parry branches, so invulnerability, god mode, the counter
        // state or parry immunity block damage but not parries.
        if (m_isInvulnerable || SettingsManager.GodMode || m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter || m_parryImmune)
        {
            return;
        }

        // DodgeAttack is the inherited chance to ignore the hit entirely; it runs after immunity
        // and before any damage bookkeeping.
        if (DodgeAttack())
        {
            ParticleManager.SpawnHachimanDodgeEffect(transform.position);
            return;
        }

        // Spike hits are ignored outright when GetImmuneToSpikes reports immunity; otherwise they
        // add the impale sound and continue.
        if (a_type == DamageType.DAMAGE_Spikes && GetImmuneToSpikes())
        {
            return;
        }
        else if (a_type == DamageType.DAMAGE_Spikes)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpikeImpale);
        }

        // The Ghat subclass has a 30 % chance to take double damage, checked after rounding, so 50
        // becomes 100.
        if (this is Ghat && UnityEngine.Random.Range(0.0f, 1.0f) <= 0.3f)
        {
            a_damageAmount *= 2;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GhatHurtCrit);
        }

        // Works out which Enemy type to credit in nemesis stats: the source itself, or the caster
        // or source owner of a spell, worm spit, damage zone, spike or barrel. Sources with no
        // enemy behind them are not recorded.
        bool playHealthArmorTick = false;
        if (a_damageSource != null)
        {
            if (a_damageSource is Enemy)
            {
                GameStats.SetNemesisDamage(m_playerNum - 1, (a_damageSource as Enemy).m_type, a_damageAmount);
            }
            else if (a_damageSource is SpellMovement && (a_damageSource as SpellMovement).Caster != null && (a_damageSource as SpellMovement).Caster is Enemy)
            {
                GameStats.SetNemesisDamage(m_playerNum - 1, ((a_damageSource as SpellMovement).Caster as Enemy).m_type, a_damageAmount);
            }
            else if (a_damageSource is WormSpit && (a_damageSource as WormSpit).Caster != null && (a_damageSource as WormSpit).Caster is Enemy)
            {
                GameStats.SetNemesisDamage(m_playerNum - 1, ((a_damageSource as WormSpit).Caster as Enemy).m_type, a_damageAmount);
            }
            else if (a_damageSource is DamageZone && (a_damageSource as DamageZone).Source != null && (a_damageSource as DamageZone).Source is Enemy)
            {
                GameStats.SetNemesisDamage(m_playerNum - 1, ((a_damageSource as DamageZone).Source as Enemy).m_type, a_damageAmount);
            }
            else if (a_damageSource is Spikes && (a_damageSource as Spikes).Source != null && (a_damageSource as Spikes).Source is Enemy)
            {
                GameStats.SetNemesisDamage(m_playerNum - 1, ((a_damageSource as Spikes).Source as Enemy).m_type, a_damageAmount);
            }
            else if (a_damageSource is Barrel && (a_damageSource as Barrel).Source != null && (a_damageSource as Barrel).Source is Enemy)
            {
                GameStats.SetNemesisDamage(m_playerNum - 1, ((a_damageSource as Barrel).Source as Enemy).m_type, a_damageAmount);
            }
        }

        // Armor absorbs first and overflow reaches health. Example: armor 50, health 300, damage
        // 100: armor drops to -50 with 50 recorded, then health takes the 50 overflow to 250 with
        // 50 recorded, and armor is set back to 0.
        if (a_damageAmount > 0)
        {
            if (m_currentArmorHealth <= 0)
            {
                GameStats.SetDamageTaken(m_playerNum - 1, Mathf.Min(m_currentHealth, a_damageAmount));
                m_currentHealth -= a_damageAmount;
                // The armored-heart tick is requested only when the hit leaves health in 1..99,
                // that is, inside the last heart but still alive.
                if (m_currentHealth > 0 && m_currentHealth < 100)
                {
                    playHealthArmorTick = true;
                }
            }
            else
            {
                GameStats.SetDamageTaken(m_playerNum - 1, Mathf.Min(m_currentArmorHealth, a_damageAmount));
                m_currentArmorHealth -= a_damageAmount;
                if (m_currentArmorHealth < 0)
                {
                    GameStats.SetDamageTaken(m_playerNum - 1, Mathf.Min(m_currentHealth, -m_currentArmorHealth));
                    m_currentHealth += m_currentArmorHealth;
                    if (m_currentHealth > 0 && m_currentHealth < 100)
                    {
                        playHealthArmorTick = true;
                    }
                    m_currentArmorHealth = 0;
                }
            }
        }

        // The camera shakes on every hit that gets this far, even when the amount is zero.
        m_cameraFollow.InitializeCameraShake(0.25f, 2.0f, false);
        // With aspect buffs on, each filled player slot is reset and told of the hit; with them
        // off, only the single event aspect is, if any.
        if (m_aspectBuffsEnabled)
        {
            for (int i = 0; i < m_playerAspectSlots; ++i)
            {
                if (m_playerAspects[i] != null)
                {
                    m_playerAspects[i].ResetPlayer();
                    m_playerAspects[i].PlayerHit(this);
                }
            }
        }
        else if (m_eventAspect != null)
        {
            m_eventAspect.ResetPlayer();
            m_eventAspect.PlayerHit(this);
        }

        // Each weapon attachment and consumed spirit gets the damage callback. Each one that
        // grants armored hearts adds 100 armor when the hit left health in its last heart, so two
        // such sources add 200.
        if (m_spiritBuffsEnabled)
        {
            foreach (WeaponAttachment attachment in m_equippedMelee.Attachments)
            {
                attachment.OnDamaged(this, a_damageAmount, this.collider.bounds.center);

                if (playHealthArmorTick && attachment.GrantsArmoredHeart())
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
                    AdjustArmoredHealth(100);
                }
            }

            foreach (Spirit spirit in m_consumedSpirits)
            {
                spirit.Attachment.OnDamaged(this, a_damageAmount, this.collider.bounds.center);

                if (playHealthArmorTick && spirit.Attachment.GrantsArmoredHeart())
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
                    AdjustArmoredHealth(100);
                }
            }
        }

        // Shield-type damage picks its sound by whether the player flinches; poison, fire and
        // lightning auras get their own sounds; everything else plays the normal hurt sound.
        if (a_type == DamageType.DAMAGE_Shield && !ImmuneToInvulnerableFlinch())
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerTakeDamage, FLASH_RED_TIME);
        }
        else if (a_type == DamageType.DAMAGE_Shield && ImmuneToInvulnerableFlinch())
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerWeaponHit);
        }
        else if (a_type == DamageType.DAMAGE_PoisonAura)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketSword);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerTakeDamage);
        }
        else if (a_type == DamageType.DAMAGE_FireAura)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_FireJumping);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerTakeDamage);
        }
        else if (a_type == DamageType.DAMAGE_LightningBall)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaiginBody);
        }
        else
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerTakeDamage);
        }

        // Invulnerability, blinking, the red flash and the hit particle follow only real damage,
        // so a zero-damage hit never grants invulnerability.
        if (a_damageAmount > 0)
        {
            SetInvulnerable();
            InvokeRepeating("InvulnerableBlink", 0.0f, INVULNERABLE_BLINK_RATE);
            StartCoroutine("FlashRed");

            ParticleManager.SpawnPlayerHitParticle(this.collider.bounds.center);
        }

        // Latches the critical warning the first time health reaches a quarter of max or less:
        // with 300 max, at 75 or below. Nothing in this class clears the flag again.
        if (m_isHealthCritical == false && m_currentHealth <= (m_maxHealth / 4))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HealthCritical);
            m_isHealthCritical = true;
        }

        // Health is floored at 0 before Killed so readers never see it negative. A surviving
        // player is knocked back and enters the hit state unless flinch-immune or using an item.
        if (m_currentHealth <= 0)
        {
            m_currentHealth = 0;
            Killed(a_momentum);
        }
        else if (!ImmuneToInvulnerableFlinch() && !m_stateMachine.IsUsingItem)
        {
            m_movement.ForwardForce = a_momentum.x;
            m_movement.UpForce = a_momentum.y;

            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hit);
        }
    }

    /// <summary>
    /// Moves the player and every child object that has a renderer onto the player-one layer when
    /// m_playerNum is 1 and onto the player-two layer for any other value. Children without
    /// renderers keep their layers.
    /// </summary>
    private void ChangeToPlayerLayer()
    {
        if (m_playerNum == 1)
        {
            this.gameObject.layer = Layer.PlayerOne;
            Renderer[] thingsToChange = this.GetComponentsInChildren<Renderer>();
            foreach (Renderer thingToChange in thingsToChange)
            {
                thingToChange.gameObject.layer = Layer.PlayerOne;
            }
        }
        else
        {
            this.gameObject.layer = Layer.PlayerTwo;
            Renderer[] thingsToChange = this.GetComponentsInChildren<Renderer>();
            foreach (Renderer thingToChange in thingsToChange)
            {
                thingToChange.gameObject.layer = Layer.PlayerTwo;
            }
        }
    }

    /// <summary>
    /// Plays the parry sound and particle at the countered character, then runs DoParryCounter as a
    /// named coroutine so it can be stopped by name.
    /// </summary>
    public override void ParryCounter(Character a_character)
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerParrySuccess);
        ParticleManager.SpawnParryParticle(a_character.collider.bounds.center);

        StartCoroutine("DoParryCounter", a_character);
    }

    /// <summary>
    /// Three-frame counter. Frame one slows time, faces the enemy and sets a 140 lunge force toward
    /// it if the enemy's near edge is more than half the weapon range away. Frame two repeats the
    /// force and fully staggers a non-boss. Frame three repeats it and lands a launching hit.
    /// </summary>
    private IEnumerator DoParryCounter(Character a_character)
    {
        m_gameManager.SetTimeScale(0.2f, 1.0f);

        float _speed = 0.0f;

        // Facing changes only when the enemy is strictly to the other side; an enemy at exactly
        // the same x keeps the current facing.
        if (a_character.transform.position.x - this.transform.position.x < 0.0f && m_forwardDirection != ForwardDirection.FORWARD_Left)
        {
            m_forwardDirection = ForwardDirection.FORWARD_Left;
        }
        else if (a_character.transform.position.x - this.transform.position.x > 0.0f && m_forwardDirection != ForwardDirection.FORWARD_Right)
        {
            m_forwardDirection = ForwardDirection.FORWARD_Right;
        }

        if (m_forwardDirection == ForwardDirection.FORWARD_Right)
        {
            // Example: weapon range 4, facing right, enemy's left edge 3 units ahead: 3 > 2, so
            // the player lunges at 140; at 1.5 units the force stays 0.
            if (a_character.transform.collider.bounds.min.x - this.transform.position.x > (EquippedMeleeWeapon.Range / 2.0f))
            {
                _speed = 140.0f;
            }
        }
        else if (m_forwardDirection == ForwardDirection.FORWARD_Left)
        {
            if (this.transform.position.x - a_character.transform.collider.bounds.max.x > (EquippedMeleeWeapon.Range / 2.0f))
            {
                _speed = -140.0f;
            }
        }

        // The force is re-applied on each of the three frames, presumably because movement resets
        // it; the code sets it before each yield.
        this.m_movement.ForwardForce = _speed;

        yield return null;


        this.m_movement.ForwardForce = _speed;

        if (!a_character.IsBoss)
        {
            a_character.TakeStaggerDamage(this, a_character.MaxStagger);
        }

        yield return null;

        this.m_movement.ForwardForce = _speed;

        // The target is flagged as launched by this player and as parried before the damage call,
        // so code reacting to the hit can read these flags.
        a_character.WasLaunched = true;
        a_character.WasLaunchedBy = this;

        a_character.WasParried = true;

        // Four times the weapon's base damage, with no stagger, goes through this class's
        // DealMeleeDamage so the boss bonus still applies. Momentum is (-enemyFacing, 1, 0) ×
        // launch factor: an enemy facing right with launch factor 20 gets (-20, 20, 0).
        this.DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, EquippedMeleeWeapon.m_damage * 4, 0, (((float)-((int)a_character.Forward)) * Vector3.right + new Vector3(0.0f, 1.0f, 0.0f)) * EquippedMeleeWeapon.m_launchFactor, GetTotalMeleeSpeed());
        // The target's attacks and invokes are stopped after the hit so it cannot finish an attack
        // it had started.
        a_character.StopAttacks();
        a_character.CancelInvoke();
    }

    /// <summary>
    /// Ground attack entry, called from Update when ATTACK_Melee is queued. Busy states return
    /// without clearing the queue. Otherwise a magnet lunge may replace the swing; if not, the
    /// combo advances and SwingMelee starts.
    /// </summary>
    public override void MeleeAttack()
    {
        base.MeleeAttack();

        if (m_equippedMelee == null)
        {
            return;
        }

        // Any hit, combo, recovery, power swing, charge or magnet state blocks a new ground swing;
        // only the fifth air interrupt recovery of that family is listed.
        if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePostComboRecover ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingDown ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerChargeMandatory ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerChargeInterupt ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingMandatoryRecovery ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet)
        {
            return;
        }

        // Magnet cone: with any input direction, 20 rays are cast from the controller center,
        // starting 30° clockwise of the input and stepping 3° counter-clockwise, so they cover
        // -30° to +27°, each as long as GetTotalMagnetDistance.
        if (m_checkMagnet)
        {
            if (InputManager.GetNormalizedDirection(this.collider.bounds.center, m_inputType) != Vector3.zero)
            {
                List<RaycastHit> hits = new List<RaycastHit>();
                List<Character> _charHit = new List<Character>();
                List<DynamicObject> _objectHit = new List<DynamicObject>();

                float coneWidth = 60.0f;
                int rays = 20;

                Vector3 direction = Quaternion.AngleAxis(-(coneWidth / 2.0f), Vector3.forward) * InputManager.GetNormalizedDirection(this.collider.bounds.center, m_inputType);

                Quaternion incrementor = Quaternion.AngleAxis(coneWidth / rays, Vector3.forward);

                for (int r = 0; r < rays; r++, direction = incrementor * direction)
                {
                    RaycastHit hit;
                    // Only the first collider along each ray counts, so a wall or object in front
                    // hides anything behind it.
                    if (Physics.Raycast(this.m_movement.Controller.bounds.center, direction, out hit, GetTotalMagnetDistance()))
                    {
                        Character _character = hit.transform.root.GetComponent<Character>();
                        DynamicObject _object = hit.transform.GetComponent<DynamicObject>();
                        // Qualifying characters are magnetic, hostile, not yet counted and either
                        // unshielded or facing the same way as the player. Dynamic objects also
                        // qualify and are deduplicated separately.
                        if (_character != null && _character.Magnetic && (!_character.OwnsAShield || (_character.OwnsAShield && (_character.Forward == m_forwardDirection))) && !_charHit.Contains(_character) && FactionManager.IsEnemy(this, _character))
                        {
                            hits.Add(hit);
                            _charHit.Add(_character);
                        }
                        else if (_object != null && !_objectHit.Contains(_object))
                        {
                            hits.Add(hit);
                            _objectHit.Add(_object);
                        }
                    }
                }

                if (hits.Count > 0)
                {
                    _charHit.Clear();
                    _charHit = null;
                    _objectHit.Clear();
                    _objectHit = null;
                    RaycastHit[] oneFrameHits = hits.ToArray();
                    hits.Clear();
                    hits = null;
                    // Hits are sorted by distance and only the nearest is considered.
                    Array.Sort(oneFrameHits, delegate (RaycastHit hit1, RaycastHit hit2) { return hit1.distance.CompareTo(hit2.distance); });

                    // Lunges only when the nearest hit is not tagged DynamicObject and lies beyond
                    // weapon range; a nearby target or an object in front makes the code swing
                    // normally instead.
                    if (!oneFrameHits[0].collider.CompareTag("DynamicObject") && oneFrameHits[0].distance > EquippedMeleeWeapon.Range)
                    {
                        // If the movement accepts the magnet target, the swing is skipped. An
                        // airborne target turns the queued attack into air melee so Update follows
                        // up in the air; otherwise the queue keeps its value.
                        if (m_movement.SetMagnetTarget(oneFrameHits[0].transform.root))
                        {
                            if (!oneFrameHits[0].transform.root.GetComponent<CharacterController>().isGrounded)
                            {
                                m_pendingAttack = PendingAttackType.ATTACK_AirMelee;
                            }

                            m_checkMagnet = false;
                            return;
                        }
                    }
                }
                else
                {
                    hits.Clear();
                    hits = null;
                    _charHit.Clear();
                    _charHit = null;
                    _objectHit.Clear();
                    _objectHit = null;
                }
            }
        }

        // Reached only when no lunge happened, so the next call searches the cone again.
        m_checkMagnet = true;

        int _nextComboNum = 0;
        // Continuing combo number n enters combo state n+1 and uses swing index n. Example with
        // MaxComboSwings 3: numbers 1 and 2 lead to ComboTwo and ComboThree, number 3 fails the <
        // 3 test and restarts at ComboOne.
        if (m_stateMachine.ShouldContinueCombo && m_stateMachine.CurrentComboNum < m_equippedMelee.MaxComboSwings)
        {
            int comboNum = m_stateMachine.CurrentComboNum;
            switch (comboNum)
            {
                case 1:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeComboTwo);
                    _nextComboNum = 1;
                    break;
                case 2:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeComboThree);
                    _nextComboNum = 2;
                    break;
                case 3:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeComboFour);
                    _nextComboNum = 3;
                    break;
                case 4:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeComboFive);
                    _nextComboNum = 4;
                    break;
                default:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeComboOne);
                    _nextComboNum = 0;
                    break;
            }
        }
        else
        {
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeComboOne);
            _nextComboNum = 0;
        }

        // Each filled weapon aspect slot is told of the swing, or the single event aspect when
        // aspect buffs are off.
        if (m_aspectBuffsEnabled)
        {
            for (int i = 0; i < m_weaponAspectSlots; ++i)
            {
                if (m_weaponAspects[i] != null)
                {
                    m_weaponAspects[i].WeaponSwung(this);
                }
            }
        }
        else if (m_eventAspect != null)
        {
            m_eventAspect.WeaponSwung(this);
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing);
        // swingForward 1 keeps the normal sweep and push direction; swungFromPlayer makes the
        // weapon's own WeaponSwung run in the coroutine.
        SwingMeleeParam param = new SwingMeleeParam();
        param.swingNum = _nextComboNum;
        param.swingForward = 1;
        param.swungFromPlayer = true;
        StartCoroutine("SwingMelee", param);

        // Clearing the queue here stops Update from starting the same attack again next frame.
        m_pendingAttack = PendingAttackType.ATTACK_None;
    }

    /// <summary>
    /// Sweeps one combo arc. The ray count comes from the arc angle at 3° per ray and is spread
    /// over GetTotalSwingSpeed seconds. Each ray may strike enemies, dynamic objects or corpses;
    /// overlapping enemies are struck from m_insideObjectList; hit characters are pushed with the
    /// player. Each target is hit at most once per swing.
    /// </summary>
    private IEnumerator SwingMelee(SwingMeleeParam a_param)
    {
        if (a_param.swungFromPlayer)
        {
            m_equippedMelee.WeaponSwung(this);
        }

        // Extra parameters
        int _swingNum = a_param.swingNum;
        // Example: 44 rays over a swing speed of 0.25 s gives 176 rays per second, about 2.9 rays
        // per frame at 60 fps.
        int _swingForward = a_param.swingForward;

        // Local list of objects already struck in this swing; only a natural end of the sweep
        // clears it.
        List<GameObject> m_totalHitList = new List<GameObject>();

        float _angleOffset = 3.0f;
        int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(m_startAttackVector[_swingNum].x * (int)m_forwardDirection, m_startAttackVector[_swingNum].y, 0.0f),
            new Vector3(m_finishAttackVector[_swingNum].x * (int)m_forwardDirection, m_finishAttackVector[_swingNum].y, 0.0f)) / _angleOffset);
        float _totalRaysPerSecond = (float)_totalRays / GetTotalSwingSpeed();

        float _currentRayCount = 0.0f;
        int _raysUsedSoFar = 0;

        float _forwardMovement = 0.0f;
        Vector3 _currentDirection = new Vector3(m_startAttackVector[_swingNum].x * (int)m_forwardDirection, m_startAttackVector[_swingNum].y, 0.0f);
        Quaternion _incrementor = Quaternion.AngleAxis(-_angleOffset, Vector3.forward);

        // StartCoroutine runs this body at once up to its first yield, so CurrentState here is the
        // combo state MeleeAttack just entered. Odd combos rotate clockwise and even ones
        // counter-clockwise, mirrored by facing; a non-combo state keeps -3° and zero forward
        // movement.
        switch (m_stateMachine.CurrentState)
        {
            case CharacterStateMachine.CharacterState.STATE_MeleeComboOne:
                _forwardMovement = m_meleeComboMoveForces[0] * (int)m_forwardDirection;
                _incrementor = Quaternion.AngleAxis(-_angleOffset * (((int)m_forwardDirection) * _swingForward), Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeComboTwo:
                _forwardMovement = m_meleeComboMoveForces[1] * (int)m_forwardDirection;
                _incrementor = Quaternion.AngleAxis(_angleOffset * (((int)m_forwardDirection) * _swingForward), Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeComboThree:
                _forwardMovement = m_meleeComboMoveForces[2] * (int)m_forwardDirection;
                _incrementor = Quaternion.AngleAxis(-_angleOffset * (((int)m_forwardDirection) * _swingForward), Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeComboFour:
                _forwardMovement = m_meleeComboMoveForces[3] * (int)m_forwardDirection;
                _incrementor = Quaternion.AngleAxis(_angleOffset * (((int)m_forwardDirection) * _swingForward), Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeComboFive:
                _forwardMovement = m_meleeComboMoveForces[4] * (int)m_forwardDirection;
                _incrementor = Quaternion.AngleAxis(-_angleOffset * (((int)m_forwardDirection) * _swingForward), Vector3.forward);
                break;
        }

        while (_raysUsedSoFar < _totalRays)
        {
            // Rays accumulate fractionally and are issued by rounding. At 2.93 per frame: frame
            // one rounds 2.93 to 3 rays, frame two rounds 5.87 to 6 for 3 more, and the sweep
            // always ends exactly at the total.
            _currentRayCount += (_totalRaysPerSecond * Time.deltaTime);
            int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;
            for (int i = 0; i < _raysThisFrame; ++i)
            {
                if (_raysUsedSoFar >= _totalRays)
                {
                    break;
                }

                // With the controller gone, every coroutine on this object is stopped and the
                // yield never resumes.
                if (this.m_movement.Controller == null)
                {
                    StopAllCoroutines();
                    yield return null;
                }

                // Each ray starts at half the controller's height above the player's origin and
                // reaches weapon range; the direction rotates by one step after every cast.
                RaycastHit[] _hits = Physics.RaycastAll(transform.position + (Vector3.up * (this.m_movement.Controller.height / 2)), _currentDirection, m_equippedMelee.Range);
                _currentDirection = _incrementor * _currentDirection;

                for (int j = 0; j < _hits.Length; ++j)
                {
                    // Enemy-tagged hits use the Character on the hit transform itself, not its
                    // root, and are skipped if missing or not hostile.
                    if (_hits[j].transform.CompareTag("Enemy") && _hits[j].transform.gameObject != null && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        Character _character = _hits[j].transform.GetComponent<Character>();
                        if (_character == null || !FactionManager.IsEnemy(this, _character))
                        {
                            continue;
                        }
                        else if (_character.OwnsAShield && _character.GetComponentInChildren<Shield>().ShieldHit(this))
                        {
                            StopCoroutine("SwingMelee");
                            yield return null;
                        }
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        MeleeDamage(_character, _swingNum, _swingForward);
                    }
                    else if (_hits[j].transform.CompareTag("DynamicObject") && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        m_stateMachine.Rumble = true;
                        _hits[j].transform.GetComponent<DynamicObject>().TakeDamage(GetTotalMeleePower(), Vector3.zero, this);
                        ParticleManager.SpawnHitSmokeParticle(this, _hits[j].collider.bounds.center);
                    }
                    else if (_hits[j].transform.CompareTag("Corpse") && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        m_stateMachine.Rumble = true;
                        _hits[j].rigidbody.AddForce((float)((int)m_forwardDirection) * Vector3.right * 15.0f, ForceMode.Impulse);
                    }
                }

                _raysUsedSoFar++;
            }
            // Walks the overlap list backwards, applying the same faction, shield and
            // once-per-swing rules as the rays.
            for (int i = m_insideObjectList.Count - 1; i >= 0; --i)
            {
                Character _character = m_insideObjectList[i] as Character;
                if (_character != null && !m_totalHitList.Contains(_character.gameObject) && FactionManager.IsEnemy(this, _character))
                {
                    if (_character.OwnsAShield && _character.GetComponentInChildren<Shield>().ShieldHit(this))
                    {
                        StopCoroutine("SwingMelee");
                        yield return null;
                    }
                    m_totalHitList.Add(_character.gameObject);
                    MeleeDamage(_character, _swingNum, _swingForward);
                }
            }

            // Every hit character that does not resist external forces is pushed with the player's
            // swing force. If any hit character resists, the player is not moved this frame, so it
            // does not run through that target.
            bool _shouldMoveThisFrame = true;
            foreach (GameObject _object in m_totalHitList)
            {
                if (_object != null)
                {
                    Character _character = _object.GetComponent<Character>();
                    if (_character != null && _character.CharacterMovement != null && !_character.ResistsExternalMovementForces)
                    {
                        _character.CharacterMovement.ForwardForce = (_forwardMovement * _swingForward);
                    }
                    else if (_character != null && _character.ResistsExternalMovementForces)
                    {
                        _shouldMoveThisFrame = false;
                    }
                }
            }

            if (_shouldMoveThisFrame)
            {
                this.m_movement.ForwardForce = _forwardMovement;
            }

            // Waits one frame before issuing more rays.
            yield return 0;
        }

        m_totalHitList.Clear();
        m_totalHitList = null;
    }

    /// <summary>
    /// Applies one ground combo hit. Damage is power × (1 + swing index × 0.5): with power 20,
    /// index 2 gives 40 and index 4 gives 60. Only the last swing of the weapon's combo calls
    /// finisher aspects, shakes the camera and knocks back.
    /// </summary>
    public virtual void MeleeDamage(Character a_character, int a_swingNum, int a_swingForward)
    {
        m_stateMachine.Rumble = true;

        int _meleeDamage = GetTotalMeleePower() + Mathf.RoundToInt((float)GetTotalMeleePower() * ((float)a_swingNum * 0.5f));
        // Smoke size grows with damage: 40 damage gives 1.35 + 0.08 = 1.43.
        float _hitSmokeSize = 1.35f + ((float)_meleeDamage / 500.0f);
        // Despite the name, this adds mana from attachments and spirits on every connecting hit.
        GetTotalManaRestoration();

        // The finisher index is MaxComboSwings - 1: with a three-swing weapon, index 2.
        if (a_swingNum == m_equippedMelee.MaxComboSwings - 1)
        {
            if (m_aspectBuffsEnabled)
            {
                for (int i = 0; i < m_weaponAspectSlots; ++i)
                {
                    if (m_weaponAspects[i] != null)
                    {
                        m_weaponAspects[i].WeaponHitOnComboFinish(a_character, this);
                    }
                }
            }
            else if (m_eventAspect != null)
            {
                m_eventAspect.WeaponHitOnComboFinish(a_character, this);
            }

            // Finisher particles need the target's movement controller for their position and are
            // skipped when it is missing.
            if (a_character.CharacterMovement != null && a_character.CharacterMovement.Controller != null)
            {
                Aspect.AspectType _particleReplace = Aspect.AspectType.ASPECT_Invalid;
                if (m_aspectBuffsEnabled)
                {
                    for (int j = 0; j < m_weaponAspects.Length; ++j)
                    {
                        // The first aspect that reports a replacement stops the search; only a
                        // Shiva replacement swaps the smoke and slash particles for the crit
                        // particle.
                        if (m_weaponAspects[j] != null && m_weaponAspects[j].WeaponReplaceHitParticle(ref _particleReplace))
                        {
                            break;
                        }
                    }
                }
                else if (m_eventAspect != null)
                {
                    m_eventAspect.WeaponReplaceHitParticle(ref _particleReplace);
                }

                if (_particleReplace == Aspect.AspectType.ASPECT_Shiva)
                {
                    ParticleManager.SpawnShivaCritParticle(a_character.CharacterMovement.Controller.bounds.center);
                }
                else
                {
                    ParticleManager.SpawnHitSmokeParticle(this, a_character.CharacterMovement.Controller.bounds.center);
                    ParticleManager.SpawnAirSlashParticle(a_character.CharacterMovement.Controller.bounds.center, _hitSmokeSize);
                }
            }

            StateMachine.Rumble = true;

            m_cameraFollow.InitializeCameraShake(0.25f, 1.5f, false);

            // Enemies that resist combo knockback take the finisher's damage with zero momentum.
            if (a_character as Enemy != null && (a_character as Enemy).ResistsComboKnockback)
            {
                DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, _meleeDamage, GetTotalMeleeStagger(), Vector3.zero, GetTotalMeleeSpeed());
            }
            else
            {
                // Knockback scale is the larger of 25 and knockback power times a random 0.25–0.5.
                // Power 80 rolling 0.4 gives 32; power 40 gives at most 20, so 25 is used.
                float _chanceForHard = UnityEngine.Random.Range(0.25f, 0.50f);
                DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, _meleeDamage, GetTotalMeleeStagger(), 
                    new Vector3(m_comboFinishHitDirection.x * (int)m_forwardDirection * a_swingForward, m_comboFinishHitDirection.y, 0.0f) * Mathf.Max(25.0f, GetTotalKnockbackPower() * _chanceForHard), GetTotalMeleeSpeed());
            }

            // The next finisher direction is Vector3.right turned toward up by a random 0.6–1.04
            // radians (about 34°–60°), so consecutive finishers launch at varied angles.
            float _randomSwing = UnityEngine.Random.Range(0.6f, 1.04f);
            m_comboFinishHitDirection = Vector3.RotateTowards(Vector3.right, Vector3.up, _randomSwing, 1.0f).normalized;
        }
        else
        {
            // Non-final swings show hit particles and deal damage with zero momentum, leaving the
            // target where it is.
            Aspect.AspectType _particleReplace = Aspect.AspectType.ASPECT_Invalid;
            if (m_aspectBuffsEnabled)
            {
                for (int j = 0; j < m_weaponAspects.Length; ++j)
                {
                    if (m_weaponAspects[j] != null && m_weaponAspects[j].WeaponReplaceHitParticle(ref _particleReplace))
                    {
                        break;
                    }
                }
            }
            else if (m_eventAspect != null)
            {
                m_eventAspect.WeaponReplaceHitParticle(ref _particleReplace);
            }

            if (_particleReplace == Aspect.AspectType.ASPECT_Shiva)
            {
                ParticleManager.SpawnShivaCritParticle(a_character.CharacterMovement.Controller.bounds.center);
            }
            else
            {
                ParticleManager.SpawnHitSmokeParticle(this, a_character.CharacterMovement.Controller.bounds.center);
                ParticleManager.SpawnAirSlashParticle(a_character.CharacterMovement.Controller.bounds.center, _hitSmokeSize);
            }

            m_stateMachine.Rumble = true;

            DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, _meleeDamage, GetTotalMeleeStagger(), Vector3.zero, GetTotalMeleeSpeed());
        }
    }

    /// <summary>
    /// Air counterpart of MeleeAttack, dispatched for ATTACK_AirMelee. A lunge at a grounded target
    /// queues a ground melee instead. The air combo continues without a max-swings check, the
    /// launch counter is updated on the last swing, and StayInAirCombat keeps the player airborne
    /// if an enemy is within the arc.
    /// </summary>
    public override void AirMeleeAttack()
    {
        base.AirMeleeAttack();

        if (m_equippedMelee == null)
        {
            return;
        }

        if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePostComboRecover ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingDown ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerChargeMandatory ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerChargeInterupt ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingMandatoryRecovery ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet)
        {
            return;
        }

        // Same 20-ray magnet cone as the ground attack, compared against the weapon's range.
        if (m_checkMagnet)
        {
            if (InputManager.GetNormalizedDirection(this.collider.bounds.center, m_inputType) != Vector3.zero)
            {
                List<RaycastHit> hits = new List<RaycastHit>();
                List<Character> _charHit = new List<Character>();
                List<DynamicObject> _objectHit = new List<DynamicObject>();

                float coneWidth = 60.0f;
                int rays = 20;

                Vector3 direction = Quaternion.AngleAxis(-(coneWidth / 2.0f), Vector3.forward) * InputManager.GetNormalizedDirection(this.collider.bounds.center, m_inputType);

                Quaternion incrementor = Quaternion.AngleAxis(coneWidth / rays, Vector3.forward);

                for (int r = 0; r < rays; r++, direction = incrementor * direction)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(this.m_movement.Controller.bounds.center, direction, out hit, GetTotalMagnetDistance()))
                    {
                        Character _character = hit.transform.root.GetComponent<Character>();
                        DynamicObject _object = hit.transform.GetComponent<DynamicObject>();
                        if (_character != null && _character.Magnetic && (!_character.OwnsAShield || (_character.OwnsAShield && (_character.Forward == m_forwardDirection))) && !_charHit.Contains(_character) && FactionManager.IsEnemy(this, _character))
                        {
                            hits.Add(hit);
                            _charHit.Add(_character);
                        }
                        else if (_object != null && !_objectHit.Contains(_object))
                        {
                            hits.Add(hit);
                            _objectHit.Add(_object);
                        }
                    }
                }

                if (hits.Count > 0)
                {
                    _charHit.Clear();
                    _charHit = null;
                    _objectHit.Clear();
                    _objectHit = null;
                    RaycastHit[] oneFrameHits = hits.ToArray();
                    hits.Clear();
                    hits = null;
                    Array.Sort(oneFrameHits, delegate (RaycastHit hit1, RaycastHit hit2) { return hit1.distance.CompareTo(hit2.distance); });

                    if (!oneFrameHits[0].collider.CompareTag("DynamicObject") && oneFrameHits[0].distance > m_equippedMelee.Range)
                    {
                        if (m_movement.SetMagnetTarget(oneFrameHits[0].transform.root))
                        {
                            if (oneFrameHits[0].transform.root.GetComponent<CharacterController>().isGrounded)
                            {
                                m_pendingAttack = PendingAttackType.ATTACK_Melee;
                            }

                            m_checkMagnet = false;
                            return;
                        }
                    }
                }
                else
                {
                    hits.Clear();
                    hits = null;
                    _charHit.Clear();
                    _charHit = null;
                    _objectHit.Clear();
                    _objectHit = null;
                }
            }
        }

        m_checkMagnet = true;

        int _nextComboNum = 0;
        // Air combo numbering mirrors the ground combo: number n enters air combo state n+1 with
        // swing index n, and anything else restarts at AirComboOne.
        if (m_stateMachine.ShouldContinueAirCombo)
        {
            int comboNum = m_stateMachine.CurrentAirComboNum;
            switch (comboNum)
            {
                case 1:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo);
                    _nextComboNum = 1;
                    break;
                case 2:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree);
                    _nextComboNum = 2;
                    break;
                case 3:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour);
                    _nextComboNum = 3;
                    break;
                case 4:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive);
                    _nextComboNum = 4;
                    break;
                default:
                    m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne);
                    _nextComboNum = 0;
                    break;
            }
        }
        else
        {
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne);
            _nextComboNum = 0;
        }

        if (m_aspectBuffsEnabled)
        {
            for (int i = 0; i < m_weaponAspects.Length; ++i)
            {
                if (m_weaponAspects[i] != null)
                {
                    m_weaponAspects[i].WeaponSwung(this);
                }
            }
        }
        else if (m_eventAspect != null)
        {
            m_eventAspect.WeaponSwung(this);
        }

        // Toggled here before the swing lands, so AirMeleeDamage on this swing already sees the
        // new value.
        if (_nextComboNum == (m_equippedMelee.MaxComboSwings - 1))
        {
            if (m_airCombosCompleted == 1)
            {
                m_airCombosCompleted = 0;
            }
            else
            {
                m_airCombosCompleted++;
            }
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing);
        // Decided at swing start: the player stays in air combat only if CheckToHitInAirEnemy
        // finds a hostile enemy in the short arc or overlapping.
        m_movement.StayInAirCombat = CheckToHitInAirEnemy();
        SwingMeleeParam param = new SwingMeleeParam();
        param.swingNum = _nextComboNum;
        param.swingForward = 1;
        param.swungFromPlayer = true;
        StartCoroutine("SwingAirMelee", param);

        m_pendingAttack = PendingAttackType.ATTACK_None;
    }

    /// <summary>
    /// Air version of the sweep: same ray timing and rotation signs, with no forward movement.
    /// Overlapping enemies must also be in reach on the facing side to be struck.
    /// </summary>
    private IEnumerator SwingAirMelee(SwingMeleeParam a_param)
    {
        if (a_param.swungFromPlayer)
        {
            m_equippedMelee.WeaponSwung(this);
        }

        int _swingNum = a_param.swingNum;
        int _swingForward = a_param.swingForward;

        List<GameObject> m_totalHitList = new List<GameObject>();

        float _angleOffset = 3.0f;
        int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(m_startAttackVector[_swingNum].x * (int)m_forwardDirection, m_startAttackVector[_swingNum].y, 0.0f),
            new Vector3(m_finishAttackVector[_swingNum].x * (int)m_forwardDirection, m_finishAttackVector[_swingNum].y, 0.0f)) / _angleOffset);
        float _totalRaysPerSecond = (float)_totalRays / GetTotalSwingSpeed();

        float _currentRayCount = 0.0f;
        int _raysUsedSoFar = 0;

        Vector3 _currentDirection = new Vector3(m_startAttackVector[_swingNum].x * (int)m_forwardDirection, m_startAttackVector[_swingNum].y, 0.0f);
        Quaternion _incrementor = Quaternion.AngleAxis(-_angleOffset, Vector3.forward);

        switch (m_stateMachine.CurrentState)
        {
            case CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne:
                _incrementor = Quaternion.AngleAxis(-_angleOffset * (int)m_forwardDirection * _swingForward, Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo:
                _incrementor = Quaternion.AngleAxis(_angleOffset * (int)m_forwardDirection * _swingForward, Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree:
                _incrementor = Quaternion.AngleAxis(-_angleOffset * (int)m_forwardDirection * _swingForward, Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour:
                _incrementor = Quaternion.AngleAxis(_angleOffset * (int)m_forwardDirection * _swingForward, Vector3.forward);
                break;
            case CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive:
                _incrementor = Quaternion.AngleAxis(-_angleOffset * (int)m_forwardDirection * _swingForward, Vector3.forward);
                break;
        }

        while (_raysUsedSoFar < _totalRays)
        {
            _currentRayCount += (_totalRaysPerSecond * Time.deltaTime);
            int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;
            for (int i = 0; i < _raysThisFrame; ++i)
            {
                if (_raysUsedSoFar >= _totalRays)
                {
                    break;
                }

                // Casts from half controller height along the current direction up to weapon
                // range, then rotates one step.
                RaycastHit[] _hits = Physics.RaycastAll(transform.position + (Vector3.up * (this.m_movement.Controller.height / 2)), _currentDirection, m_equippedMelee.Range);
                _currentDirection = _incrementor * _currentDirection;

                for (int j = 0; j < _hits.Length; ++j)
                {
                    if (_hits[j].transform.CompareTag("Enemy") && _hits[j].transform.gameObject != null && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        Character _character = _hits[j].transform.GetComponent<Character>();
                        if (_character == null || !FactionManager.IsEnemy(this, _character))
                        {
                            continue;
                        }
                        else if (_character.OwnsAShield && _character.GetComponentInChildren<Shield>().ShieldHit(this))
                        {
                            StopCoroutine("SwingAirMelee");
                            yield return null;
                        }
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        AirMeleeDamage(_character, _swingNum, _swingForward);
                    }
                    else if (_hits[j].transform.CompareTag("DynamicObject") && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        m_stateMachine.Rumble = true;
                        _hits[j].transform.GetComponent<DynamicObject>().TakeDamage(GetTotalMeleePower(), Vector3.zero, this);
                        ParticleManager.SpawnHitSmokeParticle(this, _hits[j].collider.bounds.center);
                    }
                    else if (_hits[j].transform.CompareTag("Corpse") && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        m_stateMachine.Rumble = true;
                        _hits[j].rigidbody.AddForce((float)((int)m_forwardDirection) * Vector3.right * 15.0f, ForceMode.Impulse);
                    }
                }

                _raysUsedSoFar++;
            }
            for (int i = m_insideObjectList.Count - 1; i >= 0; --i)
            {
                Character _character = m_insideObjectList[i] as Character;
                if (_character != null && !m_totalHitList.Contains(_character.gameObject) && FactionManager.IsEnemy(this, _character))
                {
                    // An overlapping enemy is marked as handled before the reach test, so one that
                    // fails it is skipped for the rest of this swing.
                    m_totalHitList.Add(_character.gameObject);

                    // Reach uses a sixth of the enemy's collider width. Example: width 3, center x
                    // 10: a right-facing player at x 10.4 reaches (10.4 < 10.5); at x 10.6 it does
                    // not.
                    float _quarterWidth = _character.collider.bounds.size.x / 6.0f;
                    bool _inReach = (m_forwardDirection == ForwardDirection.FORWARD_Right && this.transform.position.x < _character.collider.bounds.center.x + _quarterWidth) ||
                        (m_forwardDirection == ForwardDirection.FORWARD_Left && this.transform.position.x > _character.collider.bounds.center.x - _quarterWidth);
                    if (!_inReach)
                    {
                        continue;
                    }
                    else if (_character.OwnsAShield && _character.GetComponentInChildren<Shield>().ShieldHit(this))
                    {
                        StopCoroutine("SwingAirMelee");
                        yield return null;
                    }

                    AirMeleeDamage(_character, _swingNum, _swingForward);
                }
            }

            yield return 0;
        }

        m_totalHitList.Clear();
        m_totalHitList = null;
    }

    /// <summary>
    /// Air hit with the same damage formula as MeleeDamage. On the last swing it launches only when
    /// the air combo counter reads 1 and the target is an Enemy that does not resist combo
    /// knockback; any other hit lands with zero momentum.
    /// </summary>
    protected virtual void AirMeleeDamage(Character a_character, int a_swingNum, int a_swingForward)
    {
        int _meleeDamage = GetTotalMeleePower() + Mathf.RoundToInt((float)GetTotalMeleePower() * ((float)a_swingNum * 0.5f));
        m_stateMachine.Rumble = true;

        float _hitSmokeSize = 1.35f + ((float)_meleeDamage / 500.0f);
        GetTotalManaRestoration();

        if (a_swingNum == m_equippedMelee.MaxComboSwings - 1)
        {
            // The finisher launch scales knockback power by exactly 0.5 with a floor of 25: power
            // 80 gives 40 and power 30 gives 25.
            if (m_airCombosCompleted == 1 && (a_character as Enemy) != null && !(a_character as Enemy).ResistsComboKnockback)
            {
                if (m_aspectBuffsEnabled)
                {
                    for (int i = 0; i < m_weaponAspects.Length; ++i)
                    {
                        if (m_weaponAspects[i] != null)
                        {
                            m_weaponAspects[i].WeaponHitOnComboFinish(a_character, this);
                        }
                    }
                }
                else if (m_eventAspect != null)
                {
                    m_eventAspect.WeaponHitOnComboFinish(a_character, this);
                }

                Aspect.AspectType _particleReplace = Aspect.AspectType.ASPECT_Invalid;
                if (m_aspectBuffsEnabled)
                {
                    for (int i = 0; i < m_weaponAspectSlots; ++i)
                    {
                        if (m_weaponAspects[i] != null && m_weaponAspects[i].WeaponReplaceHitParticle(ref _particleReplace))
                        {
                            break;
                        }
                    }
                }
                else if (m_eventAspect != null)
                {
                    m_eventAspect.WeaponReplaceHitParticle(ref _particleReplace);
                }

                if (_particleReplace == Aspect.AspectType.ASPECT_Shiva)
                {
                    ParticleManager.SpawnShivaCritParticle(a_character.CharacterMovement.Controller.bounds.center);
                }
                else
                {
                    ParticleManager.SpawnHitSmokeParticle(this, a_character.CharacterMovement.Controller.bounds.center);
                    ParticleManager.SpawnAirSlashParticle(a_character.CharacterMovement.Controller.bounds.center, _hitSmokeSize);
                }
                m_stateMachine.Rumble = true;

                m_cameraFollow.InitializeCameraShake(0.25f, 1.5f, false);
                DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, _meleeDamage, GetTotalMeleeStagger(),
                    new Vector3(m_comboFinishHitDirection.x * (int)m_forwardDirection * a_swingForward, m_comboFinishHitDirection.y, 0.0f) * Mathf.Max(25.0f, GetTotalKnockbackPower() * 0.5f), GetTotalMeleeSpeed());
                // Each air launch resets the finisher direction to its default instead of
                // randomizing it as the ground finisher does.
                m_comboFinishHitDirection = new Vector3(0.7f, 0.3f, 0.0f);
            }
            else
            {
                Aspect.AspectType _particleReplace = Aspect.AspectType.ASPECT_Invalid;

                if (m_aspectBuffsEnabled)
                {
                    for (int i = 0; i < m_weaponAspects.Length; ++i)
                    {
                        if (m_weaponAspects[i] != null && m_weaponAspects[i].WeaponReplaceHitParticle(ref _particleReplace))
                        {
                            break;
                        }
                    }
                }
                else if (m_eventAspect != null)
                {
                    m_eventAspect.WeaponReplaceHitParticle(ref _particleReplace);
                }

                if (_particleReplace == Aspect.AspectType.ASPECT_Shiva)
                {
                    ParticleManager.SpawnShivaCritParticle(a_character.CharacterMovement.Controller.bounds.center);
                }
                else
                {
                    ParticleManager.SpawnHitSmokeParticle(this, a_character.CharacterMovement.Controller.bounds.center);
                    ParticleManager.SpawnAirSlashParticle(a_character.CharacterMovement.Controller.bounds.center, _hitSmokeSize);
                }

                m_stateMachine.Rumble = true;

                DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, _meleeDamage, GetTotalMeleeStagger(), Vector3.zero, GetTotalMeleeSpeed());
            }
        }
        else
        {
            Aspect.AspectType _particleReplace = Aspect.AspectType.ASPECT_Invalid;

            if (m_aspectBuffsEnabled)
            {
                for (int i = 0; i < m_weaponAspects.Length; ++i)
                {
                    if (m_weaponAspects[i] != null && m_weaponAspects[i].WeaponReplaceHitParticle(ref _particleReplace))
                    {
                        break;
                    }
                }
            }
            else if (m_eventAspect != null)
            {
                m_eventAspect.WeaponReplaceHitParticle(ref _particleReplace);
            }

            if (_particleReplace == Aspect.AspectType.ASPECT_Shiva)
            {
                ParticleManager.SpawnShivaCritParticle(a_character.CharacterMovement.Controller.bounds.center);
            }
            else
            {
                ParticleManager.SpawnHitSmokeParticle(this, a_character.CharacterMovement.Controller.bounds.center);
                ParticleManager.SpawnAirSlashParticle(a_character.CharacterMovement.Controller.bounds.center, _hitSmokeSize);
            }

            m_stateMachine.Rumble = true;

            DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, _meleeDamage, GetTotalMeleeStagger(), Vector3.zero, GetTotalMeleeSpeed());
        }
    }

    /// <summary>
    /// Fast arc test along combo arc 4. The 133.6° angle ÷ 4 gives 33, halved to 16 rays at 8°
    /// steps from up-forward downward, spanning 120°. Each ray reaches weapon range, and the first
    /// dynamic object hit returns true.
    /// </summary>
    public bool CheckToHitDynamicObject()
    {
        int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(m_startAttackVector[4].x * (int)m_forwardDirection, m_startAttackVector[4].y, 0.0f),
            new Vector3(m_finishAttackVector[4].x * (int)m_forwardDirection, m_finishAttackVector[4].y, 0.0f)) / 4.0f);

        float _angleOffset = 8.0f;

        int _newTotalRays = _totalRays / 2;

        Vector3 _currentDirection = new Vector3(m_startAttackVector[4].x * (int)m_forwardDirection, m_startAttackVector[4].y, 0.0f);
        Quaternion _incrementor = Quaternion.AngleAxis(-_angleOffset * ((int)m_forwardDirection), Vector3.forward);

        for (int i = 0; i < _newTotalRays; ++i)
        {
            RaycastHit[] hits = Physics.RaycastAll(transform.position + (Vector3.up * (this.m_movement.Controller.height / 2)), _currentDirection, m_equippedMelee.Range);

            for (int j = 0; j < hits.Length; ++j)
            {
                if (hits[j].transform.CompareTag("DynamicObject"))
                {
                    return true;
                }
            }
            _currentDirection = _incrementor * _currentDirection;
        }

        return false;
    }

    /// <summary>
    /// Same 16-ray, 8° arc from the collider center with z zeroed. Ray length is weapon range
    /// scaled by the inherited PARRY_RECOVER_TIME constant. Returns true for any hostile Enemy on a
    /// hit collider or in the overlap list.
    /// </summary>
    public bool CheckToHitInAirEnemy()
    {
        int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(m_startAttackVector[4].x * (int)m_forwardDirection, m_startAttackVector[4].y, 0.0f),
            new Vector3(m_finishAttackVector[4].x * (int)m_forwardDirection, m_finishAttackVector[4].y, 0.0f)) / 4.0f);

        float _angleOffset = 8.0f;

        int _newTotalRays = _totalRays / 2;

        Vector3 _currentDirection = new Vector3(m_startAttackVector[4].x * (int)m_forwardDirection, m_startAttackVector[4].y, 0.0f);
        Quaternion _incrementor = Quaternion.AngleAxis(-_angleOffset * ((int)m_forwardDirection), Vector3.forward);

        for (int i = 0; i < _newTotalRays; ++i)
        {
            RaycastHit[] hits = Physics.RaycastAll((collider.bounds.center).ZeroZ(), _currentDirection, PARRY_RECOVER_TIME * m_equippedMelee.Range);

            for (int j = 0; j < hits.Length; ++j)
            {
                Enemy e = hits[j].collider.GetComponent<Enemy>();
                if (e != null && FactionManager.IsEnemy(this, e))
                {
                    return true;
                }
            }
            _currentDirection = _incrementor * _currentDirection;
        }

        foreach (UnityEngine.Object _object in m_insideObjectList)
        {
            if (_object != null && _object is Enemy && FactionManager.IsEnemy(this, _object as Enemy))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Power swing entry, dispatched for ATTACK_Special. STATE_Hit is not in this busy list, so a
    /// power swing can start from the hit state. A lunge is tried only when neither a dynamic
    /// object nor an in-air enemy is already within the arc, and a lunge never changes the queued
    /// attack.
    /// </summary>
    public override void SpecialAttack()
    {
        base.SpecialAttack();

        if (m_equippedMelee == null)
        {
            return;
        }

        if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeComboFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMandatoryRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeInteruptRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePostComboRecover ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirComboFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryOne ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryTwo ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryThree ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFour ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirMandatoryRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeAirInteruptRecoveryFive ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingDown ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerChargeMandatory ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerChargeInterupt ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePowerSwingMandatoryRecovery ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet)
        {
            return;
        }

        if (m_checkMagnet)
        {
            if (InputManager.GetNormalizedDirection(this.collider.bounds.center, m_inputType) != Vector3.zero && !CheckToHitDynamicObject() && !CheckToHitInAirEnemy())
            {
                List<RaycastHit> hits = new List<RaycastHit>();
                List<Character> _charHit = new List<Character>();
                List<DynamicObject> _objectHit = new List<DynamicObject>();

                float coneWidth = 60.0f;
                int rays = 20;

                Vector3 direction = Quaternion.AngleAxis(-(coneWidth / 2.0f), Vector3.forward) * InputManager.GetNormalizedDirection(this.collider.bounds.center, m_inputType);

                Quaternion incrementor = Quaternion.AngleAxis(coneWidth / rays, Vector3.forward);

                for (int r = 0; r < rays; r++, direction = incrementor * direction)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(this.m_movement.Controller.bounds.center, direction, out hit, GetTotalMagnetDistance()))
                    {
                        Character _character = hit.transform.root.GetComponent<Character>();
                        DynamicObject _object = hit.transform.GetComponent<DynamicObject>();
                        if (_character != null && _character.Magnetic && (!_character.OwnsAShield || (_character.OwnsAShield && (_character.Forward == m_forwardDirection))) && !_charHit.Contains(_character) && FactionManager.IsEnemy(this, _character))
                        {
                            hits.Add(hit);
                            _charHit.Add(_character);
                        }
                        else if (_object != null && !_objectHit.Contains(_object))
                        {
                            hits.Add(hit);
                            _objectHit.Add(_object);
                        }
                    }
                }

                if (hits.Count > 0)
                {
                    _charHit.Clear();
                    _charHit = null;
                    _objectHit.Clear();
                    _objectHit = null;
                    RaycastHit[] oneFrameHits = hits.ToArray();
                    hits.Clear();
                    hits = null;
                    Array.Sort(oneFrameHits, delegate (RaycastHit hit1, RaycastHit hit2) { return hit1.distance.CompareTo(hit2.distance); });

                    if (!oneFrameHits[0].collider.CompareTag("DynamicObject") && oneFrameHits[0].distance > m_equippedMelee.Range)
                    {
                        if (m_movement.SetMagnetTarget(oneFrameHits[0].transform.root))
                        {
                            m_checkMagnet = false;
                            return;
                        }
                    }
                }
                else
                {
                    hits.Clear();
                    hits = null;
                    _charHit.Clear();
                    _charHit = null;
                    _objectHit.Clear();
                    _objectHit = null;
                }
            }
        }

        m_checkMagnet = true;

        int _nextComboNum = 5;

        // Input pointing level or upward picks the up swing (index 6), so zero input also swings
        // up; input with any downward part picks index 5.
        if (InputManager.GetNormalizedDirection(this.collider.bounds.center, m_inputType).y >= 0.0f)
        {
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp);
            _nextComboNum = 6;
        }
        else
        {
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePowerSwingDown);
            _nextComboNum = 5;
        }

        // On the ground the player never stays in air combat; in the air only when
        // CheckToHitInAirEnemy finds a target.
        if (this.m_movement.Controller.isGrounded)
        {
            m_movement.StayInAirCombat = false;
        }
        else
        {
            m_movement.StayInAirCombat = CheckToHitInAirEnemy();
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing);
        // The swing index is passed as a boxed int through the named coroutine.
        StartCoroutine("SwingMeleeSpecial", _nextComboNum);

        m_pendingAttack = PendingAttackType.ATTACK_None;
    }

    /// <summary>
    /// Sweeps a power swing arc over GetTotalPowerSwingSpeed seconds with the player's power move
    /// force applied every frame. Hostile enemies go to SpecialMeleeDamage, dynamic objects and
    /// corpses are launched along the held input, and at the end the first hit character in a
    /// knockback state becomes m_powerFollowTarget.
    /// </summary>
    private IEnumerator SwingMeleeSpecial(int a_swing)
    {
        m_powerFollowTarget = null;

        int _swingNum = a_swing;

        List<GameObject> m_totalHitList = new List<GameObject>();

        float _angleOffset = 3.0f;
        int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(m_startAttackVector[_swingNum].x * (int)m_forwardDirection, m_startAttackVector[_swingNum].y, 0.0f),
            new Vector3(m_finishAttackVector[_swingNum].x * (int)m_forwardDirection, m_finishAttackVector[_swingNum].y, 0.0f)) / _angleOffset);
        float _totalRaysPerSecond = (float)_totalRays / GetTotalPowerSwingSpeed();

        float _currentRayCount = 0.0f;
        int _raysUsedSoFar = 0;

        float _forwardMovement = m_meleePowerMoveForce * (int)m_forwardDirection;

        float _swingDir = 0.0f;
        // Index 5 rotates by -3° × facing and index 6 by +3° × facing; any other index logs an
        // error and leaves the sweep with zero rotation.
        if (a_swing == 5)
        {
            _swingDir = -1.0f * (int)m_forwardDirection;
        }
        else if (a_swing == 6)
        {
            _swingDir = 1.0f * (int)m_forwardDirection;
        }
        else
        {
            Debug.LogError("无效的挥杆数字");
        }

        Vector3 _currentDirection = new Vector3(m_startAttackVector[_swingNum].x * (int)m_forwardDirection, m_startAttackVector[_swingNum].y, 0.0f);
        Quaternion _incrementor = Quaternion.AngleAxis((_angleOffset * _swingDir), Vector3.forward);

        while (_raysUsedSoFar < _totalRays)
        {
            _currentRayCount += (_totalRaysPerSecond * Time.deltaTime);
            int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;
            for (int i = 0; i < _raysThisFrame; ++i)
            {
                if (_raysUsedSoFar >= _totalRays)
                {
                    break;
                }

                RaycastHit[] _hits = Physics.RaycastAll(transform.position + (Vector3.up * (this.m_movement.Controller.height / 2)), _currentDirection, m_equippedMelee.Range);
                _currentDirection = _incrementor * _currentDirection;

                for (int j = 0; j < _hits.Length; ++j)
                {
                    if (_hits[j].transform.CompareTag("Enemy") && _hits[j].transform.gameObject != null && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        // Only Enemy components are struck in the power swing, so other Character
                        // types on enemy-tagged objects are skipped.
                        Enemy _character = _hits[j].transform.gameObject.GetComponent<Enemy>();
                        if (_character == null || !FactionManager.IsEnemy(this, _character))
                        {
                            continue;
                        }
                        else if (_character.OwnsAShield && _character.GetComponentInChildren<Shield>().ShieldHit(this))
                        {
                            StopCoroutine("SwingMeleeSpecial");
                            yield return null;
                        }
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        SpecialMeleeDamage(_character);
                    }
                    else if (_hits[j].transform.CompareTag("DynamicObject") && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        DynamicObject _object = _hits[j].transform.GetComponent<DynamicObject>();
                        if (_object != null)
                        {
                            m_totalHitList.Add(_hits[j].transform.gameObject);
                            m_stateMachine.Rumble = true;

                            // Launch direction is the input on the facing side. With no such input
                            // a backpack barrel is damaged without launch, and any other object
                            // goes to (±0.85, 0.15) × launch factor. With input, the object is
                            // first lifted 1.5 units and then launched along it.
                            Vector3 _launchDirection = Vector3.zero;
                            if (m_forwardDirection == ForwardDirection.FORWARD_Right)
                            {
                                _launchDirection = InputManager.GetNormalizedRightDirection(this.collider.bounds.center, m_inputType);
                            }
                            else
                            {
                                _launchDirection = InputManager.GetNormalizedLeftDirection(this.collider.bounds.center, m_inputType);
                            }

                            if (_launchDirection == Vector3.zero)
                            {
                                if (_object is Barrel && (_object as Barrel).m_isBackpack)
                                {
                                    _object.TakeDamage(GetTotalMeleePower(), Vector3.zero, this);
                                }
                                else if (m_forwardDirection == ForwardDirection.FORWARD_Right)
                                {
                                    _object.TakeDamage(GetTotalMeleePower(), new Vector3(0.85f, 0.15f, 0.0f) * (float)m_equippedMelee.LaunchFactor, this);
                                }
                                else
                                {
                                    _object.TakeDamage(GetTotalMeleePower(), new Vector3(-0.85f, 0.15f, 0.0f) * (float)m_equippedMelee.LaunchFactor, this);
                                }
                            }
                            else
                            {
                                _hits[j].transform.position = _hits[j].transform.position + new Vector3(0.0f, 1.5f, 0.0f);
                                _object.TakeDamage(GetTotalMeleePower(), _launchDirection * (float)m_equippedMelee.LaunchFactor, this);
                            }

                            ParticleManager.SpawnHitSmokeParticle(this, _object.collider.bounds.center);
                        }
                    }
                    else if (_hits[j].transform.CompareTag("Corpse") && !m_totalHitList.Contains(_hits[j].transform.gameObject))
                    {
                        m_totalHitList.Add(_hits[j].transform.gameObject);
                        m_stateMachine.Rumble = true;

                        // A non-kinematic rigidbody named Hips also plays the weapon-hit sound.
                        if (_hits[j].rigidbody.name.Equals("Hips") && !_hits[j].rigidbody.isKinematic)
                        {
                            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerWeaponHit);
                        }

                        Vector3 _launchDirection = Vector3.zero;
                        if (m_forwardDirection == ForwardDirection.FORWARD_Right)
                        {
                            _launchDirection = InputManager.GetNormalizedRightDirection(this.collider.bounds.center, m_inputType);
                        }
                        else
                        {
                            _launchDirection = InputManager.GetNormalizedLeftDirection(this.collider.bounds.center, m_inputType);
                        }

                        // Corpses get a 125 impulse straight up without directional input, or
                        // along the input with it.
                        if (_launchDirection == Vector3.zero)
                        {
                            _hits[j].rigidbody.AddForce(Vector3.up * 125.0f, ForceMode.Impulse);
                        }
                        else
                        {
                            _hits[j].rigidbody.AddForce(_launchDirection * 125.0f, ForceMode.Impulse);
                        }
                    }
                }
                _raysUsedSoFar++;
            }

            for (int i = m_insideObjectList.Count - 1; i >= 0; --i)
            {
                Enemy _character = m_insideObjectList[i] as Enemy;
                if (_character != null && !m_totalHitList.Contains(_character.gameObject) && FactionManager.IsEnemy(this, _character))
                {
                    if (_character.OwnsAShield && _character.GetComponentInChildren<Shield>().ShieldHit(this))
                    {
                        StopCoroutine("SwingMeleeSpecial");
                        yield return null;
                    }

                    m_totalHitList.Add(_character.gameObject);
                    SpecialMeleeDamage(_character);
                }
            }

            // Unlike the combo swing, the power swing force is applied every frame regardless of
            // whether struck targets resist.
            this.m_movement.ForwardForce = _forwardMovement;

            yield return 0;
        }

        // Checked once after the sweep: the first hit character, in hit order, that sits in a
        // knockback state becomes the follow target.
        foreach (GameObject _object in m_totalHitList)
        {
            if (_object != null && _object.GetComponent<Character>() != null)
            {
                Character _character = _object.GetComponent<Character>();
                if (_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Knockback ||
                    _character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_KnockbackOnAss)
                {
                    m_powerFollowTarget = _object.transform;
                    break;
                }
            }
        }

        m_totalHitList.Clear();
        m_totalHitList = null;
    }

    /// <summary>
    /// Power swing hit dealing 1 damage and 0 stagger. A staggered enemy is launched with knockback
    /// power along the held input, or (±0.85, 0.15) without input, and aspects are told of the
    /// launch. An unstaggered enemy gets a fixed 40 push instead.
    /// </summary>
    protected virtual void SpecialMeleeDamage(Enemy a_character)
    {
        m_stateMachine.Rumble = true;
        GetTotalManaRestoration();

        if (a_character.IsStaggered)
        {
            // Launch flags are set before the damage call so the hit is already treated as a
            // launch by this player.
            a_character.TookBounceDamage = false;
            a_character.WasLaunched = true;
            a_character.WasLaunchedBy = this;

            if (m_aspectBuffsEnabled)
            {
                for (int i = 0; i < m_weaponAspects.Length; ++i)
                {
                    if (m_weaponAspects[i] != null)
                    {
                        m_weaponAspects[i].WeaponHitOnLaunch(a_character);
                    }
                }
            }
            else if (m_eventAspect != null)
            {
                m_eventAspect.WeaponHitOnLaunch(a_character);
            }

            if (m_forwardDirection == ForwardDirection.FORWARD_Right)
            {
                if (InputManager.GetNormalizedRightDirection(this.collider.bounds.center, m_inputType).magnitude > 0.0f)
                {
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, InputManager.GetNormalizedRightDirection(this.collider.bounds.center, m_inputType) * (float)GetTotalKnockbackPower(), GetTotalPowerSwingSpeed());
                }
                else
                {
                    // Example: knockback power 60, facing right, no input: momentum (51, 9, 0).
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, new Vector3(0.85f, 0.15f, 0.0f) * (float)GetTotalKnockbackPower(), GetTotalPowerSwingSpeed());
                }
            }
            else
            {
                if (InputManager.GetNormalizedLeftDirection(this.collider.bounds.center, m_inputType).magnitude > 0.0f)
                {
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, InputManager.GetNormalizedLeftDirection(this.collider.bounds.center, m_inputType) * (float)GetTotalKnockbackPower(), GetTotalPowerSwingSpeed());
                }
                else
                {
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, new Vector3(-0.85f, 0.15f, 0.0f) * (float)GetTotalKnockbackPower(), GetTotalPowerSwingSpeed());
                }
            }
            // After the launch, the enemy's launch collider, if any, stops ignoring colliders;
            // then the collide particle and launch sound play if the enemy has a collider.
            EnemyLaunchCollider collider = a_character.GetComponentInChildren<EnemyLaunchCollider>();
            if (collider != null)
            {
                collider.IgnoreCollidersNoMore();
            }
            if (a_character.collider != null)
            {
                ParticleManager.SpawnEnemyCollideParticle(a_character.collider.bounds.center);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerLaunch);
            }
        }
        else
        {
            if (m_forwardDirection == ForwardDirection.FORWARD_Right)
            {
                if (InputManager.GetNormalizedRightDirection(this.collider.bounds.center, m_inputType).magnitude > 0.0f)
                {
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, InputManager.GetNormalizedRightDirection(this.collider.bounds.center, m_inputType) * 40.0f, GetTotalPowerSwingSpeed());
                }
                else
                {
                    // Unstaggered enemies are only shoved: without input, (0.85, 0.15) × 40 gives
                    // (34, 6, 0).
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, new Vector3(0.85f, 0.15f, 0.0f) * 40.0f, GetTotalPowerSwingSpeed());
                }
            }
            else
            {
                if (InputManager.GetNormalizedLeftDirection(this.collider.bounds.center, m_inputType).magnitude > 0.0f)
                {
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, InputManager.GetNormalizedLeftDirection(this.collider.bounds.center, m_inputType) * 40.0f, GetTotalPowerSwingSpeed());
                }
                else
                {
                    DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, 1, 0, new Vector3(-0.85f, 0.15f, 0.0f) * 40.0f, GetTotalPowerSwingSpeed());
                }
            }
        }
    }

    /// <summary>
    /// Passes a fixed -25 to the base whatever a_damage holds, then forces the hit state and drops
    /// any queued attack.
    /// </summary>
    protected override void DealConfusionDamage(int a_damage)
    {
        base.DealConfusionDamage(-25);
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hit);
        m_pendingAttack = PendingAttackType.ATTACK_None;
    }

    /// <summary>
    /// Casts the equipped spell. Mana is checked before confusion, so a confused or mad player with
    /// enough mana takes confusion damage and keeps the mana. Example: cost 10 with 40 mana leaves
    /// 30.
    /// </summary>
    public override void CastSpell(Vector3 a_direction)
    {
        if (m_equippedSpell != null)
        {
            if (GetTotalSpellCost() > m_currentMana)
            {
                return;
            }
            else if (m_isConfused || m_isMad)
            {
                DealConfusionDamage(-25);
                return;
            }

            m_currentMana -= GetTotalSpellCost();

            // The real spell is kept so an aspect's custom spell can stand in for this cast only;
            // the first slotted aspect offering one wins.
            Spell _tempRealSpell = m_equippedSpell;

            if (m_aspectBuffsEnabled)
            {
                for (int i = 0; i < m_spellAspectSlots; ++i)
                {
                    if (m_spellAspects[i] != null)
                    {
                        Spell _replaceSpell = m_spellAspects[i].GetCustomSpell();
                        if (_replaceSpell != null)
                        {
                            m_equippedSpell = _replaceSpell;
                            break;
                        }
                    }
                }
            }
            else if (m_eventAspect != null)
            {
                Spell _replaceSpell = m_eventAspect.GetCustomSpell();
                if (_replaceSpell != null)
                {
                    m_equippedSpell = _replaceSpell;
                }
            }

            // A mirroring aspect adds a second volley with x negated: direction (0.8, 0.6) also
            // fires at (-0.8, 0.6). With aspect buffs on, only the first mirroring slot counts.
            if (m_aspectBuffsEnabled)
            {
                for (int i = 0; i < m_spellAspectSlots; ++i)
                {
                    if (m_spellAspects[i] != null && m_spellAspects[i].MirrorSpell())
                    {
                        Vector3 _mirroredDirection = a_direction;
                        _mirroredDirection.x *= -1;

                        SpawnProjectileParameter _projParam = new SpawnProjectileParameter(_mirroredDirection, Vector3.zero, false, true);
                        StartCoroutine("SpawnSpellProjectiles", _projParam);
                        break;
                    }
                }
            }
            else if (m_eventAspect != null && m_eventAspect.MirrorSpell())
            {
                Vector3 _mirroredDirection = a_direction;
                _mirroredDirection.x *= -1;

                SpawnProjectileParameter _projParam = new SpawnProjectileParameter(_mirroredDirection, Vector3.zero, false, true);
                StartCoroutine("SpawnSpellProjectiles", _projParam);
            }

            SpawnProjectileParameter _equippedParam = new SpawnProjectileParameter(a_direction, Vector3.zero, false, true);
            // StartCoroutine runs SpawnSpellProjectiles at once up to its first yield, so the
            // spawn-point, type and count reads see the swapped spell before it is restored below.
            StartCoroutine("SpawnSpellProjectiles", _equippedParam);

            // Spell types strictly between the custom start and end markers are temporary aspect
            // objects and are destroyed after the cast starts.
            if (m_equippedSpell.Type > Spell.SpellType.SPELL_CustomStart && m_equippedSpell.Type < Spell.SpellType.SPELL_CustomEnd)
            {
                Destroy(m_equippedSpell.gameObject);
            }

            m_equippedSpell = _tempRealSpell;
        }
    }

    /// <summary>
    /// Casts the Tiamat aspect spell with the same swap and restore as CastSpell, but with no mana
    /// cost and no confusion check.
    /// </summary>
    public void CastTaimatSpell(Vector3 a_direction)
    {
        Spell _tempRealSpell = m_equippedSpell;
        m_equippedSpell = AspectOfTiamat.GetTiamatSpell();

        SpawnProjectileParameter _equippedParam = new SpawnProjectileParameter(a_direction, Vector3.zero, false, true);
        StartCoroutine("SpawnSpellProjectiles", _equippedParam);

        if (m_equippedSpell.Type > Spell.SpellType.SPELL_CustomStart && m_equippedSpell.Type < Spell.SpellType.SPELL_CustomEnd)
        {
            Destroy(m_equippedSpell.gameObject);
        }

        m_equippedSpell = _tempRealSpell;
    }

    /// <summary>
    /// Spawns one volley. A zero direction becomes straight down. Burst types wait BurstTime before
    /// each projectile. Shotgun types start rotated back by the offset angle and step forward by it
    /// per projectile, so 3 projectiles at 10° fly at -10°, 0° and +10°.
    /// </summary>
    public IEnumerator SpawnSpellProjectiles(SpawnProjectileParameter a_param)
    {
        Vector3 _spawnPoint = m_spellCastPoint.position;
        if (a_param.useSpawnPoint)
        {
            _spawnPoint = a_param.spawnPoint;
        }
        if (a_param.useParticle)
        {
            ParticleManager.SpawnSpellCastBurstParticle(_spawnPoint, a_param.direction, this);
        }

        Vector3 _direction = a_param.direction;
        if (_direction.Equals(Vector3.zero))
        {
            _direction = Vector3.down;
        }

        int _numProjectiles = 1;
        float _angleOffset = 0.0f;
        if (m_equippedSpell.Type == Spell.SpellType.SPELL_Burst)
        {
            _numProjectiles = (m_equippedSpell as Spell_Burst).NumProjectiles;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell, 0.2f);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell, 0.4f);
        }
        else if (m_equippedSpell.Type == Spell.SpellType.SPELL_Bursterang)
        {
            _numProjectiles = (m_equippedSpell as Spell_Bursterang).NumProjectiles;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell, 0.2f);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell, 0.4f);
        }
        else if (m_equippedSpell.Type == Spell.SpellType.SPELL_Shotgun)
        {
            _numProjectiles = (m_equippedSpell as Spell_Shotgun).NumProjectiles;
            _angleOffset = (m_equippedSpell as Spell_Shotgun).OffsetAngle;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell);
            // The first pellet is rotated back by one offset; the step after each spawn moves the
            // next pellet forward by one offset.
            _direction = Quaternion.AngleAxis(-_angleOffset, Vector3.forward) * _direction;
        }
        else if (m_equippedSpell.Type == Spell.SpellType.SPELL_Shotgunerang)
        {
            _numProjectiles = (m_equippedSpell as Spell_Shotgunerang).NumProjectiles;
            _angleOffset = (m_equippedSpell as Spell_Shotgunerang).OffsetAngle;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerCastSpell);
            _direction = Quaternion.AngleAxis(-_angleOffset, Vector3.forward) * _direction;
        }

        for (int i = 0; i < _numProjectiles; ++i)
        {
            if (m_equippedSpell.Type == Spell.SpellType.SPELL_Burst)
            {
                yield return new WaitForSeconds((m_equippedSpell as Spell_Burst).BurstTime);
            }
            if (m_equippedSpell.Type == Spell.SpellType.SPELL_Bursterang)
            {
                yield return new WaitForSeconds((m_equippedSpell as Spell_Bursterang).BurstTime);
            }

            // Each projectile is spawned facing the direction, keeping the prefab's own rotation,
            // then pulled back 2.1 units along the direction.
            GameObject _projectile = Instantiate(m_equippedSpell.Projectile, _spawnPoint, Quaternion.LookRotation(_direction) * m_equippedSpell.Projectile.transform.rotation) as GameObject;
            _projectile.transform.position -= _direction * 2.1f;
            // Every odd-numbered burst projectile has its first child turned 180°.
            if (m_equippedSpell.Type == Spell.SpellType.SPELL_Burst && (i % 2 == 1))
            {
                _projectile.transform.GetChild(0).Rotate(Vector3.forward, 180.0f, Space.World);
            }
            // Straight up or down shots get an extra ±90° turn about x, signed by facing.
            if (_direction.Equals(Vector3.up))
            {
                _projectile.transform.Rotate(Vector3.right, -90.0f * ((int)m_forwardDirection), Space.World);
            }
            else if (_direction.Equals(Vector3.down))
            {
                _projectile.transform.Rotate(Vector3.right, 90.0f * ((int)m_forwardDirection), Space.World);
            }

            // Projectiles with SpellMovement are initialized with this player as caster; any
            // without it are destroyed unless the spell is a bomb.
            if (_projectile.GetComponent<SpellMovement>() != null)
            {
                _projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, _direction, m_equippedSpell.Projectile, null, null);
            }
            else if (m_equippedSpell.Type != Spell.SpellType.SPELL_Bomb)
            {
                Destroy(_projectile);
            }

            if (m_equippedSpell.Type == Spell.SpellType.SPELL_Shotgun || m_equippedSpell.Type == Spell.SpellType.SPELL_Shotgunerang)
            {
                _direction = Quaternion.AngleAxis(_angleOffset, Vector3.forward) * _direction;
            }
        }
    }

    /// <summary>
    /// Dashes only while the dash count is below GetTotalDashes. The extra-dash effect appears from
    /// dash 2 + harpy offset onward. The offset is at most 2, one for a harpy attachment on the
    /// weapon and one for a harpy spirit: with none, the second dash shows it; with both, the
    /// fourth.
    /// </summary>
    public override void DashLeft()
    {
        if (m_currentDashNum < GetTotalDashes())
        {
            base.DashLeft();
            m_currentDashNum++;
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingLeft);
            m_pendingAttack = PendingAttackType.ATTACK_None;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerDash);

            ParticleManager.SpawnPlayerDashLeftParticle(transform.position + (Vector3.up * 1.0f));

            if (m_currentDashNum > 1)
            {
                int _harpyOffset = 0;

                if (m_spiritBuffsEnabled)
                {
                    foreach (WeaponAttachment attachment in m_equippedMelee.Attachments)
                    {
                        if (attachment.Type == WeaponAttachment.AttachmentType.ATTACHMENT_TheHarpy)
                        {
                            _harpyOffset++;
                            break;
                        }
                    }
                    foreach (Spirit spirit in m_consumedSpirits)
                    {
                        if (spirit.Attachment.Type == WeaponAttachment.AttachmentType.ATTACHMENT_TheHarpy)
                        {
                            _harpyOffset++;
                            break;
                        }
                    }
                }

                if (m_currentDashNum >= (2 + _harpyOffset))
                {
                    // The effect spawns 3.5 units above and 2 units left of the ailment spawn
                    // point and is given that object.
                    ParticleManager.SpawnHermesDashLeft(m_ailmentParticleSpawnPoint.position + (Vector3.up * 3.5f) + (Vector3.right * -2.0f), m_ailmentParticleSpawnPoint.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of DashLeft; Vector3.left × -2 places the effect 2 units to the right.
    /// </summary>
    public override void DashRight()
    {
        if (m_currentDashNum < GetTotalDashes())
        {
            base.DashRight();
            m_currentDashNum++;
            m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingRight);
            m_pendingAttack = PendingAttackType.ATTACK_None;
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerDash);

            ParticleManager.SpawnPlayerDashRightParticle(transform.position + (Vector3.up * 1.0f));

            if (m_currentDashNum > 1)
            {
                int _harpyOffset = 0;

                if (m_spiritBuffsEnabled)
                {
                    foreach (WeaponAttachment attachment in m_equippedMelee.Attachments)
                    {
                        if (attachment.Type == WeaponAttachment.AttachmentType.ATTACHMENT_TheHarpy)
                        {
                            _harpyOffset++;
                            break;
                        }
                    }
                    foreach (Spirit spirit in m_consumedSpirits)
                    {
                        if (spirit.Attachment.Type == WeaponAttachment.AttachmentType.ATTACHMENT_TheHarpy)
                        {
                            _harpyOffset++;
                            break;
                        }
                    }
                }

                if (m_currentDashNum >= (2 + _harpyOffset))
                {
                    ParticleManager.SpawnHermesDashRight(m_ailmentParticleSpawnPoint.position + (Vector3.up * 3.5f) + (Vector3.left * -2.0f), m_ailmentParticleSpawnPoint.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Starts the breath coroutine and records the use, but only when both the breath and its
    /// object exist; otherwise it logs an error.
    /// </summary>
    public override void UseItem()
    {
        base.UseItem();

        if (m_equippedBreath != null && m_breathObject != null)
        {
            StartCoroutine("UseBreathItem");

            GameStats.SetBreathsUsed(m_playerNum - 1);
        }
        else
        {
            Debug.LogError("尝试使用不存在的吐息物品 ");
        }
    }

    /// <summary>
    /// Shows the held breath object, removes its Pickup so it cannot be picked up again, and keeps
    /// it at the left hand every frame until the item recover state begins. The effect is then
    /// applied and the object destroyed.
    /// </summary>
    private IEnumerator UseBreathItem()
    {
        m_breathObject.SetActive(true);
        Destroy(m_breathObject.GetComponent<Pickup>());

        if (m_equippedBreath as BreathOfFortuna != null)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Fortuna);
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_UseBreath, 0.2f);

        while (m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_UseItemRecover)
        {
            m_breathObject.transform.position = m_leftHand.position;
            yield return null;
        }

        m_equippedBreath.UseItem(this);
        ParticleManager.SpawnParryParticle(m_leftHand.position);
        Destroy(m_breathObject);
        m_equippedBreath = null;
    }

    /// <summary>
    /// Swaps the held breath. Invalid input destroys the passed object and returns. A breath
    /// already held is dropped back into the world: unparented, shown, woken through its Pickup and
    /// passed to the module's persistent list with true. The new one is passed with false, hidden
    /// and parented to the player.
    /// </summary>
    public override void EquipBreath(GameObject a_breathObject, Breath a_breath)
    {
        if (a_breathObject == null || a_breath == null)
        {
            Debug.LogError("试图装备无效的吐息： " + a_breath);
            if (a_breathObject != null)
            {
                Destroy(a_breathObject);
                a_breathObject = null;
            }
            a_breath = null;
            return;
        }

        if (m_breathObject != null)
        {
            m_equippedBreath = null;
            m_breathObject.transform.parent = null;
            m_breathObject.SetActive(true);
            m_breathObject.GetComponent<Pickup>().AwakeFromContainer();
            m_gameManager.Level.CurrentModule.UpdatePersistentObjectList(m_breathObject, true);
        }

        m_breathObject = a_breathObject;
        m_equippedBreath = a_breath;

        m_gameManager.Level.CurrentModule.UpdatePersistentObjectList(m_breathObject, false);
        m_breathObject.SetActive(false);
        m_breathObject.transform.parent = transform;
    }

    /// <summary>
    /// Death side effects run only when the base accepts the kill: death sound, blinking stopped
    /// with renderers shown, the head trigger destroyed, the game manager told, then ragdoll.
    /// </summary>
    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerDeath);
            CancelInvoke("InvulnerableBlink");
            foreach (Renderer child in m_allAttachedRenderers)
            {
                child.enabled = true;
            }
            Transform headTrigger = transform.FindChild("HeadTrigger");
            if (headTrigger != null)
            {
                Destroy(headTrigger.gameObject);
            }
            m_gameManager.PlayerDead(this);
            Ragdoll(a_momentum);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Queues an attack for Update to run on its next frame.
    /// </summary>
    public void UpdatePendingAttack(PendingAttackType a_type)
    {
        m_pendingAttack = a_type;
    }

    /// <summary>
    /// Turns the player into a physics ragdoll. Destroy is deferred to the end of the frame, so the
    /// rest of this method still runs after Destroy(this). Every child collider is enabled and
    /// every rigidbody made dynamic with gravity.
    /// </summary>
    protected override void Ragdoll(Vector3 a_momentum)
    {
        Destroy(this.GetComponent<Movement>());
        Destroy(this.GetComponent<CharacterController>());
        Destroy(this);
        Destroy(this.GetComponent<Animation>());
        Destroy(this.GetComponent<InputManager>());
        RemoveAllShivaPlayerEffects();

        if (this.AilmentParticleSpawnPoint.gameObject != null)
        {
            Destroy(this.AilmentParticleSpawnPoint.gameObject);
        }

        foreach (Collider child in GetComponentsInChildren<Collider>())
        {
            child.enabled = true;
        }

        Vector3 _launchMomentum = Vector3.zero;
        if (a_momentum.magnitude > 0.0f)
        {
            _launchMomentum = a_momentum;
        }
        Vector3 _launchWeaponMomentum = Vector3.zero;
        // The weapon is detached and flung with a random impulse of x in -15..15 and y in 3..10,
        // plus a random spin.
        _launchWeaponMomentum.x = UnityEngine.Random.Range(-15.0f, 15.0f);
        _launchWeaponMomentum.y = UnityEngine.Random.Range(3.0f, 10.0f);

        foreach (Rigidbody ragdollPart in GetComponentsInChildren<Rigidbody>())
        {
            ragdollPart.isKinematic = false;
            ragdollPart.useGravity = true;
            if (ragdollPart.gameObject.CompareTag("PlayerWeapon"))
            {
                ragdollPart.transform.parent = null;
                ragdollPart.AddForce(_launchWeaponMomentum, ForceMode.Impulse);
                ragdollPart.AddTorque(UnityEngine.Random.Range(5.0f, 125.0f), UnityEngine.Random.Range(5.0f, 125.0f), UnityEngine.Random.Range(5.0f, 125.0f));
            }
            else
            {
                // Other body parts get a third of the killing momentum: (30, 15, 0) becomes (10,
                // 5, 0).
                ragdollPart.AddForce(_launchMomentum / 3.0f, ForceMode.Impulse);
            }
        }
    }

    /// <summary>
    /// Destroys the ailment spawn point and indicator, which may live outside this object's own
    /// lifetime.
    /// </summary>
    protected override void OnDestroy()
    {
        if (AilmentParticleSpawnPoint && this.AilmentParticleSpawnPoint.gameObject != null)
        {
            Destroy(this.AilmentParticleSpawnPoint.gameObject);
        }

        base.OnDestroy();

        if (m_indicator != null)
        {
            Destroy(m_indicator.gameObject);
        }
    }

    /// <summary>
    /// Stops all three swing coroutines by name and drops any queued attack.
    /// </summary>
    public override void StopAttacks()
    {
        base.StopAttacks();

        StopCoroutine("SwingMelee");
        StopCoroutine("SwingMeleeSpecial");
        StopCoroutine("SwingAirMelee");

        m_pendingAttack = PendingAttackType.ATTACK_None;
    }

    public Texture2D CharacterPortrait
    {
        get
        {
            return m_characterPortrait;
        }
    }

    public virtual string GetPlayerDescriptionText()
    {
        return string.Empty;
    }

    public virtual string GetPlayerFlavorText()
    {
        return string.Empty;
    }

    public virtual string GetCurrentGodDesciptionText()
    {
        return string.Empty;
    }

    /// <summary>
    /// Shows or hides the indicator renderer; does nothing when no indicator was found in Start.
    /// </summary>
    public void Indicator(bool a_enabled)
    {
        if (m_indicator != null)
        {
            if (a_enabled)
            {
                m_indicator.enabled = true;
            }
            else
            {
                m_indicator.enabled = false;
            }
        }
    }

    public PlayerType TypeOfPlayer
    {
        get
        {
            return m_playerType;
        }
    }

    public InputType ControllerType
    {
        get
        {
            return m_inputType;
        }
        set
        {
            m_inputType = value;
        }
    }

    public Texture2D ParticleTexture
    {
        get
        {
            return m_playerParticleTexture;
        }
    }

    public GameObject EyeOfBalor
    {
        get
        {
            return m_balorEye;
        }
    }

    public Color ParticleTextureColor
    {
        get
        {
            return m_particleTextureColor;
        }
    }

    public int PlayerNum
    {
        get
        {
            return m_playerNum;
        }
        set
        {
            m_playerNum = value;
        }
    }

    public int StartingHearts
    {
        get
        {
            return m_startingHearts;
        }
    }

    public Vector3 LaunchAttackDirection
    {
        get
        {
            return m_launchAttackDirection;
        }
        set
        {
            m_launchAttackDirection = value;
        }
    }

    public List<UnityEngine.Object> InsideObjectList
    {
        get
        {
            return m_insideObjectList;
        }
    }

    /// <summary>
    /// Static accessors for the shared key and influence counts.
    /// </summary>
    public static int CurrentKeys
    {
        get
        {
            return s_currentKeys;
        }
        set
        {
            s_currentKeys = value;
        }
    }

    public static int CurrentInfluence
    {
        get
        {
            return s_currentInfluence;
        }
        set
        {
            s_currentInfluence = value;
        }
    }

    /// <summary>
    /// Example: base 15 plus an attachment modifier of 5 plus a weapon boost of 2 gives 22 units of
    /// magnet ray length. Attachments and spirits count only while spirit buffs are enabled; the
    /// weapon boost always counts.
    /// </summary>
    protected int GetTotalMagnetDistance()
    {
        int totalMagnet = m_magnetDistance;

        if (m_spiritBuffsEnabled)
        {
            foreach (WeaponAttachment attachment in m_equippedMelee.Attachments)
            {
                totalMagnet += attachment.MagnetModifier();
            }
            foreach (Spirit spirit in m_consumedSpirits)
            {
                totalMagnet += spirit.Attachment.MagnetModifier();
            }
        }

        totalMagnet += m_equippedMelee.GetMagnetRangeBoost(this);

        return totalMagnet;
    }

    /// <summary>
    /// The hoarding bonus scales only the base power but is added on top of the already boosted
    /// total. Example: base 20, total 30, influence 10, hoarding 0.05 gives 30 + 10 = 40.
    /// </summary>
    public override int GetTotalMeleePower()
    {
        int realMelee = GetBaseMeleePower();
        int _totalMelee = base.GetTotalMeleePower();
        _totalMelee += Mathf.RoundToInt((float)realMelee * (s_currentInfluence * GetTotalHoardingBonus()));

        return _totalMelee;
    }

    /// <summary>
    /// Same rule for spell power: base power × influence × hoarding is added to the base class
    /// total.
    /// </summary>
    public override int GetTotalSpellPower()
    {
        int realSpell = GetBaseSpellPower();
        int _totalSpell = base.GetTotalSpellPower();
        _totalSpell += Mathf.RoundToInt((float)realSpell * (s_currentInfluence * GetTotalHoardingBonus()));

        return _totalSpell;
    }

    /// <summary>
    /// Zeroes the shared key and influence counts for every Player at once.
    /// </summary>
    public static void ResetResources()
    {
        s_currentInfluence = 0;
        s_currentKeys = 0;
    }

    /// <summary>
    /// Adds each attachment's and spirit's mana restoration in turn, clamping to max mana after
    /// each addition; nothing is added while spirit buffs are off.
    /// </summary>
    protected void GetTotalManaRestoration()
    {
        if (m_spiritBuffsEnabled)
        {
            foreach (WeaponAttachment attachment in m_equippedMelee.Attachments)
            {
                m_currentMana = Mathf.Min(GetTotalMaxMana(), m_currentMana + attachment.ManaRestoration());
            }

            foreach (Spirit spirit in m_consumedSpirits)
            {
                m_currentMana = Mathf.Min(GetTotalMaxMana(), m_currentMana + spirit.Attachment.ManaRestoration());
            }
        }
    }

    /// <summary>
    /// Sums hoarding boosts from weapon attachments and consumed spirits; it returns 0 when spirit
    /// buffs are off, which removes all influence scaling.
    /// </summary>
    protected float GetTotalHoardingBonus()
    {
        float _totalBonus = 0.0f;

        if (m_spiritBuffsEnabled)
        {
            foreach (WeaponAttachment attachment in m_equippedMelee.Attachments)
            {
                _totalBonus += attachment.HoardingBoost();
            }

            if (m_consumedSpirits != null)
            {
                foreach (Spirit spirit in m_consumedSpirits)
                {
                    _totalBonus += spirit.Attachment.HoardingBoost();
                }
            }
        }

        return _totalBonus;
    }

    /// <summary>
    /// Sums boss damage boosts the same way, skipping null spirit entries.
    /// </summary>
    protected float GetTotalBossBoost()
    {
        float _totalBonus = 0.0f;

        if (m_spiritBuffsEnabled)
        {
            foreach (WeaponAttachment attachment in m_equippedMelee.Attachments)
            {
                _totalBonus += attachment.BossDamageBoost();
            }

            if (m_consumedSpirits != null)
            {
                foreach (Spirit spirit in m_consumedSpirits)
                {
                    if (spirit != null)
                    {
                        _totalBonus += spirit.Attachment.BossDamageBoost();
                    }
                }
            }
        }

        return _totalBonus;
    }

    /// <summary>
    /// Sets the invulnerability flag, zeroes its timer and shows the invulnerable outline color;
    /// TakeDamage starts blinking separately.
    /// </summary>
    public void SetInvulnerable()
    {
        m_isInvulnerable = true;
        m_invulnerableTimer = 0.0f;
        m_material.SetColor("_OutlineColor", m_invulnerableOutlineColor);
    }

    /// <summary>
    /// Each call flips the phase and hides or shows every tracked renderer; Update cancels it once
    /// invulnerability ends.
    /// </summary>
    private void InvulnerableBlink()
    {
        m_blinking = !m_blinking;
        if (m_blinking)
        {
            foreach (Renderer child in m_allAttachedRenderers)
            {
                child.enabled = false;
            }
        }
        else
        {
            foreach (Renderer child in m_allAttachedRenderers)
            {
                child.enabled = true;
            }
        }
    }

    public Transform SpellCastPoint
    {
        get
        {
            return m_spellCastPoint;
        }
    }

    public List<Renderer> PlayerRenderers
    {
        get
        {
            return m_allAttachedRenderers;
        }
    }

    public bool IsParryInvulnerable
    {
        get
        {
            return m_parryImmune;
        }
    }

    /// <summary>
    /// Tints the material red for FLASH_RED_TIME, then restores the color read at the start; it
    /// does nothing when health is already 0.
    /// </summary>
    private IEnumerator FlashRed()
    {
        if (m_currentHealth > 0)
        {
            Color _currentColor = m_material.GetColor("_Color");
            m_material.SetColor("_Color", Color.red);
            yield return new WaitForSeconds(FLASH_RED_TIME);
            m_material.SetColor("_Color", _currentColor);
        }
    }
}
