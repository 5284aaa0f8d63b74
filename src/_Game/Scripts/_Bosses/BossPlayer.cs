/*
 * Runs a boss enemy that fights with the player's own moves: pot throws, dashes, a fire-pillar
 * trail, spell volleys, a parry stance and two breath attacks that summon enemies. Each public
 * attack method starts a coroutine by name; the coroutine plays animations, waits for the state
 * machine to go idle between steps, and calls the supplied callback when it finishes. TakeDamage
 * and the breath coroutines share the invulnerability stage. When health drops below a threshold,
 * TakeDamage sets m_invulnerable. A breath coroutine later clears it and advances
 * m_currentThreshold. m_inParryMode is set only during the parry loop, and TakeDamage reads it to
 * reflect or counter hits instead of taking them. The dash-trail bounds must be set through the
 * three position properties before DashTrail or a breath attack runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossPlayer : Enemy
{
    // Attack damage constants
    protected const int POTATTACK_DAMAGE = 100;
    protected const int BLINKATTACK_DAMAGE = 100;
    protected const int DASHTRAIL_PILLAR_DAMAGE = 100;
    protected const int LOKISPELL_DAMAGE = 50;
    protected const int PARRYSTANCE_SPELL_DAMAGE = 50;
    protected const int PARRYSTANCE_MELEE_DAMAGE = 200;

    // Attack delay constants
    protected const float POTATTACK_DELAY = 3.5f;
    protected const float POTATTACK_WINDUP_DELAY = 1.7f;
    protected const float DASHTRAIL_DELAY = 4f;
    protected const float DASHTRAIL_WINDUP_DELAY = 1f;
    protected const float BLINKATTACK_DELAY = 3.5f;
    protected const float BLINKATTACK_WINDUP_DELAY = 2f;
    protected const float LOKISPELL_DELAY = 3.5f;
    protected const float PARRYSTANCE_DELAY = 0f;
    protected const float PARRYSTANCE_WINDUP_DELAY = 1.5f;
    protected const float TIAMATBREATH_DELAY = 3f;
    protected const float SERKETBREATH_DELAY = 3f;

    // Breath activation thresholds
    public const float BREATH_HP_THRESHOLD_ONE = 2f / 3f;
    public const float BREATH_HP_THRESHOLD_TWO = 1f / 3f;

    // Invuln activation thresholds
    public const float INVULN_HP_THRESHOLD_ONE = 1f / 2f;
    public const float INVULN_HP_THRESHOLD_TWO = 1f / 6f;

    // Potattack specific activation constants
    protected const float POTATTACK_FLY_SPAWN_CHANCE = 0f;
    protected const int POTATTACK_NUM_POTS = 9;
    /// <summary>
    /// These two normalised directions bound the cone the pots are thrown through: the first points
    /// mostly sideways, the second mostly upward.
    /// </summary>
    protected readonly Vector3 POTATTACK_MIN_ANGLE = Vector3.Normalize(new Vector3(5f, 1f, 0f));
    protected readonly Vector3 POTATTACK_MAX_ANGLE = Vector3.Normalize(new Vector3(1f, 4f, 0f));
    protected const float POTATTACK_POT_DELAY = 0.3f;
    protected const float POTATTACK_FORCE_MULTIPLIER = 25f;

    // Dashtrail specific
    protected const float DASHTRAIL_PILLAR_SEPARATION = 13f;
    protected const float DASHTRAIL_PILLAR_DELAY = 0.6f;

    protected const int BLINKATTACK_NUM_DASHES = 3;
    protected const float BLINKATTACK_JUMP_TIME = 0.3f;
    protected const float BLINKATTACK_DASHTIME = 0.56f;

    // Loki specific
    protected const int LOKISPELL_NUM_SHOTS = 6;
    protected const float LOKISPELL_SHOT_DELAY = 0.15f;
    protected const float LOKISPELL_SPELLSTANCE_DELAY = 0.8f;
    protected const float LOKISPELL_SPEED = 45f;

    // Parrystance
    protected const float PARRYSTANCE_TIME = 3f;
    /// <summary>
    /// The knockback lasts a number of frames rather than seconds, so its real duration depends on
    /// the frame rate.
    /// </summary>
    protected const int PARRYSTANCE_KNOCKBACK_FRAMES = 15;
    protected const float PARRYSTANCE_KNOCKBACK_FORCE = 100f;

    // Tiamat breath specific
    protected const EnemyType TIAMATBREATH_GRUNT_TYPE = EnemyType.ENEMY_Grunt;
    protected const EnemyType TIAMATBREATH_MAGE_TYPE = EnemyType.ENEMY_GruntMage;
    protected const int TIAMATBREATH_NUM_GRUNTS = 2;
    protected const int TIAMATBREATH_NUM_MAGES = 1;
    protected const int TIAMATBREATH_AI_LEVEL = 7;

    // Serket breath specific
    protected const EnemyType SERKETBREATH_FLY_TYPE = EnemyType.ENEMY_SpitFly;
    protected const int SERKETBREATH_NUM_FLIES = 3;
    protected const int SERKETBREATH_AI_LEVEL = 7;

    /// <summary>
    /// Base health set in the inspector; Start passes it through ScaleHealth to get the actual
    /// maximum.
    /// </summary>
    public int m_eMaxHealth;
    /// <summary>
    /// Origin for thrown pots and Loki spell shots.
    /// </summary>
    public Transform m_spellCastPoint;
    /// <summary>
    /// The breath item is held at this point until the sweep gesture.
    /// </summary>
    public Transform m_leftHand;
    public GameObject m_firePillarPrefab;
    public GameObject m_potPrefab;
    public GameObject m_tiamatBreathPrefab;
    public GameObject m_serketBreathPrefab;

    /// <summary>
    /// Invulnerability stage. It starts at 0 and each breath attack adds one. TakeDamage only
    /// checks stages 0 and 1, so from stage 2 on the boss no longer becomes invulnerable.
    /// </summary>
    int m_currentThreshold;
    /// <summary>
    /// While true, TakeDamage skips normal damage, though parries still work, and Update shows the
    /// boss bar shield and a white outline.
    /// </summary>
    bool m_invulnerable;
    /// <summary>
    /// Stored by CinematicDoneMessage; DoShowOff waits for it to become non-null.
    /// </summary>
    System.Action m_cinematicCallback;

    /// <summary>
    /// The x range and the y height shared by the fire-pillar trail and the breath spawn positions.
    /// </summary>
    protected float m_leftFirePosition;
    protected float m_rightFirePosition;
    protected float m_fireHeight;

    bool m_inParryMode;
    /// <summary>
    /// Limits effect-damage hurt sounds to about one per second; WaitForSFX clears it.
    /// </summary>
    bool m_damagedByEffect;

    /// <summary>
    /// Damage zone on the "DashDamageZone" child. It is switched on only for the duration of
    /// dashes.
    /// </summary>
    DamageZone m_blinkDamageZone;

    /// <summary>
    /// Sets up the dash damage zone with this boss as its source, 100 melee damage and the enemy
    /// hit sound, then leaves it disabled until a dash.
    /// </summary>
    protected override void Awake() 
    {
        base.Awake();
        m_blinkDamageZone = transform.FindChild("DashDamageZone").GetComponent<DamageZone>();
        m_blinkDamageZone.Source = this;
        m_blinkDamageZone.DamageType = DamageType.DAMAGE_Melee;
        m_blinkDamageZone.Damage = BLINKATTACK_DAMAGE;
		m_blinkDamageZone.HitSound = SoundType.SOUND_EnemyWeaponHit;
        m_blinkDamageZone.enabled = false;
        m_currentThreshold = 0;
    }

    /// <summary>
    /// The aspect slot counts are set before base.Start(); the aspect arrays filled below are
    /// indexed 0 to 2, which matches the three slots.
    /// </summary>
    protected override void Start() 
    {
        m_spellAspectSlots = 3;
        m_playerAspectSlots = 3;
        m_weaponAspectSlots = 3;
        base.Start();

        m_isBoss = true;
        // Current health starts at the scaled maximum, so the threshold checks in TakeDamage begin
        // at a ratio of 1.
        m_maxHealth = ScaleHealth(m_eMaxHealth);
        m_currentHealth = m_maxHealth;
        // Dashes from both BlinkAttack and DashTrail use this dash time.
        m_dashTime = BLINKATTACK_DASHTIME;

        m_resistsFlinching = true;
        m_resistsExternalMovementForces = true;
        m_resistsComboKnockback = true;
        m_magnetic = true;

        // The start weapon and spell are instantiated, and the copies are what get equipped.
        EquipWeapon(Instantiate(m_startWeapon, Vector3.zero, m_startWeapon.transform.rotation) as GameObject, true);
        EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);
        // The boss's own Loki damage (50) and speed (45) override whatever the spell prefab
        // carries.
        m_equippedSpell.m_spellDamage = LOKISPELL_DAMAGE;
        m_equippedSpell.m_speed = LOKISPELL_SPEED;

        // Spell slot 0 gets Loki; player slot 0 gets Loki, and slots 1 and 2 get Zephyrus.
        m_spellAspects[0] = new AspectOfLoki();
        m_playerAspects[0] = new AspectOfLoki();
        for (int i = 1; i < 3; i++)
        {
            m_playerAspects[i] = new AspectOfZephyrus();
        }

        Forward = ForwardDirection.FORWARD_Left;
    }

    /// <summary>
    /// Every frame, the boss bar shield and the material outline are synced to m_invulnerable; the
    /// bar update is skipped when there is no boss bar.
    /// </summary>
    protected override void Update() 
    {
        base.Update();

        if (m_invulnerable)
        {
            if (m_gameManager.GUI.BossBar != null)
                m_gameManager.GUI.BossBar.ShieldActive = true;
            m_material.SetColor("_OutlineColor", Color.white);
        }
        else
        {
            if (m_gameManager.GUI.BossBar != null)
                m_gameManager.GUI.BossBar.ShieldActive = false;
            m_material.SetColor("_OutlineColor", m_baseOutlineColor);
        }
    }

    /// <summary>
    /// Each public move starts its coroutine by string name, so the names must match the Do methods
    /// exactly. The callback runs when the move finishes.
    /// </summary>
    public void ShowOff(System.Action a_callbackFunction)
    {
        StartCoroutine("DoShowOff", a_callbackFunction);
    }

    public void PotAttack(System.Action a_callbackFunction)
    {
        StartCoroutine("DoPotAttack", a_callbackFunction);
    }

    public void DashTrail(System.Action a_callbackFunction)
    {
        StartCoroutine("DoDashTrail", a_callbackFunction);
    }

    public void BlinkAttack(System.Action a_callbackFunction)
    {
        StartCoroutine("DoBlinkAttack", a_callbackFunction);
    }

    public void LokiSpell(System.Action a_callbackFunction)
    {
        StartCoroutine("DoLokiSpell", a_callbackFunction);
    }

    public void ParryStance(System.Action a_callbackFunction)
    {
        StartCoroutine("DoParryStance", a_callbackFunction);
    }

    public void TiamatBreath(System.Action a_callbackFunction)
    {
        StartCoroutine("DoTiamatBreath", a_callbackFunction);
    }

    public void SerketBreath(System.Action a_callbackFunction)
    {
        StartCoroutine("DoSerketBreath", a_callbackFunction);
    }

    /// <summary>
    /// Empty in this class, so the callback is never invoked unless a subclass overrides this.
    /// </summary>
    public virtual void SpecialMove(System.Action a_callbackFunction)
    {
    }

    /// <summary>
    /// Polls every frame until a cinematic callback has been stored. It then invokes that callback,
    /// waits one frame and signals its own callback. m_cinematicCallback is never cleared, so a
    /// later ShowOff runs straight through.
    /// </summary>
    IEnumerator DoShowOff(System.Action a_callbackFunction)
    {
        // Wait for start conversation cinematic to signal this
        while (m_cinematicCallback == null)
        {
            yield return null;
        }

        m_cinematicCallback();
        yield return null;
        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Plays the swing and recover animations, waiting for idle after each, then throws nine pots
    /// 0.3 s apart (about 2.7 s in total) and ends with a 3.5 s idle_weak animation before the
    /// callback.
    /// </summary>
    IEnumerator DoPotAttack(System.Action a_callbackFunction)
    {
        PlayCustomAnimation("attack_heavy5swing", 0.9911f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerParrySetup);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        PlayCustomAnimation("attack_heavy5recover", 0.7089f);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        if (m_isMad)
        {
            // The argument is the melee damage multiplied by -3; for example, weapon damage 40
            // passes -120.
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }

        // Spawn poof out where bossman stands
        ParticleManager.SpawnItemPoofParticle(transform.position + Vector3.right * (int)Forward * 3f);

        // (int)Forward is used as a direction sign here, placing the poof 3 units in front of the
        // boss.
        Vector3[] _attackVectors = DravalixMath.GetConeVectors(POTATTACK_MIN_ANGLE, POTATTACK_MAX_ANGLE, POTATTACK_NUM_POTS);

        for (int i = 0; i < POTATTACK_NUM_POTS; i++) 
        {
            // The BossPlayerPot component sits on the first child of the instantiated prefab, not
            // on its root.
            BossPlayerPot _pot = (Instantiate(m_potPrefab, m_spellCastPoint.position, Quaternion.identity) as GameObject).transform.GetChild(0).GetComponent<BossPlayerPot>();

            _pot.MoveToOptimalPosition();
            _pot.m_throwDamage = POTATTACK_DAMAGE;
            _pot.m_flySpawnChance = POTATTACK_FLY_SPAWN_CHANCE;

            StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePowerSwingUp);
            // A zero-damage hit is used only to launch the pot. The cone vector's x is scaled by
            // Forward × 25 and its y by 25, and z is zeroed, because the two-argument Vector3 has
            // z = 0. For example, (0.6, 0.8, 0) while facing -1 becomes (-15, 20, 0).
            _pot.TakeDamage(0, Vector3.Scale(_attackVectors[i + 1], 
                                             new Vector3((int)Forward * POTATTACK_FORCE_MULTIPLIER, 
                                             POTATTACK_FORCE_MULTIPLIER)), 
                            this);

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing);
            SoundManager.PlayOneShotAudioClip(SoundType.Sound_IceHit);
            yield return new WaitForSeconds(POTATTACK_POT_DELAY);

            // Spawn poof out where bossman stands
            ParticleManager.SpawnItemPoofParticle(transform.position + Vector3.right * (int)Forward * 3f);
        }

        PlayCustomAnimation("idle_weak", 3.5f, false);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Winds up, dashes forward with the damage zone active while DoFirePillars runs alongside,
    /// then disables the zone, turns round, restores the Enemies layer set aside by DashForward,
    /// and idles for 4 s.
    /// </summary>
    IEnumerator DoDashTrail(System.Action a_callbackFunction)
    {
        PlayCustomAnimation("dash_away", 1f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerParrySetup, 0f);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        DashForward();
        m_blinkDamageZone.collider.enabled = true;
        m_blinkDamageZone.enabled = true;

        if (m_isMad)
        {
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }

        StartCoroutine("DoFirePillars");

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        m_blinkDamageZone.collider.enabled = false;
        m_blinkDamageZone.enabled = false;
        TurnAround();
        gameObject.layer = Layer.Enemies;

        PlayCustomAnimation("idle_weak", 4f, false);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Walks the pillar position from the side behind the boss toward the side it faces, in 13-unit
    /// steps 0.6 s apart. MoveTowards clamps the last step, so the loop ends exactly at the end
    /// position. No pillar spawns at the end position itself. For example, with right 40 and left
    /// 0, pillars appear at 40, 27, 14 and 1. If the bounds are equal, no pillars spawn.
    /// </summary>
    IEnumerator DoFirePillars()
    {
        float _currPosition, _endPosition;

        if (Forward == ForwardDirection.FORWARD_Left) 
        {
            _currPosition = m_rightFirePosition;
            _endPosition = m_leftFirePosition;
        }
        else 
        {
            _currPosition = m_leftFirePosition;
            _endPosition = m_rightFirePosition;
        }

        while (_currPosition != _endPosition) 
        {
            // Each pillar is set up as 100 fire damage sourced from this boss.
            IcePillar _pillar = (Instantiate(m_firePillarPrefab, new Vector3(_currPosition, m_fireHeight), Quaternion.identity) as GameObject).GetComponent<IcePillar>();
            _pillar.Source = this;
            _pillar.DamageType = DamageType.DAMAGE_Fire;
            _pillar.Damage = DASHTRAIL_PILLAR_DAMAGE;

            ParticleManager.SpawnDashFirePillar(new Vector3(_currPosition, m_fireHeight - 1f));

            _currPosition = Mathf.MoveTowards(_currPosition, _endPosition, DASHTRAIL_PILLAR_SEPARATION);

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashLaunchIgnite);
            yield return new WaitForSeconds(DASHTRAIL_PILLAR_DELAY);
        }
    }

    /// <summary>
    /// After a light swing and recover, the boss makes three dashes with the damage zone on,
    /// turning round after each. Between dashes it jumps with an up force of 70 and waits 0.3 s;
    /// there is no jump after the last dash.
    /// </summary>
    IEnumerator DoBlinkAttack(System.Action a_callbackFunction)
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing, PARRY_TIME);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerParrySetup, 0.4f);
        PlayCustomAnimation("attack_light1swing", 1.16f);

        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        PlayCustomAnimation("attack_light1recover", 0.84f);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        m_blinkDamageZone.collider.enabled = true;
        m_blinkDamageZone.enabled = true;

        if (m_isMad)
        {
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }

        for (int i = 0; i < BLINKATTACK_NUM_DASHES; i++) 
        {
            DashForward();
            while (!StateMachine.IsIdle)
            {
                yield return null;
            }

            TurnAround();
            // DashForward put the boss on the PlayerDash layer, so it is returned to Enemies after
            // every dash.
            gameObject.layer = Layer.Enemies;

            if (i != BLINKATTACK_NUM_DASHES - 1) 
            {
                StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
                m_movement.UpForce = 70f;
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerJump);
                yield return new WaitForSeconds(BLINKATTACK_JUMP_TIME);
            }
        }

        m_blinkDamageZone.collider.enabled = false;
        m_blinkDamageZone.enabled = false;

        // The last dash can end in the air after the preceding jump, so the recovery animation
        // waits for the ground.
        while (!m_movement.Controller.isGrounded)
        {
            yield return null;
        }

        PlayCustomAnimation("idle_weak", 3.5f, false);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Holds the spell stance for 0.8 s, then fires six shots 0.15 s apart. Each shot's direction
    /// is (Forward, random y in [-1, 1]) normalised, so it lies within 45 degrees above or below
    /// the facing direction.
    /// </summary>
    IEnumerator DoLokiSpell(System.Action a_callbackFunction)
    {
        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_SpellStance);
        yield return new WaitForSeconds(LOKISPELL_SPELLSTANCE_DELAY);

        if (m_isMad)
        {
            DealConfusionDamage(m_equippedMelee.Damage * -3);
        }

        for (int i = 0; i < LOKISPELL_NUM_SHOTS; i++) 
        {
            yield return new WaitForSeconds(LOKISPELL_SHOT_DELAY);
            SpawnSpell(m_spellCastPoint.position, Vector3.Normalize(new Vector3((int)Forward,
                                                                                   Random.Range(-1f, 1f))));
        }

        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
        PlayCustomAnimation("idle_weak", 3.5f, false);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        Callback(a_callbackFunction);
    }

    /// <summary>
    /// The swing (0.8745 s) and the recover (0.6255 s) add up to PARRYSTANCE_WINDUP_DELAY (1.5 s).
    /// The windup sound is delayed by the difference, 0.6255 s. After that, bossParry plays and
    /// then the 3 s parry loop, during which m_inParryMode is true.
    /// </summary>
    IEnumerator DoParryStance(System.Action a_callbackFunction)
    {
        PlayCustomAnimation("attack_light5swing", 0.8745f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerParryWindup, PARRYSTANCE_WINDUP_DELAY - 0.8745f);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        PlayCustomAnimation("attack_light5recover", 0.6255f);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        PlayCustomAnimation("bossParry", PARRYSTANCE_DELAY);
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerParrySetup);
        PlayCustomAnimation("bossParryLoop", PARRYSTANCE_TIME);
        // Set after the loop animation starts and cleared once the state machine is idle again, so
        // hits are parried only during the loop.
        m_inParryMode = true;
        while (!StateMachine.IsIdle)
        {
            yield return null;
        }

        m_inParryMode = false;

        yield return new WaitForSeconds(PARRYSTANCE_DELAY);
        Callback(a_callbackFunction);
    }
    /// <summary>
    /// Puts the boss into the counter state and deals 200 melee damage. The momentum is (Forward,
    /// 1, 0) scaled by the weapon's launch factor. The boss then pushes the attacker back over
    /// several frames and stops the attacker's attacks and pending Invokes.
    /// </summary>
    public override void ParryCounter(Character a_character)
    {
        base.ParryCounter(a_character);
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_ParryCounter);
        DealMeleeDamage(a_character, DamageType.DAMAGE_Melee, PARRYSTANCE_MELEE_DAMAGE, 0, ((int)Forward * Vector3.right + new Vector3(0, 1f, 0)) * EquippedMeleeWeapon.m_launchFactor, GetTotalMeleeSpeed(), true, true);

        StartCoroutine("ApplyKnockbackForce", a_character);
        a_character.StopAttacks();
        a_character.CancelInvoke();
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerParrySuccess);
    }

    /// <summary>
    /// Writes the forward force again each frame for 15 frames so that it is not overwritten after
    /// a single frame.
    /// </summary>
    IEnumerator ApplyKnockbackForce(Character a_character)
    {
        // do loop to consistenly apply knockback
        for (int i = 0; i < PARRYSTANCE_KNOCKBACK_FRAMES; i++)
        {
            a_character.CharacterMovement.ForwardForce = (int)Forward * PARRYSTANCE_KNOCKBACK_FORCE;
            yield return null;
        }
    }

    /// <summary>
    /// After the breath gesture finishes, spawns two grunts and then one mage. Each appears at a
    /// random x within the pillar range, 5 units above the fire height, at AI level 7, and targets
    /// a random player. The boss then advances the invulnerability stage, drops its shield and
    /// waits 3 s.
    /// </summary>
    IEnumerator DoTiamatBreath(System.Action a_callbackFunction)
    {
        yield return StartCoroutine("DoBreath", m_tiamatBreathPrefab);

        List<GameObject> _players = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        
        for (int i = 0; i < TIAMATBREATH_NUM_GRUNTS + TIAMATBREATH_NUM_MAGES; i++)
        {
            Vector3 _spawnPos = new Vector3(Random.Range(m_leftFirePosition, m_rightFirePosition), m_fireHeight + 5f);
            Enemy _enemy;
            if (i < TIAMATBREATH_NUM_GRUNTS)
            {
                _enemy = TIAMATBREATH_GRUNT_TYPE.Spawn(_spawnPos);
            }
            else
            {
                _enemy = TIAMATBREATH_MAGE_TYPE.Spawn(_spawnPos);
            }

            m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_enemy.gameObject);
            _enemy.MoveToOptimalPosition(_spawnPos);
            _enemy.DifficultyLevel = TIAMATBREATH_AI_LEVEL;
            // MoveToOptimalPosition can move the enemy, so the poof is placed at its final
            // position.
            _spawnPos = _enemy.transform.position;

            ParticleManager.SpawnEnemyPoofParticle(_spawnPos);

            // Shuffling and taking the first entry picks a random player for each spawn. If that
            // object has no Character, the enemy gets no target.
            _players.Shuffle();
            if (_players.Count > 0)
            {
                Character _player = _players[0].GetComponent<Character>();
                if (_player)
                {
                    _enemy.GetComponent<EnemyAI>().SetAttackTarget(_player);
                }
            }
        }
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_TimatWave);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntDeath, 0.06f);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GruntHurt, 0.12f);

        m_currentThreshold++;
        m_invulnerable = false;
        yield return new WaitForSeconds(TIAMATBREATH_DELAY);
        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Same flow as DoTiamatBreath, but spawns three flies 20 units above the fire height and does
    /// not reposition them, so each poof appears at its spawn point.
    /// </summary>
    IEnumerator DoSerketBreath(System.Action a_callbackFunction)
    {
        //Serket leaves behind flies.
        yield return StartCoroutine("DoBreath", m_serketBreathPrefab);

        List<GameObject> _players = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        for (int i = 0; i < SERKETBREATH_NUM_FLIES; i++)
        {
            Vector3 _spawnPos = new Vector3(Random.Range(m_leftFirePosition, m_rightFirePosition), m_fireHeight + 20f);
            Enemy _enemy = SERKETBREATH_FLY_TYPE.Spawn(_spawnPos);

            _enemy.DifficultyLevel = SERKETBREATH_AI_LEVEL;

            m_gameManager.Level.CurrentModule.UpdateCurrentEnemyRoomCount(_enemy.gameObject);
            ParticleManager.SpawnEnemyPoofParticle(_spawnPos);
            _players.Shuffle();
            if (_players.Count > 0)
            {
                Character _player = _players[0].GetComponent<Character>();
                if (_player)
                {
                    _enemy.GetComponent<EnemyAI>().SetAttackTarget(_player);
                }
            }
        }
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketBreath);
        m_currentThreshold++;
        m_invulnerable = false;
        yield return new WaitForSeconds(SERKETBREATH_DELAY);
        Callback(a_callbackFunction);
    }

    /// <summary>
    /// Spawns the breath item at the left hand with its Pickup and collider disabled. The item
    /// follows the hand each frame until the state machine reaches UseItemRecover, then bursts into
    /// a particle and is destroyed. Callers yield on this coroutine, so their spawns happen after
    /// the gesture.
    /// </summary>
    IEnumerator DoBreath(GameObject a_breath)
    {
        GameObject _breath = Instantiate(a_breath, m_leftHand.position, Quaternion.identity) as GameObject;

        StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_UseItem);
        _breath.GetComponent<Pickup>().enabled = false;
        _breath.collider.enabled = false;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_UseBreath, PARRY_TIME);

        // Attach breath to hand until sweep gesture
        while (StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_UseItemRecover)
        {
            _breath.transform.position = m_leftHand.position;
            yield return null;
        }

        ParticleManager.SpawnParryParticle(m_leftHand.position);
        Destroy(_breath);
    }

    /// <summary>
    /// During the parry stance, parryable hits never reach base.TakeDamage. Spell projectiles are
    /// reflected, and other attackers that are Characters are countered. Otherwise damage applies
    /// only while not invulnerable. The threshold check at the end runs after every call, whichever
    /// branch was taken.
    /// </summary>
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount,
                                    int a_staggerAmount, Vector3 a_momentum, float a_hitTime,
                                    bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        if (a_type.CanParry() && m_inParryMode)
        {
            if (a_type.CanParryProjectileSpell())
            {
                // The reflected shot aims from the projectile's position at the centre of its
                // caster's collider bounds. Its damage is then set to 50.
                Vector3 _dir = ((a_damageSource as SpellMovement).Caster.collider.bounds.center -
                                (a_damageSource as SpellMovement).transform.position).normalized;
                (a_damageSource as SpellMovement).Reflect(_dir, this);
                (a_damageSource as SpellMovement).Damage = PARRYSTANCE_SPELL_DAMAGE;
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerProjectileParrySuccess);
            }
            else
            {
                Character _char = a_damageSource as Character;
                if (_char != null)
                    ParryCounter(_char);
            }
        }
        else if (!m_invulnerable) 
        {
            base.TakeDamage(a_damageSource, a_type, a_damageAmount,
                            a_staggerAmount, a_momentum, a_hitTime,
                            a_causeFlinch, a_causeAirFlinch);

            if (m_currentHealth > 0)
            {
                //combine your sounds so the boss doesn't have so many sfx
                if (!m_damagedByEffect &&
                    (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type)))
                {
                    // The flag blocks further effect hurt sounds until WaitForSFX runs one second
                    // later. Effect hits arriving in between fall through to the other branches;
                    // these match none of them, so they play no hurt sound.
                    m_damagedByEffect = true;
                    Invoke("WaitForSFX", 1f);
                    PlayHurtSFX();
                    SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
                }
                else if (a_type == DamageType.DAMAGE_Spell)
                {
                    // Spell hits play the hurt sound about 40% of the time; the melee-type hits
                    // below play it about 70% of the time.
                    if (Random.Range(0f, 1f) > 0.6)
                    {
                        PlayHurtSFX();
                    }
                }
                else if (a_type == DamageType.DAMAGE_Melee ||
                         a_type == DamageType.DAMAGE_GenericLaunch ||
                         a_type == DamageType.DAMAGE_FrozenLaunch ||
                         a_type == DamageType.DAMAGE_Pot ||
                         a_type == DamageType.DAMAGE_BalorShockwave)
                {
                    if (Random.Range(0f, 1f) > 0.3)
                    {
                        PlayHurtSFX();
                    }
                }
            }
            else if (m_currentHealth <= 0)
            {
                // On a killing blow, only effect damage plays the smack sound.
                if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || DamageTypeExtension.IsPersistant(a_type))
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
                }
            }
        }

        // Health is compared as a float ratio. For example, with a maximum of 1000 at stage 0,
        // health 499 gives 0.499, which is below 0.5, so the boss becomes invulnerable. At stage
        // 1, health 166 gives 0.166, which is below 1/6 (about 0.1667). Invulnerability lasts
        // until a breath coroutine clears it.
        switch (m_currentThreshold)
        {
            case 0:
                if ((float)CurrentHealth / (float)MaxHealth < INVULN_HP_THRESHOLD_ONE)
                    m_invulnerable = true;

                break;

            case 1:
                if ((float)CurrentHealth / (float)MaxHealth < INVULN_HP_THRESHOLD_TWO)
                    m_invulnerable = true;

                break;
        }   
    }

    /// <summary>
    /// Invoked one second after an effect hurt sound so the next one can play.
    /// </summary>
    void WaitForSFX()
    {
        m_damagedByEffect = false;
    }

    void PlayHurtSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossPlayerHurt);
    }

    // Override in child classes so you can get their cinematic callback function
    // ex, in BossTheseus, use DoTheseusCinematicCallback as a cinematic signal
    public override void CinematicDoneMessage(System.Action a_callbackFunction)
    {
        // The stored callback releases DoShowOff from its wait.
        base.CinematicDoneMessage(a_callbackFunction);
        m_cinematicCallback = a_callbackFunction;
    }

    /// <summary>
    /// Only when base.Killed reports a kill does the boss remove its dash zone, drain every enemy
    /// in the current module by its maximum health, and destroy all objects tagged DynamicObject or
    /// CleanUp.
    /// </summary>
    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum)) 
        {
            // Killed bosses have all enemies around them die, and junk removed from current room
            Destroy(m_blinkDamageZone.gameObject);
            var _enemyList = m_gameManager.Level.CurrentModule.EnemyList;
            for (int i = _enemyList.Count - 1; i >= 0; i--)
            {
                if (_enemyList[i] != null)
                {
                    Character _character = _enemyList[i].GetComponent<Character>();
                    if (_character != null)
                    {
                        _character.AdjustHealth(-_character.MaxHealth);
                    }
                }
            }

            GameObject[] junkArray = GameObject.FindGameObjectsWithTag("DynamicObject");
            for (int i = junkArray.Length - 1; i >= 0; i--)
                Destroy(junkArray[i]);
            junkArray = GameObject.FindGameObjectsWithTag("CleanUp");
            for (int i = junkArray.Length - 1; i >= 0; i--)
                Destroy(junkArray[i]);

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerDeath);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Dashes in the facing direction and moves the boss to the PlayerDash layer; callers must
    /// restore Layer.Enemies afterwards.
    /// </summary>
    protected void DashForward()
    {
        if (Forward == ForwardDirection.FORWARD_Left)
            StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingLeft);
        else
            StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingRight);

        gameObject.layer = Layer.PlayerDash;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerDash);
    }

    /// <summary>
    /// Negating the enum's integer value flips the facing, which requires left and right to be
    /// opposites of each other.
    /// </summary>
    protected void TurnAround()
    {
        Forward = (ForwardDirection)((int)Forward * -1);
    }

    /// <summary>
    /// Null-safe, so the moves can be started without a callback.
    /// </summary>
    protected void Callback(System.Action a_callbackFunction)
    {
        if (a_callbackFunction != null)
            a_callbackFunction();
    }

    /// <summary>
    /// The parry window reported to other code equals the 3 s parry loop.
    /// </summary>
    public override float GetTotalParryWindowTime()
    {
        return PARRYSTANCE_TIME;
    }

    /// <summary>
    /// These three properties expose the pillar range and height used by DoFirePillars and by the
    /// breath spawn positions.
    /// </summary>
    public float DashTrailLeftPosition
    {
        get { return m_leftFirePosition; }
        set { m_leftFirePosition = value; }
    }

    public float DashTrailRightPosition
    {
        get { return m_rightFirePosition; }
        set { m_rightFirePosition = value; }
    }

    public float DashTrailBottomPosition
    {
        get { return m_fireHeight; }
        set { m_fireHeight = value; }
    }
}
