/*

	BossBrute.cs

	This is an AI-controlled script for controlling Brutes and BossBrutes

*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Boss brute AI body for two variants: the area-denial type jumps along the bottom path and sends
/// shockwaves, and the AOE type jumps along the top path and throws rocks. Each public ability
/// starts a coroutine. The coroutine sets DoneAttacking false, runs its attack, sets it true, then
/// waits for the partner brute before invoking the caller's callback. That way a pair of brutes
/// report their attacks finished together.
/// </summary>
public class BossBrute : Enemy {

    /// <summary>
    /// Damage dealt by the body's damage zone, which is only switched on while the pound jump is
    /// travelling along its path.
    /// </summary>
    private const int COLLISION_DAMAGE = 50;

    private const float JUMP_DELAY = 1.0f;
    private const float SHOCKWAVE_DELAY = 1.0f;
    private const float EARTHQUAKE_DELAY = 1.0f;

    private const float JUMP_SPEED = 80.0f;

    private const int NUM_GROUND_ROCKS = 3;
    /// <summary>
    /// Fraction of the "smashJumpSmash" animation that plays before the jump starts. The remaining
    /// 15% is waited out after the iTween move begins.
    /// </summary>
    private const float JUMP_TIME_IN_ANIMATION = 0.85f;

    private const int NUM_CEILING_ROCKS = 4;

    /// <summary>
    /// Share of a dying brute's max health given to the surviving partner. For example, a max
    /// health of 1000 becomes a heal of FloorToInt(330.0) = 330.
    /// </summary>
    private const float ENRAGE_HEAL_PERCENT = 0.33f;
    /// <summary>
    /// Unscaled max health set on the prefab. Start passes it through ScaleHealth to get the real
    /// m_maxHealth.
    /// </summary>
    public int m_eMaxHealth;

    public GameObject RockSpell;
    public GameObject BoulderSpell;
    public Transform ThrowHand;

    /// <summary>
    /// Partner brute. While it is set, every ability waits on its DoneAttacking before finishing.
    /// Once it is null, IsEnraged is true.
    /// </summary>
    private BossBrute m_bruteBro;
    private Spell m_rockSpell;
    private Spell m_boulderSpell;
    /// <summary>
    /// Read by the partner through DoneAttacking. It is false while an ability coroutine is running
    /// and true once this brute is only waiting on the partner.
    /// </summary>
    private bool m_doneAttacking;

    /// <summary>
    /// Set by CinematicDoneMessage. DoShowOff polls it for the AOE type and invokes it when it is
    /// no longer null.
    /// </summary>
    private System.Action m_showOffCallback;

    // collision damage
    private DamageZone m_damageZone;
    
    // SMASH WITH JUMP (POUND STAMP?)
    private Vector3[] m_groundRockSpawns;
    private Vector3[] m_wallRockSpawns;
    /// <summary>
    /// Burrow particles spawned when a top-path jump starts. When the landing finishes, each one is
    /// turned into a spell and the list is cleared.
    /// </summary>
    private List<GameObject> m_groundRockParticles;
    /// <summary>
    /// Set by StartWallRocks. FinishWallRocks reads it to pick the firing direction.
    /// </summary>
    private GameObject m_wallRockParticle;

    // ROCK/BOULDER THROW
    private Vector3[] m_ceilingRockSpawns;
    /// <summary>
    /// Burrow particles from StartCeilingRocks, consumed and cleared by FinishCeilingRocks.
    /// </summary>
    private List<GameObject> m_ceilingRockParticles;

    protected override void Awake() {
        base.Awake();

        // Each spell prefab is instantiated once and equipped to this brute. The abilities later
        // swap m_equippedSpell between the two instances before spawning projectiles.
        GameObject rockSpell = (GameObject)GameObject.Instantiate(RockSpell, transform.position, Quaternion.identity);
        m_rockSpell = rockSpell.GetComponent<Spell>();
        m_rockSpell.EquipSpell(this, false);

        GameObject boulderSpell = (GameObject)GameObject.Instantiate(BoulderSpell, transform.position, Quaternion.identity);
        m_boulderSpell = boulderSpell.GetComponent<Spell>();
        m_boulderSpell.EquipSpell(this, false);

        m_groundRockParticles = new List<GameObject>();
        m_ceilingRockParticles = new List<GameObject>();

        // initialize the damage zone
        m_damageZone = transform.FindChild("DamageZone").GetComponent<DamageZone>();
        // A child object named "DamageZone" with a DamageZone component must exist, or this line
        // throws. The zone starts disabled so walking into the brute does no damage until a pound
        // jump enables it.
        m_damageZone.Source = this;
        m_damageZone.DamageType = DamageType.DAMAGE_Melee;
        m_damageZone.Damage = COLLISION_DAMAGE;
        m_damageZone.enabled = false;
        m_damageZone.HitSound = SoundType.Sound_Smack;
    }

    protected override void Start() {
        base.Start();

        // Health is set here rather than in Awake, from the scaled inspector value, and current
        // health starts full.
        m_maxHealth = ScaleHealth(m_eMaxHealth);
        m_currentHealth = m_maxHealth;

        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);

        // The brute ignores flinching, external pushes and combo knockback, so hits cannot
        // interrupt its scripted movement and paths.
        m_resistsFlinching = true;
        m_resistsExternalMovementForces = true;
        m_resistsComboKnockback = true;
        m_isBoss = true;

        m_showOffCallback = null;

		m_forwardDirection = Character.ForwardDirection.FORWARD_Left;
    }

	// /////////////////////////
	// ABILITIES
	// /////////////////////////

    public void ShowOff(System.Action a_finishCallback) {
        // Coroutines are started by name so they can be stopped by name. The callback runs only
        // after this brute and its partner are both done.
        StartCoroutine("DoShowOff", a_finishCallback);
    }

	public void PoundJump(System.Action a_finishCallback) {
        StartCoroutine("DoPoundJump", a_finishCallback);
	}
	
	public void ShockwaveCombo(System.Action a_finishCallback) {
		StartCoroutine("DoShockwaveCombo", a_finishCallback);
	}
	
	public void Earthquake(System.Action a_finishCallback) {
        StartCoroutine("DoEarthquake", a_finishCallback);
	}

	// /////////////////////////
	// ABILITY COROUTINES
	// /////////////////////////

    private IEnumerator DoShowOff(System.Action a_finishCallback) {
        // Only the AOE type waits for the cinematic. Other types skip straight to marking
        // themselves done.
        m_doneAttacking = false;

        if (m_type == EnemyType.ENEMY_BossBruteAOE) {
            yield return new WaitForSeconds(3.0f);

            // Waits here until CinematicDoneMessage has stored a callback. If it never arrives,
            // this coroutine never finishes.
            while (m_showOffCallback == null) {
                yield return null;
            }

            m_showOffCallback();
            yield return null;
        }

        m_doneAttacking = true;

        // wait until our caller (brute bro) is done
        while (m_bruteBro != null && !m_bruteBro.DoneAttacking) {
            yield return null;
        }

        yield return null;

        // run the callback
        if (a_finishCallback != null) {
            a_finishCallback();
        }
    }

	private IEnumerator DoPoundJump(System.Action a_finishCallback) {
        m_doneAttacking = false;

        // The area-denial brute waits an extra inherited delay before charging, so the two brutes
        // do not jump at the same moment.
        if (m_type == EnemyType.ENEMY_BossBruteAreaDenial) {
            yield return new WaitForSeconds(PARRY_RECOVER_TIME);
        }

		// run towards the player longer than a fall
		float _timer = 0.7f;
		while (_timer > 0.0f) {
			_timer -= Time.deltaTime;
			// Walks in the facing direction for 0.7 seconds by feeding the facing as forward input
			// every frame, then releases the input.
			m_movement.ForwardInput = 1 * (int)Forward;

			yield return null;
		}
		m_movement.ForwardInput = 0.0f;

        yield return null; // let the movement input reset

        // get into preparation for crushing the player
        PlayCustomAnimation("smashJumpWindup", 0.0f, false);
        // The wind-up animation must finish and the state machine must return to idle before the
        // smash animation is queued.
        while (!StateMachine.IsIdle) {
            yield return null;
        }

        PlayCustomAnimation("smashJumpSmash", Mathf.Infinity, false);

        // beginning jump here at the animation flip
        yield return new WaitForSeconds(animation["smashJumpSmash"].length * JUMP_TIME_IN_ANIMATION);
        
        // Both the component and its collider are turned on, so the brute's body deals
        // COLLISION_DAMAGE while it travels. FinishPoundJump turns both off again.
        m_damageZone.enabled = true;
        m_damageZone.collider.enabled = true;
        
        if (m_type == EnemyType.ENEMY_BossBruteAreaDenial) {
            // use the path and move towards our target
            if (Forward == ForwardDirection.FORWARD_Right) {
                // The move follows the named path at a fixed speed. When it ends, iTween calls
                // FinishPoundJump on this object with the finish callback as its parameter. Facing
                // right uses the path as stored, and facing left uses it reversed.
                iTween.MoveTo(gameObject, 
                    iTween.Hash(
                        "path", iTweenPath.GetPath("BotJumpPath"),
                        "speed", JUMP_SPEED, 
                        "easetype", iTween.EaseType.linear, 
                        "onComplete", "FinishPoundJump",
                        "onCompleteTarget", gameObject, 
                        "onCompleteParams", a_finishCallback,
                        "moveToPath", false
                    )
                );
            }
            else {
                iTween.MoveTo(gameObject, 
                    iTween.Hash(
                        "path", iTweenPath.GetPathReversed("BotJumpPath"), 
                        "speed", JUMP_SPEED, 
                        "easetype", iTween.EaseType.linear, 
                        "onComplete", "FinishPoundJump",
                        "onCompleteTarget", gameObject, 
                        "onCompleteParams", a_finishCallback,
                        "moveToPath", false
                    )
                );
            }

            // The area-denial jump sends a shockwave along the ground in the facing direction at
            // takeoff. When enraged, it also marks a wall rock to fire on landing.
            StartCoroutine("Shockwave", (int)Forward);

            if (IsEnraged) {
                StartWallRocks();
            }
        }
        else {
            // use the path and move towards our target
            if (Forward == ForwardDirection.FORWARD_Right) {
                iTween.MoveTo(gameObject, 
                    iTween.Hash(
                        "path", iTweenPath.GetPath("TopJumpPath"), 
                        "speed", JUMP_SPEED, 
                        "easetype", iTween.EaseType.linear, 
                        "onComplete", "FinishPoundJump",
                        "onCompleteTarget", gameObject, 
                        "onCompleteParams", a_finishCallback,
                        "moveToPath", false
                    )
                );
            }
            else {
                iTween.MoveTo(gameObject, 
                    iTween.Hash(
                        "path", iTweenPath.GetPathReversed("TopJumpPath"), 
                        "speed", JUMP_SPEED, 
                        "easetype", iTween.EaseType.linear, 
                        "onComplete", "FinishPoundJump", 
                        "onCompleteTarget", gameObject, 
                        "onCompleteParams", a_finishCallback,
                        "moveToPath", false
                    )
                );
            }

            // Only the top-path jump spawns ground rock markers. The landing turns them into
            // upward spells.
            StartRisingRocks();
        }

        // Waits out the rest of the smash animation, then holds the airborne pose until the
        // landing animation replaces it.
        yield return new WaitForSeconds(animation["smashJumpSmash"].length * (1.0f - JUMP_TIME_IN_ANIMATION));

        PlayCustomAnimation("smashJumpJump", Mathf.Infinity, false);
	}

    private void StartRisingRocks() {
        // Builds the list 0..n-1 and shuffles it, so the first NUM_GROUND_ROCKS entries are
        // distinct random spawn points. GroundRockSpawns needs at least three entries.
        List<int> rockIndices = new List<int>(m_groundRockSpawns.Length);
        for (int i = 0; i < m_groundRockSpawns.Length; i++) {
            rockIndices.Add(i);
        }
        rockIndices.Shuffle();

        for (int i = 0; i < NUM_GROUND_ROCKS; i++) {
            m_groundRockParticles.Add(ParticleManager.SpawnDragonBurrowParticleFloor(m_groundRockSpawns[rockIndices[i]]));
        }
    }

    private void FinishRisingRocks() {
        // A brute that still has its partner throws small rocks. An enraged brute throws boulders.
        if (!IsEnraged) {
            m_equippedSpell = m_rockSpell;
        }
        else {
            m_equippedSpell = m_boulderSpell;
        }

        // Fires one spell straight up from each marker's position, removes the marker, then
        // empties the list so the next jump starts fresh. For an area-denial brute the list is
        // empty and nothing spawns.
        for (int i = m_groundRockParticles.Count - 1; i >= 0; i--) {
            SpawnSpell(m_groundRockParticles[i].transform.position, Vector3.up);
            ParticleManager.KillParticleTrail(m_groundRockParticles[i]);
        }

        m_groundRockParticles.Clear();
    }

    private void StartWallRocks() {
        // spawn a wall rock
        if (DravalixMath.FiftyFifty()) {
            m_wallRockParticle = ParticleManager.SpawnDragonBurrowParticleFloor(m_wallRockSpawns[0]);
        }
        else {
            m_wallRockParticle = ParticleManager.SpawnDragonBurrowParticleFloor(m_wallRockSpawns[1]);
        }
    }

    private void FinishWallRocks() {
        m_equippedSpell = m_rockSpell;

        // The direction comes from which spawn the marker sits at. A marker at index 0 fires
        // right, and any other position fires left.
        if (m_wallRockParticle.transform.position == m_wallRockSpawns[0]) {
            SpawnSpell(m_wallRockSpawns[0], Vector3.right);
        }
        else {
            SpawnSpell(m_wallRockSpawns[1], Vector3.left);
        }

        ParticleManager.KillParticleTrail(m_wallRockParticle);
    }

    /// <summary>
    /// Called by iTween when the jump path ends. The parameter arrives as object and is cast back
    /// to the callback delegate.
    /// </summary>
    private void FinishPoundJump(object a_callbackFunction) {
        m_damageZone.enabled = false;
        m_damageZone.collider.enabled = false;

        StartCoroutine("DoFinishPoundJump", a_callbackFunction as System.Action);
    }

    private IEnumerator DoFinishPoundJump(System.Action a_finishCallback) {
        PlayCustomAnimation("smashJumpLand", 0.0f, false);

        // Waits for the landing animation to return the state machine to idle before releasing the
        // rocks.
        while (StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Idle) {
            yield return null;
        }

        FinishRisingRocks();

        // Wall rocks only exist for an enraged area-denial brute, the same condition
        // StartWallRocks was called under.
        if (m_type == EnemyType.ENEMY_BossBruteAreaDenial && IsEnraged) {
            FinishWallRocks();
        }

		// run towards the player
		float _timer = 0.9f;
		// After landing, the brute runs forward for 0.9 seconds, then its facing is flipped so the
		// next jump goes back the other way.
		while (_timer > 0.0f) {
			_timer -= Time.deltaTime;
			m_movement.ForwardInput = 1*(int)Forward;
			
			yield return null;
		}
		m_movement.ForwardInput = 0.0f;

		// ...after that, start running the other way
		m_forwardDirection = (ForwardDirection)((int)Forward * -1);

		yield return new WaitForSeconds(1.0f);

        m_doneAttacking = true;

		// wait until our caller (brute bro) is done
		while (m_bruteBro != null && !m_bruteBro.DoneAttacking) {
			yield return null;
		}

		yield return null;

        // run the callback
        if (a_finishCallback != null) {
            a_finishCallback();
        }
    }

    private IEnumerator DoShockwaveCombo(System.Action a_finishCallback) {
        m_doneAttacking = false;
        
        // A coin flip chooses between the variant's own combo and a plain rock throw. The plain
        // throw uses whichever spell is still equipped from an earlier ability.
        if (DravalixMath.FiftyFifty()) {
            if (m_type == EnemyType.ENEMY_BossBruteAOE) {
                yield return new WaitForSeconds(0.5f);
                
                if (!IsEnraged) {
                    m_equippedSpell = m_rockSpell;
                }
                else {
                    m_equippedSpell = m_boulderSpell;
                }

                yield return StartCoroutine("ThrowRock");
            }
            else {
                // The non-AOE combo is two swings. Each one waits for the wind-up plus swing
                // animation lengths and then sends a shockwave, with 0.7 seconds between them.
                PlayCustomAnimation("attack", 0.0f, false);
                yield return new WaitForSeconds(animation["windUp"].length + animation["swing"].length);
                StartCoroutine("Shockwave", (int)Forward);

                yield return new WaitForSeconds(0.7f);

                PlayCustomAnimation("attack", 0.0f, false);
                yield return new WaitForSeconds(animation["windUp"].length + animation["swing"].length);
                StartCoroutine("Shockwave", (int)Forward);
            }
        }
        else {
            yield return StartCoroutine("ThrowRock");
        }

        yield return new WaitForSeconds(1.0f);

        m_doneAttacking = true;
        
        // wait until our caller (brute bro) is done
        while (m_bruteBro != null && !m_bruteBro.DoneAttacking) {
            yield return null;
        }

        yield return null;

        // run the callback
        if (a_finishCallback != null) {
            a_finishCallback();
        }
    }

    private IEnumerator DoEarthquake(System.Action a_finishCallback) {
        m_doneAttacking = false;

        // The AOE brute throws a rock or a boulder with even odds, whether or not it is enraged.
        if (m_type == EnemyType.ENEMY_BossBruteAOE) {
            if (DravalixMath.FiftyFifty()) {
                m_equippedSpell = m_boulderSpell;
            }
            else {
                m_equippedSpell = m_rockSpell;
            }

            yield return StartCoroutine("ThrowRock");
        }
        else {
            if (DravalixMath.FiftyFifty()) {
                // ceiling rocks first
                StartCeilingRocks();
                yield return new WaitForSeconds(MANA_REGEN_RATE);
                PlayCustomAnimation("attack", 0.0f, false);
                yield return new WaitForSeconds(animation["windUp"].length + animation["swing"].length);
                FinishCeilingRocks();
            }
            else {
                yield return new WaitForSeconds(MANA_REGEN_RATE);
                PlayCustomAnimation("attack", 0.0f, false);
                yield return new WaitForSeconds(animation["windUp"].length + animation["swing"].length);
            }
            
            // A radius-5 sphere is cast along the facing with no length limit. Every enemy
            // character it touches that is standing on the ground is passed to TakeDamage with the
            // fixed arguments shown. Characters in the air are skipped.
            RaycastHit[] sceneHits = Physics.SphereCastAll(transform.position, 5, new Vector3((int)Forward, 0), Mathf.Infinity);
            for (int i = sceneHits.Length - 1; i >= 0; i--) {
                Character victim = sceneHits[i].transform.GetComponent<Character>();
                if (victim != null && FactionManager.IsEnemy(this, victim) && victim.CharacterMovement.Controller.isGrounded) {
                    victim.TakeDamage(0, DamageType.DAMAGE_None, 0, 100, Vector3.zero, 0.0f, true, true);
                }
            }
        }
        
        yield return new WaitForSeconds(1.0f);
        
        m_doneAttacking = true;
        
        // wait until our caller (brute bro) is done
        while (m_bruteBro != null && !m_bruteBro.DoneAttacking) {
            yield return null;
        }
        
        yield return null;
        
        // run the callback
        if (a_finishCallback != null) {
            a_finishCallback();
        }
    }

    private void StartCeilingRocks() {
        // Same shuffled-index selection as the ground rocks, taking four distinct ceiling spawns,
        // so CeilingRockSpawns needs at least four entries.
        List<int> rockIndices = new List<int>(m_ceilingRockSpawns.Length);
        for (int i = 0; i < m_ceilingRockSpawns.Length; i++) {
            rockIndices.Add(i);
        }
        rockIndices.Shuffle();

        for (int i = 0; i < NUM_CEILING_ROCKS; i++) {
            m_ceilingRockParticles.Add(ParticleManager.SpawnDragonBurrowParticleCeiling(m_ceilingRockSpawns[rockIndices[i]]));
        }
    }

    private void FinishCeilingRocks() {
        // Ceiling rocks always use the small rock spell, fired downward from each marker, and the
        // list is cleared afterwards.
        m_equippedSpell = m_rockSpell;

        for (int i = m_ceilingRockParticles.Count - 1; i >= 0; i--) {
            SpawnSpell(m_ceilingRockParticles[i].transform.position, -Vector3.up);
            ParticleManager.KillParticleTrail(m_ceilingRockParticles[i]);
        }
        
        m_ceilingRockParticles.Clear();
    }

	// /////////////////////////
	// COROUTINES
	// /////////////////////////

	private IEnumerator Shockwave(int a_direction) {
		float ShockwaveMaxLength = 50.0f;
		float ShockwaveTotalTime = 2.0f;
		float ShockwaveTimestep = 0.05f;

		// The wave travels at 50 / 2 = 25 units per second, checked every 0.05 seconds. That gives
		// 1.25 units per step and at most 40 steps. The probe starts one unit ahead of the brute
		// and 5 units up.
		float m_ShockwaveRayHeight = 5.0f;

		Vector3 nextCastPosition = transform.position + new Vector3((int)a_direction, m_ShockwaveRayHeight, 0);
		Vector3 prevCastPosition = nextCastPosition;
		
		// calculate velocity, distribute it over many time steps
		float speed = ShockwaveMaxLength/ShockwaveTotalTime;
		Vector3 directionIncrementer = Vector3.right*(int)a_direction*speed;
		
		// update
		float timeConsumed = 0.0f;
		bool shockwaveDone = false;
        while (!shockwaveDone && timeConsumed < ShockwaveTotalTime) {
            // Time does not advance while the game is paused, so the wave resumes where it
            // stopped.
            while (m_gameManager.GamePaused) {
                yield return null;
            }

			prevCastPosition = nextCastPosition;
			nextCastPosition += directionIncrementer*ShockwaveTimestep;

            #region Hit Enemies
            RaycastHit attackHitInfo;
            // The line from the previous to the next probe point hits any character in the wave's
            // path. Enemies are launched forward and upward.
            if (Physics.Linecast(prevCastPosition, nextCastPosition, out attackHitInfo)) {
                Character _character = attackHitInfo.transform.GetComponent<Character>();

                if (_character != null && FactionManager.IsEnemy(this, _character)) {
                    _character.TakeDamage(this, DamageType.DAMAGE_Shockwave, GetTotalMeleePower(), 
                                          0, (directionIncrementer.normalized + Vector3.up).normalized * m_equippedMelee.LaunchFactor/1.5f, GetTotalMeleeSpeed(), true, true);
                }
            }

            // A short ray cast back toward the brute from the previous point catches anything the
            // forward segment started inside of. Hitting "Seasonal" geometry this way ends the
            // wave.
            if (Physics.Raycast(prevCastPosition, -directionIncrementer, out attackHitInfo, m_ShockwaveRayHeight)) {
                Character _character = attackHitInfo.transform.GetComponent<Character>();

                if (_character != null && FactionManager.IsEnemy(this, _character)) {
                    _character.TakeDamage(this, DamageType.DAMAGE_Shockwave, GetTotalMeleePower(), 
                                          0, (directionIncrementer.normalized + Vector3.up).normalized * m_equippedMelee.LaunchFactor/1.5f, GetTotalMeleeSpeed(), true, true);
                }
                else if (attackHitInfo.transform.CompareTag("Seasonal")) {
                    shockwaveDone = true;
                    break;
                }
            }
            #endregion

            #region Raycast Downwards from new position to see if we should stop
            // downwards raycast
            RaycastHit[] hitInfos = Physics.RaycastAll(nextCastPosition, Vector3.down, Mathf.Infinity);
            // Hits are sorted nearest first, so the loop finds the closest ground tagged
            // "Seasonal" or "OneWay" below the probe.
            System.Array.Sort(hitInfos, delegate(RaycastHit hit1, RaycastHit hit2) {
                return hit1.distance.CompareTo(hit2.distance);
            });

            // find the nearest ground below (ignore players and enemies)
            foreach (RaycastHit hitInfo in hitInfos) {
                if (hitInfo.transform.CompareTag("Seasonal") || hitInfo.transform.CompareTag("OneWay")) {
                    // if we went off the edge, stop and wait out our time
                    if (hitInfo.distance > m_ShockwaveRayHeight * 3.5f) {
                        shockwaveDone = true;
                        break;
                    }

                    ParticleManager.SpawnBruteShockwaveParticle(hitInfo.point);
                    // Keeps the probe 5 units above the ground it found. For example, ground 7
                    // units down lowers the probe by 2, and ground 3 units down raises it by 2.
                    nextCastPosition.y += m_ShockwaveRayHeight - hitInfo.distance;

                    break;
                }
            }
            #endregion

            // advance
            timeConsumed += ShockwaveTimestep;
            yield return new WaitForSeconds(ShockwaveTimestep);
        }
	}

    private IEnumerator ThrowRock() {
        // precast the animation and grab the hand
        animation["attack2"].speed = -1.0f;
        animation["attack2"].normalizedTime = 1.0f;
        PlayCustomAnimation("attack2", 0.56666666f, false);

        yield return new WaitForSeconds(0.13333334f);
        
        GameObject _rock = (GameObject)GameObject.Instantiate(m_equippedSpell.Projectile, ThrowHand.transform.position, Quaternion.identity);
        _rock.transform.parent = ThrowHand;

		yield return new WaitForSeconds(0.43333334f);

        // play the throw forwards, then aim at a player
        animation["attack2"].speed = 1.0f;
        // The animation then plays forwards from a point part way through for the actual throw.
        animation["attack2"].normalizedTime = 0.43333334f;
        PlayCustomAnimation("attack2", 0.56666666f, false);

        yield return new WaitForSeconds(0.06666667f);

        // Needs at least one object tagged "Player" with a collider. The default target is a
        // random player, but any player currently in the Hit state takes over. If several are hit,
        // the last in the shuffled order wins.
        List<GameObject> _players = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
        _players.Shuffle();
        Vector3 _target = _players[0].collider.bounds.center;
        
        for (int i = 0; i < _players.Count; i++) {
            Character _char = _players[i].GetComponent<Character>();
            if (_char && _char.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit) {
                _target = _players[i].collider.bounds.center;
            }
        }

        Vector3 _throwDir = Vector3.Normalize(_target - _rock.transform.position);
        
        // Detaching from the hand, zeroing z and applying the prefab's base rotation toward the
        // target lets the projectile start moving from where the hand released it.
        _rock.transform.parent = null;
        _rock.transform.position = DravalixMath.ZeroZ(_rock.transform.position);
        _rock.transform.rotation = Quaternion.LookRotation(_throwDir) * m_equippedSpell.Projectile.transform.rotation;
		_rock.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, _throwDir, m_equippedSpell.Projectile, null, null);
	}

    // on killed
    public override bool Killed(Vector3 a_momentum) {
        // Only when the base class reports a real kill does a brute that still has a partner heal
        // that partner. The partner then becomes enraged because its own partner reference is
        // expected to be cleared.
        if (base.Killed(a_momentum)) {

            if (!IsEnraged) {
                BruteBro.AdjustHealth(Mathf.FloorToInt(MaxHealth * ENRAGE_HEAL_PERCENT));
            }
            
            return true;
        }

        return false;
    }

    // on cinematic done, in case they die before it happens
    public override void CinematicDoneMessage(System.Action a_callbackFunction) {
        base.CinematicDoneMessage(a_callbackFunction);
        // The callback is stored so DoShowOff can invoke it for the AOE brute once its wait ends.
        m_showOffCallback = a_callbackFunction;
    }

    public BossBrute BruteBro {
        get { return m_bruteBro; }
        set { m_bruteBro = value; }
    }

    public bool IsEnraged {
        // Enraged simply means no partner is assigned. It controls boulder use, wall rocks, and
        // whether a death heals anyone.
        get { return m_bruteBro == null; }
    }

    /// <summary>
    /// The three spawn arrays are assigned by outside code and must be set before any ability that
    /// reads them runs.
    /// </summary>
    public Vector3[] GroundRockSpawns {
        get { return m_groundRockSpawns; }
        set { m_groundRockSpawns = value; }
    }

    public Vector3[] WallRockSpawns {
        get { return m_wallRockSpawns; }
        set { m_wallRockSpawns = value; }
    }

    public Vector3[] CeilingRockSpawns {
        get { return m_ceilingRockSpawns; }
        set { m_ceilingRockSpawns = value; }
    }

    public bool DoneAttacking {
        get { return m_doneAttacking; }
    }
}
