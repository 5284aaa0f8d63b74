/*
 * Implements the flying boss and its rider, moving between four waypoints taken from the room's
 * SonOfGruntyEvent. Each public attack method starts a coroutine that enables movement and waits
 * on a flag that Update sets when the boss reaches its current target. The coroutine then runs the
 * given callback, which lets the AI chain attacks. Update owns waypoint switching: reaching a top
 * side flips the target to the other side and shields the boss, while a bottom corner holds it
 * until a fly charge has finished. Level 3 and later turn on a hard mode with more health, more
 * spit salvos, faster egg laying and an extra spell on throws.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class SonOfGrunty : Enemy 
{
    public GameObject m_shield;
    public GameObject [] m_throwProjectiles;
    public GameObject m_egg;
    public Transform m_gruntyJuniorHand;
    public Transform m_birthPoint;
    public Transform m_castPoint;
    public DamageZone m_flyChargeDamageZone;
    public GameObject m_hardModeSpell;
    public GameObject m_hardModeParticle;

    Grunt m_gruntyJunior;
    Collider m_shieldCollider;

    /// <summary>
    /// Gates the per-frame MoveTowards in Update; attack coroutines set it, and Update clears it on
    /// arrival at any waypoint.
    /// </summary>
    bool m_canMove;
    /// <summary>
    /// Arrival signal, cleared at the start of every Update and set only on frames when the boss is
    /// within 1 unit of its target; attack coroutines poll it to know a leg of flight is done. At a
    /// top side it lasts one frame because the target flips, but at a bottom corner it stays set
    /// while the boss waits there.
    /// </summary>
    bool m_canBeginBombing;
    /// <summary>
    /// Set by DoFlyCharge once the charge reaches the far bottom corner; Update then sends the boss
    /// to the top side beyond that corner and clears it.
    /// </summary>
    bool m_chargeFinished;
    bool m_ease;
    int m_spitSalvoCount;
    float m_eggLayFrequency;
    float m_flySpeed;
    Vector3 m_moveTarget;
    Vector3 m_leftMoveTarget;
    Vector3 m_bottomLeftMoveTarget;
    Vector3 m_rightMoveTarget;
    Vector3 m_bottomRightMoveTarget;

    bool m_hardMode;
    Spell m_spitSpell;
    Spell m_dancingSpell;

    public int m_eMaxHealth;
    const int FLY_CHARGE_DAMAGE = 100;
    const float BASE_FLY_SPEED = 13.0F;
    const float SPIT_DELAY_BETWEEEN_SALVOS = 0.6F;
    const int HARD_MODE_SPIT_SALVO_COUNT = 3;
    const float HARD_MODE_EGG_LAY_FREQUENCY = 0.3F;
    const float HARD_MODE_HEALTH_MULTIPLIER = 3.3F;

    /// <summary>
    /// Callback delivered by CinematicDoneMessage; DoShowOff waits until it is non-null.
    /// </summary>
    System.Action m_cinematicCallback;

    /// <summary>
    /// Limits effect-damage hurt sounds to one per second; WaitForSFX clears it.
    /// </summary>
    bool m_damagedByEffect;
    /// <summary>
    /// Bomb currently parented to the rider's hand, kept so an interrupted throw can still drop it.
    /// </summary>
    GameObject m_heldBomb;

    protected override void Awake()
    {
        m_hardMode = false;
        base.Awake();
    }

    protected override void Start ()
    {
        base.Start();
        m_isBoss = true;
        // Normal-mode health goes through ScaleHealth; hard mode below overwrites both values with
        // an unscaled multiple.
        m_maxHealth = ScaleHealth(m_eMaxHealth);
        m_currentHealth = m_maxHealth;
        m_spitSalvoCount = 1;
        m_eggLayFrequency = SPIT_DELAY_BETWEEEN_SALVOS;

        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
        m_resistsFlinching = true;
        m_resistsExternalMovementForces = true;
        m_resistsComboKnockback = true;
        m_magnetic = true;

        m_movement.CanRotateFreely = false;
        // The rider is a Grunt found among the children; its animations, throws and death are
        // driven from this class.
        if (GetComponentInChildren<Grunt>() != null)
        {
            m_gruntyJunior = GetComponentInChildren<Grunt>();
        }

        // Kept in m_spitSpell because hard-mode throws swap m_equippedSpell to the dancing spell,
        // and DoSpit restores this one before firing.
        EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
        m_equippedSpell.Type = Spell.SpellType.SPELL_SonOfGruntyFly;
        m_spitSpell = m_equippedSpell;

        // The room event supplies the four waypoints; the boss starts facing right, with the right
        // side as its target.
        if (GameObject.FindGameObjectWithTag("RoomEvent") != null &&
            GameObject.FindGameObjectWithTag("RoomEvent").GetComponent<SonOfGruntyEvent>() != null)
        {
            SonOfGruntyEvent _gruntyEvent = GameObject.FindGameObjectWithTag("RoomEvent").GetComponent<SonOfGruntyEvent>();
            m_leftMoveTarget = _gruntyEvent.MovePositionLeft.position;
            m_bottomLeftMoveTarget = _gruntyEvent.MovePositionBottomLeft.position;
            m_rightMoveTarget = _gruntyEvent.MovePositionRight.position;
            m_bottomRightMoveTarget = _gruntyEvent.MovePositionBottomRight.position;

            Forward = ForwardDirection.FORWARD_Right;
            m_moveTarget = m_rightMoveTarget;
        }

        if (m_flyChargeDamageZone != null)
        {
            m_flyChargeDamageZone.Damage = FLY_CHARGE_DAMAGE;
            m_flyChargeDamageZone.Source = this;
            m_flyChargeDamageZone.gameObject.SetActive(false);
            m_flyChargeDamageZone.HitSound = SoundType.SOUND_RaiginBody;
        }

        // The shield's first child carries the collider that the fly charge disables and later
        // re-enables.
        if (m_shield != null && m_shield.transform.GetChild(0) != null)
        {
            m_shieldCollider = m_shield.transform.GetChild(0).collider;
        }

        m_gruntyJunior.transform.FindChild("Renderer").renderer.material.SetColor
            ("_PrimaryColor", new Color(38.0F / 255.0F, 75.0F / 255.0F, 94.0F / 255.0F, 1.0F));

        transform.FindChild("Renderer").renderer.material.SetColor
            ("_PrimaryColor", new Color(189.0F / 255.0F, 138.0F / 255.0F, 4.0F / 255.0F, 1.0F));
        transform.FindChild("Renderer").renderer.material.SetColor
            ("_SecondColor", new Color(234.0F / 255.0F, 179.0F / 255.0F, 0.0F / 255.0F, 1.0F));

        // From level 3 on: three spit salvos instead of one, an egg every 0.3 s instead of 0.6 s,
        // the hard-mode particle and dancing spell, and health of m_eMaxHealth times 3.3,
        // truncated, so 1000 gives 3300.
        if (m_gameManager.LevelNum >= 3)
        {
            m_hardMode = true;
            GameObject _danceSpell = Instantiate(m_hardModeSpell, transform.position, Quaternion.identity) as GameObject;
            m_dancingSpell = _danceSpell.GetComponent<Spell>();
            m_dancingSpell.EquipSpell(this, true);
            m_spitSalvoCount = HARD_MODE_SPIT_SALVO_COUNT;
            m_hardModeParticle.SetActive(true);
            m_eggLayFrequency = HARD_MODE_EGG_LAY_FREQUENCY;
            m_maxHealth = (int) (m_eMaxHealth * HARD_MODE_HEALTH_MULTIPLIER);
            m_currentHealth = m_maxHealth;
        }
        else if (m_egg.GetComponent<Egg>() != null)
        {
            // Outside hard mode the hatch timer is set on the referenced egg object, so every egg
            // that LayEgg clones from it starts with 2.5.
            m_egg.GetComponent<Egg>().m_hatchTimer = 2.5F;
        }

        // Movement stays off until an attack coroutine enables it.
        m_canBeginBombing = false;
        m_canMove = false;
        m_magnetic = false;
        m_flySpeed = BASE_FLY_SPEED;
        m_chargeFinished = false;
        m_ease = false;
    }

    protected override void Update()
    {
        base.Update();

        // Reset every frame, so the flag is true only on frames when the check below passes;
        // coroutines resuming later in the same frame read that value.
        m_canBeginBombing = false;
        // Arrival means within 1 unit on both x and y; z is ignored.
        if (System.Math.Abs(transform.position.x - m_moveTarget.x) <= 1.0F)
        {
            if (System.Math.Abs(transform.position.y - m_moveTarget.y) <= 1.0F)
            {
                // Reaching a top side stops the boss, turns it toward the other side, makes that
                // side the next target and raises the shield, so each throw or bombing run crosses
                // the arena once.
                if (m_moveTarget == m_leftMoveTarget)
                {
                    m_canMove = false;
                    Forward = ForwardDirection.FORWARD_Right;
                    m_canBeginBombing = true;
                    m_moveTarget = m_rightMoveTarget;
                    ToggleShielded(true);
                }
                else if (m_moveTarget == m_rightMoveTarget)
                {
                    m_canMove = false;
                    Forward = ForwardDirection.FORWARD_Left;
                    m_canBeginBombing = true;
                    m_moveTarget = m_leftMoveTarget;
                    ToggleShielded(true);
                }
                else if (m_moveTarget == m_bottomLeftMoveTarget)
                {
                    m_canMove = false;
                    m_canBeginBombing = true;
                    ToggleShielded(true);
                    if (m_chargeFinished)
                    {
                        Forward = ForwardDirection.FORWARD_Right;
                        m_canMove = true;
                        m_moveTarget = m_rightMoveTarget;
                        ToggleShielded(false);
                        m_chargeFinished = false;
                    }
                }
                else if (m_moveTarget == m_bottomRightMoveTarget)
                {
                    m_canMove = false;
                    m_canBeginBombing = true;
                    ToggleShielded(true);
                    if (m_chargeFinished)
                    {
                        Forward = ForwardDirection.FORWARD_Left;
                        m_canMove = true;
                        m_moveTarget = m_leftMoveTarget;
                        ToggleShielded(false);
                        m_chargeFinished = false;
                    }
                }
            }
        }

        // MoveTowards never overshoots, so the target is reached exactly; at the base speed of 13
        // the boss covers 13 units per second while the game is unpaused.
        if (m_canMove && !m_gameManager.GamePaused)
        {
            transform.position = Vector3.MoveTowards(transform.position, m_moveTarget, m_flySpeed * Time.deltaTime);

            if (m_ease)
                m_flySpeed = Mathf.Max(BASE_FLY_SPEED, m_flySpeed * 0.996F);
        }
    }

    public void ShowOff(System.Action a_callbackFunction)
    {
        // Like the other attack wrappers, starts the coroutine by name with one argument and
        // returns at once; the callback fires when the coroutine ends.
        StartCoroutine("DoShowOff", a_callbackFunction);
    }

    public void ShieldOn(System.Action a_callbackFunction)
    {
        StartCoroutine("DoShieldOn", a_callbackFunction);
    }

    public void ShieldOff(System.Action a_callbackFunction)
    {
        StartCoroutine("DoShieldOff", a_callbackFunction);
    }

    public void Throw(System.Action a_callbackFunction)
    {
        StartCoroutine("DoThrow", a_callbackFunction);
    }

    public void BombingRun(System.Action a_callbackFunction)
    {
        StartCoroutine("DoBombingRun", a_callbackFunction);
    }

    public void Spit(System.Action a_callbackFunction)
    {
        StartCoroutine("DoSpit", a_callbackFunction);
    }

    public void FlyCharge(System.Action a_callbackFunction)
    {
        StartCoroutine("DoFlyCharge", a_callbackFunction);
    }

    public IEnumerator DoShowOff(System.Action a_callbackFunction)
    {
        m_gruntyJunior.PlayCustomAnimation("saddledFlourish", 5.5F, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossSonOfGruntyShowoff, 3.5F);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyHurt, 4.5F);

        // Waits for the rider's flourish to end and then for CinematicDoneMessage to deliver a
        // callback, which is run before control passes to the AI a frame later.
        while (!m_gruntyJunior.StateMachine.IsIdle)
        {
            yield return null;
        }

        while (m_cinematicCallback == null)
        {
            yield return null;
        }
        m_cinematicCallback();

        yield return null;

        if (a_callbackFunction != null)
        {
            a_callbackFunction();
        }
        yield break;
    }

    IEnumerator DoShieldOn(System.Action a_callbackFunction)
    {
        ToggleShielded(true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossShieldHit);

        yield return null;

        if (a_callbackFunction != null)
        {
            a_callbackFunction();
        }
        yield break;
    }

    IEnumerator DoShieldOff(System.Action a_callbackFunction)
    {
        ToggleShielded(false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossShieldBreak);

        yield return null;

        if (a_callbackFunction != null)
        {
            a_callbackFunction();
        }
        yield break;
    }

    IEnumerator DoThrow(System.Action a_callbackFunction)
    {
        // The boss flies toward its current side target while throws start at 0, 1.7 and 3.4
        // seconds.
        m_canMove = true;
        m_flySpeed = BASE_FLY_SPEED;

        ThrowShitInvoke();
        Invoke("ThrowShitInvoke", 1.7F);
        Invoke("ThrowShitInvoke", 3.4F);

        // Arrival at the side target ends the throw phase. Pending throws and running ThrowShit
        // coroutines are cancelled, and a bomb still in hand is unparented with gravity on so it
        // falls.
        while (!m_canBeginBombing)
        {
            yield return null;
        }

        yield return null;
        m_canMove = false;
        CancelInvoke("ThrowShitInvoke");
        StopCoroutine("ThrowShit");
        if (m_heldBomb != null)
        {
            m_heldBomb.transform.parent = null;
            m_heldBomb.rigidbody.useGravity = true;
            m_heldBomb = null;
        }
        m_flySpeed = BASE_FLY_SPEED;

        if (a_callbackFunction != null)
        {
            a_callbackFunction();
        }
        yield break;
    }

    IEnumerator DoBombingRun(System.Action a_callbackFunction)
    {
        m_canMove = false;
        PlayCustomAnimation("windUp", 1.3F, true);
        m_gruntyJunior.PlayCustomAnimation("point", 1.3F, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyAttack);

        // Waits for the boss's own wind-up to return to idle before the dash.
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyTowerHit);
        m_gruntyJunior.PlayCustomAnimation("run", Mathf.Infinity, false);

        m_canMove = true;
        m_flySpeed = 45.5F;
        // The first egg comes after 0.3 s, then one every m_eggLayFrequency (0.6 s normally, 0.3 s
        // in hard mode), until the far side is reached.
        InvokeRepeating("LayEgg", HARD_MODE_EGG_LAY_FREQUENCY, m_eggLayFrequency);

        while (!m_canBeginBombing)
        {
            yield return null;
        }

        yield return null;
        m_canMove = false;
        PlayCustomAnimation("idle", 0.0F, false);
        m_flySpeed = BASE_FLY_SPEED;
        CancelInvoke("LayEgg");
        m_gruntyJunior.PlayCustomAnimation("idle", 0.0F, false);

        if (a_callbackFunction != null)
        {
            a_callbackFunction();
        }
        yield break;
    }

    IEnumerator DoSpit(System.Action a_callbackFunction)
    {
        m_canMove = false;
        m_flySpeed = BASE_FLY_SPEED;
        m_gruntyJunior.PlayCustomAnimation("saddledPoint", 0.0F, false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyHurt);

        while (!m_gruntyJunior.StateMachine.IsIdle)
        {
            yield return null;
        }

        // Restores the spit spell, which a hard-mode throw may have replaced with the dancing
        // spell.
        m_equippedSpell = m_spitSpell;

        // Each salvo spawns four projectiles from the cast point at different downward angles,
        // their x mirrored by the facing direction. The delay also follows the last salvo, so the
        // callback comes 0.6 s after it.
        for (int i = 0; i < m_spitSalvoCount; ++i)
        {
            ParticleManager.SpawnSpitHitParticle(m_castPoint.position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyAttack);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpitFlyAttack);

            SpawnSpell(DravalixMath.ZeroZ(m_castPoint.position), new Vector3((PARRY_RECOVER_TIME * (int) Forward), -0.2F, 0.0F));
            SpawnSpell(DravalixMath.ZeroZ(m_castPoint.position), new Vector3((SPIT_DELAY_BETWEEEN_SALVOS * (int) Forward), -0.4F, 0.0F));
            SpawnSpell(DravalixMath.ZeroZ(m_castPoint.position), new Vector3((0.9F * (int) Forward), -0.1F, 0.0F));
            SpawnSpell(DravalixMath.ZeroZ(m_castPoint.position), new Vector3((0.7F * (int) Forward), -0.3F, 0.0F));

            yield return new WaitForSeconds(SPIT_DELAY_BETWEEEN_SALVOS);
        }

        if (a_callbackFunction != null)
        {
            a_callbackFunction();
        }
        yield break;
    }

    IEnumerator DoFlyCharge(System.Action a_callbackFunction)
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyAttack);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyHurt);

        Vector3 _chargeEndPoint;

        // Charges from the nearer bottom corner toward the farther one.
        if (Vector3.Distance(transform.position, m_bottomLeftMoveTarget) <
            Vector3.Distance(transform.position, m_bottomRightMoveTarget))
        {
            m_moveTarget = m_bottomLeftMoveTarget;
            _chargeEndPoint = m_bottomRightMoveTarget;
        }
        else
        {
            m_moveTarget = m_bottomRightMoveTarget;
            _chargeEndPoint = m_bottomLeftMoveTarget;
        }

        m_canMove = true;
        m_gruntyJunior.PlayCustomAnimation("joustWindup", 3.0F, false);
        m_flySpeed = 26.0F;

        // After reaching the near corner the boss stops and winds up for 0.4 s. It then rushes the
        // far corner at 45.5 with the damage zone on and the shield and body colliders off.
        while (!m_canBeginBombing)
        {
            yield return null;
        }

        yield return null;
        m_canMove = false;
        m_gruntyJunior.PlayCustomAnimation("joustAttack", 2.0F, false);

        yield return new WaitForSeconds(0.4F);
        m_chargeFinished = false;
        m_flyChargeDamageZone.gameObject.SetActive(true);
        m_shieldCollider.enabled = false;
        // ToggleShielded turns the body collider back on, which happens when Update handles
        // arrival at the far corner.
        collider.enabled = false;
        m_flySpeed = 45.5F;
        m_moveTarget = _chargeEndPoint;
        m_canMove = true;
        m_gruntyJunior.PlayCustomAnimation("joustLoop", 6.0F, false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_DiveBombAttackYell);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyHurt);

        yield return new WaitForSeconds(MANA_REGEN_RATE);

        while (!m_canBeginBombing)
        {
            yield return null;
        }

        yield return null;
        // Marking the charge finished lets Update, on its next frame at this corner, send the boss
        // to the top side beyond it.
        m_chargeFinished = true;
        m_flyChargeDamageZone.gameObject.SetActive(false);
        m_flySpeed = BASE_FLY_SPEED;
        PlayCustomAnimation("idle", 0.0F, false);
        m_gruntyJunior.PlayCustomAnimation("joustReturn", 0.0F, false);
        ToggleShielded(false);

        yield return new WaitForSeconds(MANA_REGEN_RATE);

        while (!m_canBeginBombing)
        {
            yield return null;
        }
        // The shield collider is re-enabled and the callback run only after the boss reaches that
        // top side, where Update raises the shield again.
        m_shieldCollider.enabled = true;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossShieldHit);

        if (a_callbackFunction != null)
        {
            a_callbackFunction();
        }
        yield break;
    }

    void LayEgg()
    {
        PlayCustomAnimation("followUp", 0.0F, false);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyBirth);
        ParticleManager.SpawnSpitHitParticle(m_birthPoint.position);
        // Each egg is cloned from m_egg at the birth point and pushed down with an impulse.
        GameObject _egg = Instantiate(m_egg, m_birthPoint.position, Quaternion.identity) as GameObject;
        _egg.rigidbody.AddForce(Vector3.down * 20.0F, ForceMode.Impulse);
    }

    /// <summary>
    /// Invoke calls only parameterless methods, so this wrapper starts the ThrowShit coroutine by
    /// name; starting it by name lets DoThrow and Killed stop it.
    /// </summary>
    void ThrowShitInvoke()
    {
        StartCoroutine("ThrowShit");
    }

    IEnumerator ThrowShit()
    {
        // The integer Random.Range excludes its upper bound, so any prefab index can be drawn.
        // Normal mode then clamps it to 0 or 1; with four prefabs, draws 1, 2 and 3 all become 1.
        // Hard mode always uses index 0.
        int _throwChoice = Random.Range(0, m_throwProjectiles.Length);

        if (!m_hardMode)
        {
            _throwChoice = Mathf.Clamp(_throwChoice, 0, 1);
        }
        else
        {
            _throwChoice = 0;
        }

        m_gruntyJunior.PlayCustomAnimation("windup", 1.0F, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyAttack);

        yield return new WaitForSeconds(PARRY_TIME);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofIn);
        ParticleManager.SpawnItemPoofParticle(m_gruntyJuniorHand.position);
        GameObject _bomb = Instantiate(m_throwProjectiles[_throwChoice], m_gruntyJuniorHand.position, Quaternion.identity) as GameObject;
        Barrel _barrel = _bomb.GetComponent<Barrel>();

        if (_barrel != null)
        {
            _barrel.Source = this;
        }

        _bomb.collider.enabled = true;
        // The bomb ignores the boss's body and shield colliders when they are enabled, so it does
        // not collide with its thrower while held or on release.
        if (collider.enabled)
        {
            Physics.IgnoreCollision(collider, _bomb.collider);
        }
        if (m_shieldCollider.enabled)
        {
            Physics.IgnoreCollision(_bomb.collider, m_shieldCollider);
        }

        // Parented to the hand with gravity off, the bomb rides along during the attack animation;
        // m_heldBomb records it so DoThrow can drop it.
        _bomb.transform.parent = m_gruntyJuniorHand;
        _bomb.rigidbody.useGravity = false;
        m_heldBomb = _bomb;

        while (!m_gruntyJunior.StateMachine.IsIdle)
        {
            yield return null;
        }

        m_gruntyJunior.PlayCustomAnimation("attack", 0.7F, true);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyHurt);

        yield return new WaitForSeconds(PARRY_TIME);

        _bomb.transform.parent = null;
        _bomb.rigidbody.useGravity = true;
        m_heldBomb = null;
        // Released with an impulse of (0.25 × facing, -0.75, 0) × 55, that is (13.75 × facing,
        // -41.25, 0).
        _bomb.rigidbody.AddForce(new Vector3(0.25F * (int) Forward, -0.75F, 0.0F) * 55.0F, ForceMode.Impulse);

        // In hard mode each throw also fires the dancing spell from the particle's position in the
        // same direction, leaving that spell equipped until DoSpit restores the spit spell.
        if (m_hardMode)
        {
            m_equippedSpell = m_dancingSpell;
            SpawnSpell(DravalixMath.ZeroZ(m_hardModeParticle.transform.position), new Vector3((0.25F * (int) Forward), -0.75F, 0.0F));
        }

        yield return new WaitForSeconds(MANA_REGEN_RATE);
        m_gruntyJunior.PlayCustomAnimation("followup", 0.5F, true);

        while (!m_gruntyJunior.StateMachine.IsIdle)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Stores the callback for DoShowOff, which waits on it.
    /// </summary>
    public override void CinematicDoneMessage(System.Action a_callbackFunction)
    {
        base.CinematicDoneMessage(a_callbackFunction);
        m_cinematicCallback = a_callbackFunction;
    }

    public override void TakeDamage(System.Object a_damageSource, DamageType a_type, int a_damageAmount,
        int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch, bool a_causeAirFlinch)
    {
        // While the shield object is active, every hit is ignored, including base damage.
        if (m_shield.activeSelf)
        {
            return;
        }

        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount,
            a_momentum, a_hitTime, a_causeFlinch, a_causeAirFlinch);

        // When IsShielded holds, only the four effect types listed go on to the hurt sounds; every
        // other type returns silently after base damage.
        if (IsShielded && a_type != DamageType.DAMAGE_FireDOT && a_type != DamageType.DAMAGE_PoisonDOT &&
            a_type != DamageType.DAMAGE_GenericAspect && a_type != DamageType.DAMAGE_GenericBreath)
        {
            return;
        }

        if (m_currentHealth > 0)
        {
            // Effect damage plays the hurt and smack sounds at most once per second, then returns
            // so the random sounds below are never also rolled.
            if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || 
                a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type)))
            {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1.0F);
                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
                return;
            }

            if (a_type == DamageType.DAMAGE_Spell)
            {
                // Spells trigger hurt sounds about 40% of the time, melee-like hits about 70%.
                if (Random.Range(0.0F, 1.0F) > 0.6)
                {
                    PlayHurtSFX();
                }
            }
            else if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch ||
                a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
            {
                if (Random.Range(0.0F, 1.0F) > 0.3)
                {
                    PlayHurtSFX();
                }
            }
        }
        else if (m_currentHealth <= 0)
        {
            if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath ||
                DamageTypeExtension.IsPersistant(a_type))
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
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyHurt);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyHurt);
    }

    public override bool Killed(Vector3 a_momentum)
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossGruntyDeath);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_MamaFlyDeath);
        // The incoming momentum is replaced by a fixed upward push of 20, which is also used for
        // the rider.
        a_momentum = Vector3.up * 20.0F;

        // Only when the base accepts the death is the rider detached and killed, pending throws
        // and all invokes such as egg laying cancelled, and the defeat recorded, under the
        // alternate boss type in hard mode.
        if (base.Killed(a_momentum))
        {
            m_gruntyJunior.transform.parent = null;
            m_gruntyJunior.Killed(a_momentum);
            StopCoroutine("ThrowShit");
            CancelInvoke();

            if (m_hardMode)
            {
                PersistentManager.SetBossDefeated(BossType.BOSS_SonOfGruntyAlt);
            }
            else
            {
                PersistentManager.SetBossDefeated(BossType.BOSS_SonOfGrunty);
            }
            return true;
        }
        return false;
    }

    void ToggleShielded(bool a_active)
    {
        if (!a_active)
        {
            ParticleManager.SpawnShieldBreakParticle(m_shield.transform.position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossShieldBreak);
        }

        // The shielded state also sets m_ownsAShield and turns magnetism off; the body collider is
        // re-enabled on every call, which undoes the fly charge's disable.
        m_ownsAShield = a_active;
        m_shield.SetActive(a_active);
        collider.enabled = true;

        m_magnetic = !a_active;
    }
}
