/*
 * Per-frame state machine for a basic grunt enemy. Start turns the enemy's DifficultyLevel into
 * attack, dash and jump chances and may swap in a weapon model and colour. Update then dispatches
 * on m_aiState, but only while the game is active and the character is not disabled. Patrol,
 * FollowLeader and Blinded run while no target is held. Chase picks melee, dash-out, jump attack,
 * dash-in or a walk-in by distance and random rolls, and each attack state returns to Chase when
 * done. One PathAgent is shared by the moving states. External callbacks overwrite m_aiState
 * directly.
 */
using UnityEngine;

public class AI_Grunt : EnemyAI
{
    public enum GruntAIState
    {
        AI_Init,
        AI_Setup,

        AI_Patrol,

        AI_FollowLeader,

        AI_Chase,

        AI_StartAirAttack,
        AI_AirAttack,

        AI_ChaseJump,

        AI_EngageWalkToMelee,

        AI_ChaseDashIn,
        AI_ChaseDashOut,

        AI_Transitioning,

        AI_Blinded
    }

    /// <summary>
    /// Starts at AI_Init in Start. Init leads to Setup, which goes to Chase if a target exists and
    /// otherwise to ResetState's choice.
    /// </summary>
    private GruntAIState m_aiState;

    public float EngagementRange = 20.0f;
    /// <summary>
    /// EngagementRange is a full 3D distance; EngagementRangeY additionally limits the vertical gap
    /// before ChaseTarget chooses a jump, a dash-in or a walk-in.
    /// </summary>
    public float EngagementRangeY = 6.0f;

    public float JumpAttackHeight = 28.0f;
    public float JumpOverAllyHeight = 50.0f;

    public float FollowDistance = 10.0f;

    public float InPatrolMovespeedMultiplier = 0.3f;
    Color m_mediumColor = new Color(0.3372549f, 0.25882354f, 0.16078432f); // 86 66 41
    Color m_hardColor = new Color(0.5529412f, 0.05882353f, 0.003921569f);  // 141 15  1


    public float InEngagementWalkForwardMovespeedMultiplier = 0.2f;

    /// <summary>
    /// Indexed by difficulty tier: 0 easy, 1 medium, 2 hard. Each tier touches its element only if
    /// the array is long enough to hold it.
    /// </summary>
    public GameObject[] m_weapons;
    public GameObject m_dooDad;
    public Texture m_astralEmissive;

    /// <summary>
    /// The melee chances act as rates per second because ChaseTarget multiplies them by deltaTime.
    /// The engagement chances are plain probabilities for a single roll.
    /// </summary>
    private float m_meleeAttackChance;
    private float m_meleeDashOutChance;

    private float m_engagementJumpAttackChance;
    private float m_engagementDashInChance;

    /// <summary>
    /// Jump attacks chain on landing while m_consecutiveJumpAttacks stays below the max; AirAttack
    /// resets the counter when a chain ends.
    /// </summary>
    private int m_maxConsecutiveJumpAttacks;
    private float m_consecutiveJumpAttackChance;
    private int m_consecutiveJumpAttacks;

    /// <summary>
    /// Grounded flag from the previous frame, which Pathfind compares against to detect a landing.
    /// </summary>
    private bool m_prevGrounded;

    private PathAgent m_PathAgent = new PathAgent();
    private float m_Pathcounter;

    /// <summary>
    /// Set only when stuck behind a Worm, so ChaseJump performs a second high jump after the first
    /// landing.
    /// </summary>
    private bool m_queueJump;

    private Grunt m_grunt;

    /// <summary>
    /// Binds the path agent to this character's movement and to the current module's waypoints.
    /// Transitioning reloads the waypoints after a room change.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_PathAgent.Movement = m_movement;
        m_PathAgent.Character = m_character;
        m_PathAgent.Waypoints = m_gameManager.Level.CurrentModule.Waypoints;
    }

    protected override void Start()
    {
        base.Start();

        m_aiState = GruntAIState.AI_Init;

        SetupDifficulty();

        // The `as` cast gives null if the character is not a Grunt; Blinded and
        // StuckBehindCharacter read this field.
        m_grunt = m_character as Grunt;

    }

    /// <summary>
    /// Levels 1–3, 4–6 and 7–9 and the special value 99999 each set a preset. Any other level
    /// leaves every chance at its default of zero.
    /// </summary>
    private void SetupDifficulty()
    {
        switch ((m_character as Enemy).DifficultyLevel)
        {
            case 1:
            case 2:
            case 3:
                // Easy
                m_meleeAttackChance = 0.8f;
                m_meleeDashOutChance = 0.0f;

                m_engagementJumpAttackChance = 0.0f;
                m_engagementDashInChance = 0.33f;

                m_maxConsecutiveJumpAttacks = 0;
                m_consecutiveJumpAttackChance = 0.0f;

                // The medium and hard branches below gate the recolour, the damage of 75 and the
                // m_dooDad activation on the same array-length check.
                if(m_weapons != null && m_weapons.Length > 0)
                {
                    m_weapons[0].SetActive(true);
                }

                break;
            case 4:
            case 5:
            case 6:
                // Medium
                m_meleeAttackChance = 0.5f;
                m_meleeDashOutChance = 0.5f;

                m_engagementJumpAttackChance = 0.15f;
                m_engagementDashInChance = 0.15f;

                m_maxConsecutiveJumpAttacks = 0;
                m_consecutiveJumpAttackChance = 0.0f;

                if (m_weapons != null && m_weapons.Length > 1)
                {
                    m_weapons[1].SetActive(true);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor",m_mediumColor);
                    m_character.EquippedMeleeWeapon.m_damage = 75;
                    if(m_dooDad != null)
                    {
                        m_dooDad.SetActive(true);
                    }
                }

                break;
            case 7:
            case 8:
            case 9:
                // Hard
                m_meleeAttackChance = 0.7f;
                m_meleeDashOutChance = 0.7f;

                m_engagementJumpAttackChance = 0.4f;
                m_engagementDashInChance = 0.3f;

                m_maxConsecutiveJumpAttacks = 1;
                m_consecutiveJumpAttackChance = 1.0f;

                if (m_weapons != null && m_weapons.Length > 2)
                {
                    m_weapons[2].SetActive(true);
                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_hardColor);
                    m_character.EquippedMeleeWeapon.m_range = 9;
                    m_character.EquippedMeleeWeapon.m_damage = 75;
                    if (m_dooDad != null)
                    {
                        m_dooDad.SetActive(true);
                    }
                }

                break;
            // Like easy, but with no dash-in and no weapon model activated.
            case 99999:
                m_meleeAttackChance = 0.8f;
                m_meleeDashOutChance = 0.0f;

                m_engagementJumpAttackChance = 0.0f;
                m_engagementDashInChance = 0.0f;

                m_maxConsecutiveJumpAttacks = 0;
                m_consecutiveJumpAttackChance = 0.0f;
                break;
        }

        // The emissive colour copies whatever _PrimaryColor now holds, so the medium and hard
        // tints carry into the glow, at an amount of 0.63.
        if (m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive!=null)
        {
            transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
            transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
            transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
        }
    }

    protected override void Update()
    {
        base.Update();

        // m_prevGrounded below is still updated when this block is skipped.
        if (m_gameManager.State == GameManager.GameState.STATE_Active && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Disabled)
        {
            switch (m_aiState)
            {
                case GruntAIState.AI_Init:
                    Init();
                    break;

                case GruntAIState.AI_Setup:
                    Setup();
                    break;

                case GruntAIState.AI_Transitioning:
                    Transitioning();
                    break;
		
		        case GruntAIState.AI_FollowLeader:
                    FollowLeader();
                    break;

                case GruntAIState.AI_Patrol:
                    PatrolArea();
                    break;

                case GruntAIState.AI_Chase:
                    ChaseTarget();
                    break;

                case GruntAIState.AI_StartAirAttack:
                    StartAirAttack();
                    break;

                case GruntAIState.AI_AirAttack:
                    AirAttack();
                    break;

                case GruntAIState.AI_ChaseJump:
                    ChaseJump();
                    break;

                case GruntAIState.AI_EngageWalkToMelee:
                    MoveIntoMelee();
                    break;

                case GruntAIState.AI_ChaseDashIn:
                    ChaseDashIn();
                    break;

                case GruntAIState.AI_ChaseDashOut:
                    ChaseDashOut();
                    break;

                case GruntAIState.AI_Blinded:
                    Blinded();
                    break;
            }
        }

        // Recorded after the state step, so the next frame's Pathfind sees this frame's grounded
        // value.
        m_prevGrounded = m_movement.Controller.isGrounded;
    }

    private void Init()
    {
        m_aiState = GruntAIState.AI_Setup;
    }

    private void Setup()
    {
        m_movement.m_jumpHeight = m_movement.m_jumpBoostModifier;

        if (HasTarget())
            m_aiState = GruntAIState.AI_Chase;
        else
            ResetState();
    }

    /// <summary>
    /// The path is cleared because its waypoints belong to the module being left.
    /// </summary>
    public override void Transition()
    {
        base.Transition();
        m_aiState = GruntAIState.AI_Transitioning;

        m_PathAgent.ClearPath();
    }

    private void Transitioning()
    {
        // Waits for the room-transition state to end, then reloads the new module's waypoints.
        // FollowLeader falls back to ResetState if no leader remains.
        if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_RoomTransition)
        {
            m_PathAgent.Waypoints = m_gameManager.Level.CurrentModule.Waypoints;
            m_aiState = GruntAIState.AI_FollowLeader;
        }
    }

    private void FollowLeader()
    {
        // The collider check also catches a leader whose object has been destroyed but whose
        // reference remains.
        if (m_character.Leader == null || m_character.Leader.collider == null)
        {
            m_character.Leader = null;
            ResetState();
        }
        else

            if (SearchForEnemies())
            {
                m_aiState = GruntAIState.AI_Chase;
            }
            else if (Vector3.Distance(transform.position, m_character.Leader.transform.position) > FollowDistance || !m_movement.Controller.isGrounded)
            {
                Pathfind();
            }
            else
            {
                m_movement.ForwardInput = 0.0f;
            }
    }

    private void PatrolArea()
    {
        // Patrol speed is set every frame first; a turn below overwrites it with full speed.
        m_movement.ForwardInput = InPatrolMovespeedMultiplier * (int)m_character.Forward;

        if (m_character.IsBlind)
        {
            m_aiState = GruntAIState.AI_Blinded;
        }
        else if (SearchForEnemies())
        {
            m_aiState = GruntAIState.AI_Chase;
        }
        else
        {
            RaycastHit _hitInfo = new RaycastHit();
            if (!PatrolDirectionIsViable(ref _hitInfo, new Vector3((int)m_character.Forward, 0.0f), 1.8f))
            {
                // Turns around when the problem ahead is a missing or hazardous floor (no forward
                // hit), when the obstacle ahead is neither tagged EnemyCollider nor a Character,
                // or when 7.5 units behind are clear. It stands still only when blocked by a
                // character with nothing viable behind.
                if (_hitInfo.transform == null
                    || !_hitInfo.transform.CompareTag("EnemyCollider")
                    && !_hitInfo.transform.GetComponent< Character >()
                    || PatrolDirectionIsViable(ref _hitInfo, new Vector3(-1.0f * (int)m_character.Forward, 0.0f), 7.5f))
                {
                    if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Left;
                    }
                    else
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Right;
                    }

                    // After a turn the input is the full ±1 direction, not the patrol multiplier,
                    // for this frame.
                    m_movement.ForwardInput = (int)m_character.Forward;
                }
                else
                {
                    m_movement.ForwardInput = 0;
                }
            }
        }
    }

    /// <summary>
    /// A direction fails if the forward ray hits anything not tagged DynamicObject, if no ground
    /// lies below the far point, or if that ground is tagged Hazardous. The down ray's length is
    /// 3.5 plus half the collider height, so a height of 2 gives 4.5. On a forward miss a_hitInfo
    /// is reset to default, leaving its transform null.
    /// </summary>
    private bool PatrolDirectionIsViable(ref RaycastHit a_hitInfo, Vector3 a_direction, float a_distance)
    {
        RaycastHit _groundCheckHitInfo;

        // Short-circuiting means the ground ray runs only when the forward check passes, and its
        // hit is read only when it found something.
        bool _hazardous = ((Physics.Raycast(collider.bounds.center, a_direction, out a_hitInfo, a_distance, Layer.PatrolLineOfSightMask) && !a_hitInfo.transform.CompareTag("DynamicObject"))
            || !Physics.Raycast(collider.bounds.center + a_direction * a_distance, Vector3.down, out _groundCheckHitInfo, 3.5f + (collider.bounds.max.y - collider.bounds.min.y)/2, Layer.PatrolLineOfSightMask)
            || _groundCheckHitInfo.transform.CompareTag("Hazardous"));
        return !_hazardous;
    }

    /// <summary>
    /// Waits for the jump to reach STATE_AirIdle before attacking. Attack sets Chase, so the
    /// AirAttack assignment must come after it.
    /// </summary>
    private void StartAirAttack()
    {
        m_movement.ForwardInput = 1 * (int)m_character.Forward;

        if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle)
        {
            Attack();
            m_aiState = GruntAIState.AI_AirAttack;
        }
    }

    private void AirAttack()
    {
        m_movement.ForwardInput = 1 * (int)m_character.Forward;
        
        if (m_character.GetComponent<CharacterController>().isGrounded)
        {
            // On landing, hard grunts with a target get exactly one chained jump attack, since the
            // max is 1 and the chance is 1.0. Easy and medium have a max of 0 and always return to
            // Chase.
            if(HasTarget() && m_consecutiveJumpAttacks < m_maxConsecutiveJumpAttacks && Random.Range(0.0f, 1.0f) < m_consecutiveJumpAttackChance)
            {
                ++m_consecutiveJumpAttacks;
                // The sign of the x gap is cast straight to the facing value, with +1 for right;
                // at equal x, Mathf.Sign gives +1.
                m_character.Forward = (Character.ForwardDirection)Mathf.Sign(m_attackTarget.transform.position.x - transform.position.x);
                JumpAttack();
            }
            else
            {
                m_consecutiveJumpAttacks = 0;
                m_aiState = GruntAIState.AI_Chase;
            }
        }
    }

    /// <summary>
    /// After landing, returns to Chase with a fresh path, unless a Worm jump is queued. In that
    /// case it makes the second high jump and stays in ChaseJump with the queue cleared.
    /// </summary>
    private void ChaseJump()
    {
        m_movement.ForwardInput = 1 * (int)m_character.Forward;

        if (m_character.GetComponent<CharacterController>().isGrounded)
        {
            //do not return from block until jump completion
            if (m_queueJump == false)
            {
                m_PathAgent.ClearPath();
                m_aiState = GruntAIState.AI_Chase;
            }                
            else
            {
                m_movement.m_jumpHeight = JumpOverAllyHeight;
                m_movement.ForwardInput = 25 * (int)m_character.Forward;
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
                m_aiState = GruntAIState.AI_ChaseJump;
                m_queueJump = false;
            }
        }
    }

    /// <summary>
    /// Attacks once the dash reaches its cooldown state, and Attack then returns the grunt to
    /// Chase.
    /// </summary>
    private void ChaseDashIn()
    {
        if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_DashingCooldown)
        {
            Attack();
        }
    }

    /// <summary>
    /// Once the backward dash ends in Idle, a jump attack follows.
    /// </summary>
    private void ChaseDashOut()
    {
        if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle)
        {
            JumpAttack();
        }
    }

    /// <summary>
    /// Keeps pathing while the target is within EngagementRange, still beyond weapon range and on
    /// the facing side. Otherwise it hands back to Chase to decide again.
    /// </summary>
    private void MoveIntoMelee()
    {
        if (!HasTarget())
        {
            ResetState();
        }
        else
        {
            float _dist = Vector3.Distance(transform.position, m_attackTarget.transform.position);
            if (_dist > EngagementRange
                || _dist <= m_character.EquippedMeleeWeapon.Range
                || Mathf.Sign(m_attackTarget.transform.position.x - transform.position.x) != (int)m_character.Forward)
            {
                m_aiState = GruntAIState.AI_Chase;
            }
		    else
            {
                Pathfind();
            }
        }
    }

    /// <summary>
    /// Decisions happen only when grounded and not in combat; while airborne the grunt just keeps
    /// pathing.
    /// </summary>
    private void ChaseTarget()
    {
        if (!HasTarget())
        {
            ResetState();
        }
        else
        {
            if (m_character.IsBlind)
            { 
                m_aiState = GruntAIState.AI_Blinded;
            }
            else if (m_movement.Controller.isGrounded)
            {
                if (m_character.StateMachine.IsInCombat)
                {
                    return;
                }

                // Faces the target every grounded frame before measuring distances.
                m_character.Forward = (Character.ForwardDirection)Mathf.Sign((m_attackTarget.transform.position - transform.position).x);

                float _dist = Vector3.Distance(transform.position, m_attackTarget.transform.position);
                float _distY = Mathf.Abs(transform.position.y - m_attackTarget.transform.position.y);

                if (_dist <= m_character.EquippedMeleeWeapon.Range)
                {
                    if(m_character.StateMachine.IsInCombat == false)
                    {
                        float _roll = Random.Range(0.0f, 1.0f);
                        // The roll is compared with the chance scaled by deltaTime. For medium at
                        // 60 fps (dt ≈ 0.0167), it attacks if roll ≤ 0.0083, dashes out if roll ≤
                        // 0.0167 and otherwise stands, giving about 0.5 attacks per second.
                        if(_roll <= m_meleeAttackChance * Time.deltaTime)
                        {
                            Attack();
                        }
                        else if(_roll <= (m_meleeAttackChance + m_meleeDashOutChance) * Time.deltaTime)
                        {
                            TryDashOut();
                        }
                        else
                        {
                            m_movement.ForwardInput = 0.0f;
                        }
                    }

                    m_PathAgent.ClearPath();
                }
                else if (_dist <= EngagementRange && _distY <= EngagementRangeY)
                {
                    m_movement.ForwardInput = 0.0f;

                    m_PathAgent.ClearPath();

                    // The forward ray covers the full EngagementRange but the backward ray only
                    // half of it. A friendly character found by either forces a walk-in instead of
                    // a jump or dash.
                    RaycastHit _hit;
				    
                    //If they'll probably hit into something friendly or are already standing next to something friendly, move into them.
                    if (
                        (Physics.Raycast(m_character.collider.bounds.center, Vector3.right * (int)m_character.Forward, out _hit, EngagementRange) 
                        && _hit.transform.GetComponent<Character>()
                        && FactionManager.IsFriendly(m_character.Faction, _hit.transform.GetComponent<Character>().Faction))
                        ||
                        (Physics.Raycast(m_character.collider.bounds.center, Vector3.left * (int)m_character.Forward, out _hit, EngagementRange * 0.5f)
                        && _hit.transform.GetComponent<Character>()
                        && FactionManager.IsFriendly(m_character.Faction, _hit.transform.GetComponent<Character>().Faction))
                        )
                    {
                        m_aiState = GruntAIState.AI_EngageWalkToMelee;
                        m_PathAgent.ClearPath();
                    }
                    else
                    {
                        // Not scaled by deltaTime, because every outcome leaves Chase. For hard,
                        // roll ≤ 0.4 jumps, ≤ 0.7 tries a dash-in and anything above walks in.
                        float _roll = Random.Range(0.0f, 1.0f);
                        if (_roll <= m_engagementJumpAttackChance)
                        {
                            JumpAttack();
                        }
                        else if (_roll <= m_engagementJumpAttackChance + m_engagementDashInChance)
                        {
                            RaycastHit _hit1;
                            // Expected dash displacement. For example, a DashTime of 0.2 and a
                            // dash speed of 50 give 10 units along the facing.
                            Vector3 _dash = Vector3.right * (int)m_character.Forward * m_character.DashTime * m_movement.m_dashSpeed;
                            // Ground under the dash end point is sampled on the Default layer
                            // only. If nothing is found, _hit1.transform stays null and the hazard
                            // test passes.
                            Physics.Raycast(m_character.collider.bounds.center + _dash, Vector3.down, out _hit1, Mathf.Infinity, 1 << Layer.Default);
                            // This overload has no distance limit, so the dash needs any collider
                            // somewhere along the dash direction. Otherwise the grunt walks in.
                            if (Physics.Raycast(m_character.collider.bounds.center, _dash) && (_hit1.transform == null || !_hit1.transform.CompareTag("Hazardous")))
                            {
                                if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
                                {
                                    m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingRight);
                                }
                                else
                                {
                                    m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingLeft);
                                }
                                m_aiState = GruntAIState.AI_ChaseDashIn;
                            }
                            else
                            {
                                m_aiState = GruntAIState.AI_EngageWalkToMelee;
                                m_PathAgent.ClearPath();
                            }
                        }
                        else
                        {
                            m_aiState = GruntAIState.AI_EngageWalkToMelee;
                            m_PathAgent.ClearPath();
                        }
                    }
                }
                else
                {
                    Pathfind();
                }
            }
            else
            {
                Pathfind();
            }
        }
    }

    /// <summary>
    /// While blind the grunt walks forward and rolls per-second chances scaled by difficulty. Level
    /// 9 gives about 0.225 jump attacks and 0.45 attacks per second. It turns at anything not
    /// tagged DynamicObject within 1.5 units along transform.forward.
    /// </summary>
    private void Blinded()
    {
        if(!m_character.IsBlind)
        {
            // SetAttackTarget forces Chase, so ResetState must follow it to pick blind, leader or
            // patrol.
            SetAttackTarget(null);
            ResetState();
        }
        else if (!m_character.StateMachine.IsInCombat)
        {
            m_movement.ForwardInput = (int)m_character.Forward;

            if (Random.Range(0.0f, 1.0f) < 0.025f * m_grunt.DifficultyLevel * Time.deltaTime)
            {
                JumpAttack();
            }
            else if(Random.Range(0.0f, 1.0f) < 0.05f * m_grunt.DifficultyLevel * Time.deltaTime)
            {
                Attack();
            }
            else
            {
                RaycastHit _hit;
                if (Physics.Raycast(collider.bounds.center, transform.forward, out _hit, 1.5f) && !_hit.transform.CompareTag("DynamicObject"))
                {
                    if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Left;
                    }
                    else
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Right;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dashes away from the facing by the total dash length. It attacks instead if any Hazardous
    /// collider lies on that path, or if there is no ground within 0.5 below the landing point, or
    /// that ground is hazardous.
    /// </summary>
    private void TryDashOut()
    {
        RaycastHit[] _hits = Physics.RaycastAll(m_character.collider.bounds.center, Vector3.left * (int)m_character.Forward, m_character.GetTotalDashLength());

        for(int i = _hits.Length - 1; i >= 0; --i)
        {
            if (_hits[i].transform.CompareTag("Hazardous"))
            {
                Attack();
                return;
            }
        }

        RaycastHit _fallCheck;

        if (!Physics.Raycast(transform.position + Vector3.left * (int)m_character.Forward * m_character.GetTotalDashLength(), Vector3.down, out _fallCheck, 0.5f) || _fallCheck.transform.CompareTag("Hazardous"))
        {
            Attack();
            return;
        }

        // When facing right, the grunt dashes left only if the unbounded leftward ray hits
        // something, and otherwise dashes right. When facing left it always dashes right.
        if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
        {
            if (Physics.Raycast(m_character.collider.bounds.center, Vector3.right * (int)m_character.Forward * -5.0f))
            {
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingLeft);
            }
            else
            {
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingRight);
            }
        }
        else
        {
            m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingRight);
        }

        m_aiState = GruntAIState.AI_ChaseDashOut;
    }

    /// <summary>
    /// Re-targets on landing, when there is no path, or after more than one continuous grounded
    /// second. At 60 fps that is about every 61 frames, and airborne frames reset the count. On a
    /// re-target frame the grunt stops instead of executing the path. States not listed keep the
    /// old target.
    /// </summary>
    private void Pathfind()
    {
        if (m_movement.Controller.isGrounded)
        {
            m_Pathcounter += Time.deltaTime;
        }
        else
        {
            m_Pathcounter = 0.0f;
        }

        if ((!m_prevGrounded && m_movement.Controller.isGrounded) || !m_PathAgent.HasPath || m_Pathcounter > 1.0f )
        {
            switch (m_aiState)
            {
                case GruntAIState.AI_FollowLeader:
                    m_PathAgent.SetTarget(m_character.Leader.transform.position);
                    break;

                case GruntAIState.AI_Chase:
                case GruntAIState.AI_EngageWalkToMelee:
                    m_PathAgent.SetTarget(m_attackTarget.transform.position);
                    break;
            }

            m_Pathcounter = 0.0f;

            m_movement.ForwardInput = 0.0f;
        }
        else if (!m_character.StateMachine.IsBeingKnockedBack)
        {
            m_PathAgent.ExecutePath();
        }

        return;
    }

    /// <summary>
    /// Does nothing while already in combat. It sets Chase, so callers wanting another state assign
    /// it afterwards.
    /// </summary>
    private void Attack()
    {
        if(m_character.StateMachine.IsInCombat == false)
        {
            m_character.MeleeAttack();
            m_aiState = GruntAIState.AI_Chase;
        }
    }

    private void JumpAttack()
    {
        m_movement.m_jumpHeight = JumpAttackHeight;
        m_movement.ForwardInput = 1 * (int)m_character.Forward;
        m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
        m_aiState = GruntAIState.AI_StartAirAttack;
    }

    /// <summary>
    /// Any damage forces Chase from every state, including mid-air attacks; ChaseTarget resets if
    /// no target is held.
    /// </summary>
    public override void OnTakeDamage(Character a_dmgSource)
    {
        base.OnTakeDamage(a_dmgSource);

        m_aiState = GruntAIState.AI_Chase;
    }

    /// <summary>
    /// Priority: blindness, then a leader, then patrol.
    /// </summary>
    private void ResetState()
    {
        m_PathAgent.ClearPath();

        if(m_character.IsBlind)
        {
            m_aiState = GruntAIState.AI_Blinded;
        }
        else if (HasLeader())
        {
            m_aiState = GruntAIState.AI_FollowLeader;
        }
        else
        {
            m_aiState = GruntAIState.AI_Patrol;
        }
    }

    /// <summary>
    /// Init and Setup are skipped so the startup sequence is not cut short; Setup reaches Chase
    /// itself.
    /// </summary>
    public override void SetAttackTarget(Character a_target)
    {
        base.SetAttackTarget(a_target);

        if (m_aiState != GruntAIState.AI_Init && m_aiState != GruntAIState.AI_Setup)
        {
            m_aiState = GruntAIState.AI_Chase;
        }
    }

    /// <summary>
    /// An enemy blocker becomes the target. A Worm gets a high jump plus a queued second jump, and
    /// any other blocker gets one high jump.
    /// </summary>
    public override void StuckBehindCharacter(Character a_character)
    {
        base.StuckBehindCharacter(a_character);

        if (FactionManager.IsEnemy(m_grunt, a_character))
        {
            SetAttackTarget(a_character);
        }
        else if (a_character is Worm)
        {
            m_movement.m_jumpHeight = JumpOverAllyHeight;
            m_movement.ForwardInput = 25 * (int)m_character.Forward;
            m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
            m_aiState = GruntAIState.AI_ChaseJump;
            m_queueJump = true;
        }
        else
        {
            m_movement.m_jumpHeight = JumpOverAllyHeight;
            m_movement.ForwardInput = 25 * (int)m_character.Forward;
            m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
            m_aiState = GruntAIState.AI_ChaseJump;
        }
    }
}
