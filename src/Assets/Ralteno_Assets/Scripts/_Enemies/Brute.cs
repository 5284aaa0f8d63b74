/*
 * Drives a heavy melee enemy. Start copies inspector tuning into the inherited stats, equips a
 * staff and a spell, derives attack timings from the staff, and moves a territory object out into
 * world space. Both melee attacks change the state machine first, then start a coroutine that
 * waits for the state to leave pre-swing before sweeping rays across an arc, hitting each enemy
 * character once per swing. The first melee attack also schedules a ground shockwave that steps
 * along the floor at fixed intervals, follows height changes, damages enemies and fires
 * m_shockwaveAction at each ground point. Running shockwaves share a counter that keeps one
 * looping sound alive until the last one ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Brute : Enemy 
{   
    public Brute()
    {
    }

    public float m_eDashTime;                       //Time taken to swipe and dash to nearest enemy's position
    /// <summary>
    /// Inspector values with the m_e prefix are copied into the matching inherited stats in Start,
    /// so changing them after Start has no effect on the stats.
    /// </summary>
    public int m_eMaxHealth;
    public int m_eMaxEnergy;

    public int m_eMeleePower;
    public int m_eRangedPower;
    public int m_eMeleeSpeed;
    public int m_eRangedSpeed; 
    public float m_eKnockbackTime;

    //Throw variables
    public GameObject ThrownObject;
    public Transform ThrowPoint;

    /// <summary>
    /// Set in Start to 95% of the staff's swing time, e.g. a 1.0 s swing releases the held barrel
    /// after 0.95 s.
    /// </summary>
    private float BarrelReleaseTimer;

    public float ThrowMinRange;                     //Min distance to enemy before Brute throws barrels
    public float ThrowRange;                        //Max throw range
    public float ThrowHeightAngleScale;
    public float ThrowSpeed;                        //Speed that barrels are thrown

    //Shockwave variables
    public bool DualShockwave;                      //Play an additional shockwave from the opposite direction

    /// <summary>
    /// Set in Start to swing time plus wind-up time, e.g. 1.0 s + 0.5 s = 1.5 s. MeleeAttack waits
    /// this long before firing the shockwave.
    /// </summary>
    private float ShockwaveStartTimer;

    public float ShockwaveMaxLength;                //Length of shockwave in units
    public float ShockwaveTotalTime;                //Time that shockwave should last
    public float ShockwaveTimestep;                 //Amount of time between each shockwave ray cast

    //Particle Effects (Move to Particle Manager)
    public Transform m_castPoint;

    /// <summary>
    /// Optional callback, invoked with each ground point a shockwave passes over; when null, no
    /// callback runs.
    /// </summary>
    public System.Action<Vector3> m_shockwaveAction;

    private bool m_shockwaveSpawnsFire = false;

    private WormTerritory m_territory;

    /// <summary>
    /// Used as a world position, not a direction: ReleaseBarrel aims from the barrel toward it and
    /// the gizmo draws a line to it.
    /// </summary>
    private Vector3 m_ThrowDirection = Vector3.zero;
    private GameObject m_ThrownObjectInstance;

    /// <summary>
    /// AudioSource of the looping shockwave sound, shared by all running shockwaves; it is removed
    /// with Destroy when the last wave ends or after death.
    /// </summary>
    private AudioSource m_clipBruteShockwave;
    /// <summary>
    /// Number of shockwave coroutines that are past their start-up wait and still travelling.
    /// </summary>
    private int m_currentNumberOfShockwaves;

    /// <summary>
    /// Height above the ground at which the shockwave's cast point travels; each step re-levels it
    /// to this height over the floor found below.
    /// </summary>
    private float m_ShockwaveRayHeight = 5.0f;
    /// <summary>
    /// Set while a one-second window after effect damage is open, so the effect hurt and smack
    /// sounds play at most once per window.
    /// </summary>
    private bool m_damagedByEffect = false;

    #region IMPLEMENTATION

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

        animation["run"].speed = 0.5f;
        
        m_resistsComboKnockback = true;
        m_resistsExternalMovementForces = true;   

        EquipMeleeWeapon(Weapon.WeaponType.TYPE_Staff);

        //Equipped Spell
        EquipSpell(Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation) as GameObject, true);

        ShockwaveStartTimer = m_equippedMelee.m_swingTime + m_equippedMelee.m_windUpTime; 

        BarrelReleaseTimer = m_equippedMelee.m_swingTime - (m_equippedMelee.m_swingTime * 0.05f);

        // Precondition: a WormTerritory must exist among the children, otherwise the following
        // lines throw.
        m_territory = GetComponentInChildren<WormTerritory>();
        // Unparenting it and resetting position and scale to origin and unit leaves it fixed in
        // world space instead of following the Brute.
        m_territory.transform.parent = null;
        m_territory.transform.position = Vector3.zero;
        m_territory.transform.localScale = Vector3.one;
       
        m_currentNumberOfShockwaves = 0;
    }

    //Brute throws a ball of spit
    public override void CastSpell (Vector3 a_direction)
    {
        // The projectile spawns at the cast point flattened onto the z = 0 plane, faces
        // a_direction, and applies the prefab's own rotation after the look rotation.
        GameObject projectile = Instantiate(m_equippedSpell.Projectile, new Vector3(m_castPoint.position.x, m_castPoint.position.y, 0), Quaternion.LookRotation(a_direction) * m_equippedSpell.Projectile.transform.rotation) as GameObject;
        // Tilts the projectile a further 90 degrees about its local x axis, with the sign taken
        // from the facing direction, so left and right casts mirror each other.
        projectile.transform.Rotate(Vector3.right, -90*(int)m_forwardDirection, Space.Self);

        projectile.GetComponent<SpellMovement>().InitializeProjectile(this, m_equippedSpell.Type, a_direction, m_equippedSpell.Projectile, null, null);
    }

    //Brute throws a ball of spit
    public void BeginSpellCast(Vector3 a_direction)
    {
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeTwoPreSwingAttack);

        // Started by name so that StopAttacks can cancel it with StopCoroutine("SpellCasting").
        StartCoroutine("SpellCasting", a_direction);
    }

    //wait a small amount of time before casting the spell.
    IEnumerator SpellCasting(Vector3 a_direction)
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteThrow);
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_GroundShuffle);
        // The cast particle appears PARRY_TIME seconds later through Invoke, independent of the
        // wait below; StopAttacks cancels it if it is still pending.
        Invoke("PlayCastParticle", PARRY_TIME);
        // A higher MoveSpeedModifier shortens the wait, e.g. a 0.6 s wind-up at modifier 1.5 waits
        // 0.4 s.
        yield return new WaitForSeconds(m_equippedMelee.WindUpTime / m_movement.MoveSpeedModifier);
        CastSpell(a_direction);       
    }

    //Implementation of class attacks

    //Brute's first melee attack, high range arc swing
    public override void MeleeAttack()
    {
        //Invoke a base attack, clears any health effect lists
        base.MeleeAttack();

        //Change State
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);

        //Initialize the attack on the Brute GameObject
        StartCoroutine("SwingMelee");

        //Play Brute Throw Sound
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteThrow);

        //Play Brute Pound Sound
        Invoke("PlayPoundSFX", PARRY_RECOVER_TIME);

        //Start the shockwaves that happen after the attack concludes
        Invoke("StartShockwave", ShockwaveStartTimer);
        
    }

    //Brute's second melee attack, upward arc swing
    public override void MeleeAttackTwo()
    {
        //Invoke a base attack, clears any health effect lists
        base.MeleeAttackTwo();

        //Change State
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleeThreePreSwingAttack);

        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteThrow);

        //Begin the swing coroutine
        StartCoroutine("SwingMelee2");
    }

    /// <summary>
    /// Stops both swing coroutines and any pending spell cast. The parameterless CancelInvoke
    /// cancels every pending Invoke on this component, including the scheduled shockwave, pound
    /// sound, cast particle and barrel release. Shockwave coroutines already travelling are not
    /// stopped and run to their end.
    /// </summary>
    public override void StopAttacks()
    {
        base.StopAttacks();

        StopCoroutine("SwingMelee");
        StopCoroutine("SwingMelee2");
        StopCoroutine("SpellCasting");
        CancelInvoke("ShockwaveAttack");
        CancelInvoke("ThrowAttack");
        CancelInvoke();

        // The berserk flag is cleared only when an AI_Brute component is attached.
        if (GetComponent<AI_Brute>())
        {
            transform.GetComponent<AI_Brute>().IsBerserking = false;
        }
    }

    /// <summary>
    /// Spawns the thrown object at the throw point and holds it there until ReleaseBarrel runs
    /// BarrelReleaseTimer seconds later; the prefab must carry a WormSpit component.
    /// </summary>
    private void ThrowBarrel()
    {
        m_ThrownObjectInstance = Instantiate(ThrownObject, new Vector3(ThrowPoint.position.x, ThrowPoint.position.y, 0), Quaternion.identity) as GameObject;

        //Pass this character so actions can be taken on self or for faction damage checks
        m_ThrownObjectInstance.GetComponent<WormSpit>().Caster = this;

        // Parenting the object and then zeroing its local position keeps it exactly at ThrowPoint
        // while the Brute moves.
        m_ThrownObjectInstance.transform.parent = ThrowPoint;

        m_ThrownObjectInstance.transform.localPosition = Vector3.zero;

        Invoke("ReleaseBarrel", BarrelReleaseTimer);
    }

    private void ReleaseBarrel()
    {
        // Unparents first so the impulse below moves the barrel freely in world space.
        m_ThrownObjectInstance.transform.parent = null;

        // Aims in the x-y plane from the barrel toward m_ThrowDirection as a target point;
        // normalizing means ThrowSpeed alone sets the impulse size.
        Vector3 throwDirection = new Vector3(m_ThrowDirection.x - m_ThrownObjectInstance.transform.position.x,
                                             m_ThrowDirection.y - m_ThrownObjectInstance.transform.position.y, 0).normalized;
        // Snaps z back to 0 to keep the barrel on the gameplay plane.
        m_ThrownObjectInstance.transform.position = new Vector3(m_ThrownObjectInstance.transform.position.x, m_ThrownObjectInstance.transform.position.y, 0);

        m_ThrownObjectInstance.rigidbody.AddForce((throwDirection) * ThrowSpeed, ForceMode.Impulse);

        // A zero-delay Invoke enables the collider in a later callback rather than during this
        // call.
        Invoke("EnableThrownCollider", 0.0f);
    }

    private void EnableThrownCollider()
    {
        m_ThrownObjectInstance.collider.enabled = true;
    }

    private void StartShockwave()
    {
        FireShockwave();
    }

    /// <summary>
    /// Sweeps a fan of rays from _startDirection to _endDirection, with x mirrored by facing, over
    /// 60% of the total swing time.
    /// </summary>
    private IEnumerator SwingMelee()
    {
        List<GameObject> _totalHitList = new List<GameObject>();

        Vector3 _startDirection = new Vector3(-0.4f, 0.6f, 0);
        Vector3 _endDirection = new Vector3(PARRY_RECOVER_TIME, -0.2f, 0);

        // One ray per whole 4 degrees of arc, floored: a 120 degree arc gives 30 rays, and an arc
        // under 4 degrees gives 0 rays so the loop never runs.
        int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(_startDirection.x * (int)m_forwardDirection, _startDirection.y, 0), new Vector3(_endDirection.x * (int)m_forwardDirection, _endDirection.y, 0)) / 4.0f);

        // Spreads the rays over 0.6 × swing speed seconds: 30 rays with a swing speed of 1.0 gives
        // 50 rays per second.
        float _totalRaysPerSecond = (_totalRays) / (GetTotalSwingSpeed() * 0.6f);
        float _currentRayCount = 0;
        int _raysUsedSoFar = 0;

        while (_raysUsedSoFar < _totalRays)
        {
            // No rays are cast while the state machine is still in pre-swing; the sweep starts on
            // the first frame after the state changes.
            if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack)
            {
                yield return 0;
            }

            else
            {
                // Fractional rays accumulate across frames and rounding decides how many to cast
                // now. At 50 rays/s and 60 fps, frame one totals 0.83 and rounds to 1 ray; frame
                // two totals 1.67, rounds to 2, so 1 more ray is cast.
                _currentRayCount += _totalRaysPerSecond * Time.deltaTime;
                int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;

                for (int i = 0; i < _raysThisFrame; i++)
                {
                    // Stops rounding from casting past the total on the last frame.
                    if (_raysUsedSoFar >= _totalRays)
                        break;

                    // Blends the start and end directions by progress and then normalizes, so the
                    // ray moves from start to end; the blend is linear in the vectors, not in
                    // angle.
                    Vector3 _startFactor = new Vector3(_startDirection.x * ((float)(_totalRays - _raysUsedSoFar) / (float)_totalRays) * (int)m_forwardDirection, 
                                                       _startDirection.y * ((float)(_totalRays - _raysUsedSoFar) / (float)_totalRays), 0);
                    Vector3 _finishFactor = new Vector3(_endDirection.x * ((float)_raysUsedSoFar / (float)_totalRays) * (int)m_forwardDirection, 
                                                        _endDirection.y * ((float)_raysUsedSoFar / (float)_totalRays), 0);

                    Vector3 _direction = (_startFactor + _finishFactor).normalized;


                    // Scene-view visualization only; it has no effect on hits.
                    Debug.DrawLine(transform.position + GetComponent<CharacterController>().center, 
                                   transform.position + GetComponent<CharacterController>().center + _direction * m_equippedMelee.Range, Color.red, 0.05f);

                    // RaycastAll returns every collider along the ray, so one ray can hit several
                    // characters standing in line.
                    RaycastHit[] _hits = Physics.RaycastAll(transform.position + Vector3.up * (m_movement.Controller.height / 2.0f), _direction, m_equippedMelee.Range);

                    for (int j = 0; j < _hits.Length; j++)
                    {
                        Character _character = _hits[j].transform.GetComponent<Character>();

                        // _totalHitList makes each enemy character take this swing's damage at
                        // most once, however many rays cross it; non-characters and allies are
                        // ignored.
                        if (_character != null && FactionManager.IsEnemy(this, _character) && !_totalHitList.Contains(_hits[j].transform.gameObject))
                        {
                            _totalHitList.Add(_hits[j].transform.gameObject);

                            // Knockback points from the Brute toward the target, scaled by the
                            // weapon's LaunchFactor.
                            Vector3 _momentum = (_hits[j].transform.position - transform.position).normalized * (float)m_equippedMelee.LaunchFactor;

                            DealMeleeDamage(_character, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, _momentum, GetTotalMeleeSpeed());  
                        }
                    }

                    _raysUsedSoFar++;
                }

                yield return 0;
            }
        }
    }

    /// <summary>
    /// Uses the same ray-sweep scheme as SwingMelee, but with an arc ending straight up. It waits
    /// on the MeleeThree pre-swing state, launches targets diagonally and plays a hit sound for
    /// each target.
    /// </summary>
    private IEnumerator SwingMelee2()
    {
        List<GameObject> _totalHitList = new List<GameObject>();

        Vector3 _startDirection = new Vector3(PARRY_TIME, -0.5f, 0);
        Vector3 _endDirection = new Vector3(0, 1, 0);

        int _totalRays = Mathf.FloorToInt(Vector3.Angle(new Vector3(_startDirection.x * (int)m_forwardDirection, _startDirection.y, 0), new Vector3(_endDirection.x * (int)m_forwardDirection, _endDirection.y, 0)) / 4.0f);

        float _totalRaysPerSecond = (_totalRays) / (GetTotalSwingSpeed() * 0.6f);
        float _currentRayCount = 0;
        int _raysUsedSoFar = 0;

        while (_raysUsedSoFar < _totalRays)
        {
            if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeThreePreSwingAttack)
            {
                yield return 0;
            }

            else
            {
                _currentRayCount += _totalRaysPerSecond * Time.deltaTime;
                int _raysThisFrame = Mathf.RoundToInt(_currentRayCount) - _raysUsedSoFar;

                for (int i = 0; i < _raysThisFrame; i++)
                {
                    if (_raysUsedSoFar >= _totalRays)
                        break;

                    Vector3 _startFactor = new Vector3(_startDirection.x * ((float)(_totalRays - _raysUsedSoFar) / (float)_totalRays) * (int)m_forwardDirection, 
                                                       _startDirection.y * ((float)(_totalRays - _raysUsedSoFar) / (float)_totalRays), 0);
                    Vector3 _finishFactor = new Vector3(_endDirection.x * ((float)_raysUsedSoFar / (float)_totalRays) * (int)m_forwardDirection, 
                                                        _endDirection.y * ((float)_raysUsedSoFar / (float)_totalRays), 0);

                    Vector3 _direction = (_startFactor + _finishFactor).normalized;


                    Debug.DrawLine(transform.position + GetComponent<CharacterController>().center, 
                                   transform.position + GetComponent<CharacterController>().center + _direction * m_equippedMelee.Range, Color.red, 0.05f);

                    RaycastHit[] _hits = Physics.RaycastAll(transform.position + Vector3.up * (m_movement.Controller.height / 2.0f), _direction, m_equippedMelee.Range);

                    for (int j = 0; j < _hits.Length; j++)
                    {
                        Character _character = _hits[j].transform.GetComponent<Character>();

                        if (_character != null && FactionManager.IsEnemy(this, _character) && !_totalHitList.Contains(_hits[j].transform.gameObject))
                        {
                            _totalHitList.Add(_hits[j].transform.gameObject);

                            // Launch is up plus forward by facing sign, not normalized, times
                            // LaunchFactor / 1.5, wherever the target stands: a LaunchFactor of 3
                            // gives (±2, 2, 0).
                            Vector3 _momentum = (Vector3.up + Vector3.right * (float)(int)m_forwardDirection) * (m_equippedMelee.LaunchFactor / 1.5f);

                            DealMeleeDamage(_character, DamageType.DAMAGE_Melee, GetTotalMeleePower(), 0, _momentum, GetTotalMeleeSpeed());

                            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EnemyPunchHit);
                        }
                    }

                    _raysUsedSoFar++;
                }

                yield return 0;
            }
        }
    }

    /// <summary>
    /// Starts one shockwave in the facing direction and, when DualShockwave is set, a second one
    /// going the opposite way.
    /// </summary>
    private void FireShockwave()
    {
        // Destroy on an AudioSource removes that component.
        if (m_clipBruteShockwave != null)
        {
            Destroy(m_clipBruteShockwave);
        }
        // Only a shockwave fired while no wave is counted as running creates the sound; it then
        // loops until the counter falls back to zero in Shockwave.
        if (m_currentNumberOfShockwaves == 0)
        {
            m_clipBruteShockwave = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_BruteShockwave);
        }
        if (m_clipBruteShockwave != null)
        {
            m_clipBruteShockwave.loop = true;
        }

        // Forward is cast to int and used as the sign of travel along x; multiplying by -1 sends
        // the second wave the other way.
        StartCoroutine("Shockwave", (int)Forward  * 1);
        
        if (DualShockwave)
        {
            StartCoroutine("Shockwave", (int)Forward  * -1);
        }
    }

    //Iterate through and get the position offset from the prev position based on the speed and elapsed time.
    private IEnumerator Shockwave(int a_direction)
    {
        //players and things should not be stopping enemies from released thier shockwaves.
        while (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack ||
            m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
        {
            yield return 0;
        }

        // A wave is counted only once it actually starts, after the Brute leaves both melee attack
        // states.
        m_currentNumberOfShockwaves++;
        // The cast point travels m_ShockwaveRayHeight above the throw point so the downward ray
        // below can find the floor as the ground rises or falls.
        Vector3 nextCastPosition = new Vector3(ThrowPoint.position.x, ThrowPoint.position.y + m_ShockwaveRayHeight, 0);

        Vector3 prevCastPosition = nextCastPosition;

        // With 20 units over 2 s, speed is 10 units/s; with a 0.1 s timestep each step advances 1
        // unit, and the wave runs 20 steps.
        float speed = ShockwaveMaxLength / ShockwaveTotalTime;

        var directionIncrementer = Vector3.right * a_direction * speed;

        float timeConsumed = 0;

        // Starts at the throw point height, but it is only compared after the first floor hit has
        // set it.
        float _prevHitY = ThrowPoint.position.y;
        bool  _firstHit = true;
        bool shockwaveDone = false;
        while (!shockwaveDone && timeConsumed < ShockwaveTotalTime)
        {
            //pause check
            while (m_gameManager.GamePaused)
            {
                // While the game is paused, the wave holds in place and timeConsumed does not
                // advance.
                yield return 0;
            }
           
            prevCastPosition = nextCastPosition;
            nextCastPosition += directionIncrementer * ShockwaveTimestep;

            //Do a raycast for damage, discarding any information because
            //We don't care about the impact spot, we just know our magnitude
            //And direction of travel.

            RaycastHit attackHitInfo;

            // Damages an enemy character whose collider is the first one hit along the segment
            // travelled this step.
            if (Physics.Linecast(prevCastPosition, nextCastPosition, out attackHitInfo))
            {
                Character _character = attackHitInfo.transform.GetComponent<Character>();

                if (_character != null && FactionManager.IsEnemy(this, _character))
                {
                    // Knockback is the travel direction tilted 45 degrees upward, scaled to two
                    // thirds of LaunchFactor.
                    _character.TakeDamage(this, DamageType.DAMAGE_Shockwave, GetTotalMeleePower(), 0, (directionIncrementer.normalized + Vector3.up).normalized * (float)m_equippedMelee.LaunchFactor / 1.5f, GetTotalMeleeSpeed());
                }
            }

            // A second 5-unit ray, cast backward from the previous position, catches enemies just
            // behind the front. If it instead hits ground tagged Seasonal after the first step,
            // the wave ends at once.
            if (Physics.Raycast(prevCastPosition, -directionIncrementer, out attackHitInfo, 5))
            {
                Character _character = attackHitInfo.transform.GetComponent<Character>();

                if (_character != null && FactionManager.IsEnemy(this, _character))
                {
                    _character.TakeDamage(this, DamageType.DAMAGE_Shockwave, GetTotalMeleePower(), 0, (directionIncrementer.normalized + Vector3.up).normalized * (float)m_equippedMelee.LaunchFactor / 1.5f, GetTotalMeleeSpeed());
                }
                else if (attackHitInfo.transform.CompareTag("Seasonal") && !_firstHit)
                {
                    m_currentNumberOfShockwaves--;
                    shockwaveDone = true;
                    break;
                }
            }

            //New, find the hit closest to the thing hit previously to prevent
            //Changes in height from altering the visual path.
            RaycastHit[] hitInfos = Physics.RaycastAll(nextCastPosition, Vector3.down, Mathf.Infinity);  //Using infinity to protect against huge drops.
            //Sort the hits by distance, nearest first.
            System.Array.Sort<RaycastHit>(hitInfos, (RaycastHit hit1, RaycastHit hit2) => hit1.distance.CompareTo(hit2.distance));

            // Only the nearest ground hit below, tagged Seasonal or OneWay, is used; other
            // colliders beneath are skipped.
            foreach (RaycastHit hitInfo in hitInfos)
            {
                //The "Seasonal" tag covers the ground.
                if (hitInfo.transform.CompareTag("Seasonal") || (hitInfo.transform.CompareTag("OneWay")))
                {
                    if (_firstHit)
                    {
                        // On the first step, a floor more than 6.5 units above or below the Brute
                        // ends the wave.
                        if (Mathf.Abs(hitInfo.point.y - transform.position.y) > 6.5f)
                        {
                            m_currentNumberOfShockwaves--;
                            shockwaveDone = true;
                            break;
                        }
                    }
                    // On later steps, the wave ends when the floor height changes by more than 2.5
                    // units from the previous step.
                    if (Mathf.Abs(hitInfo.point.y - _prevHitY) > 2.5f && !_firstHit)
                    {
                        m_currentNumberOfShockwaves--;
                        shockwaveDone = true;
                        break;
                    }

                    _firstHit = false;

                    ParticleManager.SpawnBruteShockwaveParticle(hitInfo.point);

                    // Re-levels the cast point to m_ShockwaveRayHeight above this floor: a cast at
                    // y = 10 that hits the floor 7 below (y = 3) moves by 5 − 7 = −2, to y = 8.
                    nextCastPosition.y += m_ShockwaveRayHeight - hitInfo.distance;

                    _prevHitY = hitInfo.point.y;

                    if (m_shockwaveAction != null)
                    {
                        m_shockwaveAction(hitInfo.point);
                    }

                    break; //We can only hit one floor, so stop checking for more hits (is not guaranteed to be terminal, but works in testing.)
                }
            }

            // Time advances by the nominal timestep each step; when no ground is found below, the
            // wave still moves on at the same height.
            timeConsumed += ShockwaveTimestep;

            yield return new WaitForSeconds(ShockwaveTimestep);
          
        }

        // A wave that used up its time is uncounted here; the early exits above decrement the
        // counter where they stop.
        if (timeConsumed >= ShockwaveTotalTime)
        {
            m_currentNumberOfShockwaves--;
        }

        // The last wave still counted removes the shared looping sound.
        if (m_currentNumberOfShockwaves == 0)
        {
            Destroy(m_clipBruteShockwave); 
        }
    }

    /// <summary>
    /// Always passes false for both flinch flags to the base, so the Brute is never told to flinch
    /// whatever the caller asks; it then picks a hurt sound by damage type.
    /// </summary>
    public override void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true)
    {
        base.TakeDamage(a_damageSource, a_type, a_damageAmount, a_staggerAmount, a_momentum, a_hitTime, false, false);
        if (m_currentHealth > 0)
        {
            // Effect damage (aspect, breath or persistent types) plays the hurt and smack sounds
            // at most once per second: the flag stays set until WaitForSFX clears it one second
            // later.
            if (!m_damagedByEffect && (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant()))
            {
                m_damagedByEffect = true;
                Invoke("WaitForSFX", 1.0f);
                PlayHurtSFX();
                SoundManager.PlayOneShotAudioClip(SoundType.Sound_Smack);
            }
            else if (a_type == DamageType.DAMAGE_Melee || a_type == DamageType.DAMAGE_GenericLaunch || a_type == DamageType.DAMAGE_FrozenLaunch || a_type == DamageType.DAMAGE_Pot || a_type == DamageType.DAMAGE_BalorShockwave)
            {
                PlayHurtSFX();
            }
            else if (a_type == DamageType.DAMAGE_Spell)
            {
                // Spell hits play the hurt sound only when the random value is above 0.7, about
                // 30% of hits.
                if (Random.Range(0.0f, 1.0f) > 0.7)
                {
                    PlayHurtSFX();
                }
            }
            else if (a_type == DamageType.DAMAGE_JumpPad)
            {
            }
        }
        else if (m_currentHealth <= 0)
        {
            // A killing hit from effect damage still plays the smack sound, without the
            // once-per-second gate.
            if (a_type == DamageType.DAMAGE_GenericAspect || a_type == DamageType.DAMAGE_GenericBreath || a_type.IsPersistant())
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
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteHurt);
    }

    public WormTerritory Territory
    {
        get
        {
            return m_territory;
        }
    }

    /// <summary>
    /// When the base reports a kill, a looping shockwave sound is destroyed after the rest of its
    /// current pass (clip length minus playback position), so it finishes instead of cutting off;
    /// the death sound then plays.
    /// </summary>
    public override bool Killed(Vector3 a_momentum)
    {
        if (base.Killed(a_momentum))
        {
           if (m_clipBruteShockwave != null)
            {
                Destroy(m_clipBruteShockwave, m_clipBruteShockwave.clip.length - m_clipBruteShockwave.time);
            }

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BruteDeath);

            return true;
        }

        return false;
    }

    protected override void Ragdoll(Vector3 a_momentum)
    {
        //disable brute AI.
        Destroy(GetComponent<AI_Brute>());

        // The AI component is only marked for removal above; Destroy takes effect at the end of
        // the frame.
        base.Ragdoll(a_momentum);
    }

    #endregion

    #region TESTING

    /// <summary>
    /// Editor gizmo: draws a line from the collider's center to m_ThrowDirection as a point.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.DrawLine(collider.bounds.center, m_ThrowDirection);
    }

    #endregion


    /// <summary>
    /// Resources.Load returns null when nothing exists at the path, which leaves ThrownObject null.
    /// </summary>
    public void SetThrowType(ProjectileType a_projectile)
    {
        ThrownObject = Resources.Load(a_projectile.ResourcePath()) as GameObject;
    }
    public bool FieryShockwave
    {
        set
        {
            m_shockwaveSpawnsFire = value;
        }
        get
        {
            return m_shockwaveSpawnsFire;
        }
    }

    /// <summary>
    /// Runs from the delayed Invoke in MeleeAttack; it plays only while CurrentHealth is zero or
    /// more.
    /// </summary>
    private void PlayPoundSFX()
    {
        if (this.CurrentHealth >= 0)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BrutePound);
        }
    }

    /// <summary>
    /// Runs from the delayed Invoke in SpellCasting, using the cast point's position at that
    /// moment.
    /// </summary>
    void PlayCastParticle()
    {
        ParticleManager.SpawnWormEmergeParticle(m_castPoint.position);
    }
}
