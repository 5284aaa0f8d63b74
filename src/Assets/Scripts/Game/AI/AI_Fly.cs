/*
 * Drives a flying enemy from a coroutine that, each frame the game is Active, runs the handler for
 * the current AI state: setup, patrolling at a hover height, circling a leader, or chasing a
 * target. The handlers do not move the character directly. They write a direction, a speed
 * multiplier and a forward input into the FlyMovement component, and they start attacks on the Fly
 * character. The Fly's state machine steps through the attack phases, and a StateChanged handler
 * subscribed in Start aims each swing and chains quick follow-up attacks. Awake must run before
 * Start, because every later step uses the two references cast in Awake.
 */
using UnityEngine;
using System.Collections;

public class AI_Fly : EnemyAI
{
    /// <summary>
    /// These multipliers are applied in turn during wind-up, swing and recovery in ChasePlayer; the
    /// wind-up default is negative.
    /// </summary>
    public float WindupSpeedMultiplier = -0.3f;
    public float AttackSpeedMultiplier = 2.5f;
    public float WinddownSpeedMultiplier = 1.5f;

    /// <summary>
    /// Height above the surface found by PatrolArea's diagonal raycast that a patrolling fly tries
    /// to stay near.
    /// </summary>
    public float HoverHeight = 20.0f;
    /// <summary>
    /// ChasePlayer counts consecutive frames spent touching something outside combat; when the
    /// count reaches this value, the fly drops to Patrol.
    /// </summary>
    private int m_collisionMax = 10;

    public Texture m_astralEmissive = null;

    /// <summary>
    /// World height to hover at. It keeps the last qualifying surface hit, so it stays at its
    /// initial value until a Seasonal or OneWay surface is found.
    /// </summary>
    private float m_targetHover = 20.0f;
    private int m_collisionTimer = 0;

    /// <summary>
    /// Set when the upward recovery after a landed hit is about to reach a wall, which switches the
    /// post-swing phase to a straight retreat; Attack clears it for each new attack.
    /// </summary>
    private bool m_hitCharacterOverride = false;

    public enum FlyAIState
    {
        AI_Init = 0,
        AI_Setup,
        AI_Patrol,
        AI_FollowLeader,
        AI_Chase
    };

    private FlyAIState m_aiState;

    private FlyMovement m_flyMovement;
    private Fly         m_Fly;

    /// <summary>
    /// Direction of the current swing. It is aimed at the target when the swing state begins, then
    /// turned toward the target each frame by at most GetHomingValue radians.
    /// </summary>
    private Vector3     m_attackVector;

    /// <summary>
    /// Maximum radians per frame that a swing may turn toward its target; zero keeps the swing on a
    /// straight line.
    /// </summary>
    private float       m_homingFactor;

    // Max number of consecutive attacks without searching for the player
    private int m_maxConsecutiveAttacks;
    /// <summary>
    /// Follow-up quick attacks already chained. With a limit of 3, counts 0 and 1 pass the check
    /// against 2, so three attacks run back to back before the count resets.
    /// </summary>
    private int m_currentConsecutiveAttacks = 0;

    protected override void Awake()
    {
        base.Awake();
        // These casts yield null if the base class holds movement or character components of
        // another type.
        m_flyMovement = m_movement as FlyMovement;
        m_Fly = m_character as Fly;
    }
    
    protected override void Start()
    {
        base.Start();
    
        // Subscribe to the state changing
        m_Fly.StateMachine.StateChanged += CharacterStatesMachine_StateChanged;

        // Starting in Init makes the first Active frame move to Setup, which sets the facing
        // before any other behaviour runs.
        m_aiState = FlyAIState.AI_Init;
        m_hitCharacterOverride = false;

        SetupDifficulty();
        // Started by name; the loop runs for the life of this component, yielding once per frame.
        StartCoroutine("StateMachine");
    }

    /// <summary>
    /// Maps difficulty levels 1 to 9 onto the chain limit and the homing rate; any other level
    /// leaves both fields at zero. On the Astral theme it also gives the Renderer child an emissive
    /// texture tinted with the material's primary colour.
    /// </summary>
    private void SetupDifficulty()
    {
        // Setup difficulty
        switch (m_Fly.DifficultyLevel)
        {
            case 1:
            case 2:
            case 3:
                m_maxConsecutiveAttacks = 0;
                m_homingFactor = 0.0f;
                break;

            case 4:
            case 5:
            case 6:
                m_maxConsecutiveAttacks = 0;
                m_homingFactor = 0.0f;
                break;

            case 7:
            case 8:
            case 9:
                m_maxConsecutiveAttacks = 3;
                m_homingFactor = 0.1f;
                break;
            default:
                break;
        }

        if (m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
        {
            transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
            transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
            transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
        }
    }

    /// <summary>
    /// Unsubscribes so the character's state machine no longer calls into this component.
    /// Fly.Ragdoll destroys this component while the character itself remains.
    /// </summary>
    void OnDestroy()
    {
        if (m_Fly != null)
        {
            m_Fly.StateMachine.StateChanged -= CharacterStatesMachine_StateChanged;
        }
    }

    IEnumerator StateMachine()
    {
        // When the game is not Active no handler runs, but the loop keeps yielding so the AI
        // resumes where it left off.
        while (true)
        {
            if (m_gameManager.State == GameManager.GameState.STATE_Active)
            {
                switch (m_aiState)
                {
                    case FlyAIState.AI_Init:
                        Init();
                        break;

                    case FlyAIState.AI_Setup:
                        Setup();
                        break;

                    case FlyAIState.AI_Patrol:
                        PatrolArea();
                        break;

                    case FlyAIState.AI_FollowLeader:
                        FollowLeader();
                        break;

                    case FlyAIState.AI_Chase:
                        ChasePlayer();
                        break;

                    default:
                        break;
                };
            }
            yield return null;
        }
    }

    private void Init()
    {
        m_aiState = FlyAIState.AI_Setup;
    }

    /// <summary>
    /// Faces left and gives an initial push, then chooses Chase if a target was already assigned,
    /// since SetAttackTarget does not switch state during Init or Setup. Otherwise it follows a
    /// leader or patrols.
    /// </summary>
    private void Setup()
    {
        // Set our forward value
        m_Fly.Forward = Character.ForwardDirection.FORWARD_Left;

        // Get an initial forward input so if the fly isn't in COMBAT it starts moving appropriately
        m_flyMovement.ForwardInput = 1 * (int)m_Fly.Forward;
        
        // Check if we already have target
        if (HasTarget())
        {
            m_aiState = FlyAIState.AI_Chase;
        }
        else
        {
            // Either follow our leader, or patrol alone
            ResetState();
        }
    }

    /// <summary>
    /// Drops the target and picks the idle behaviour. Used when the target is lost, and when a
    /// leader appears during patrol.
    /// </summary>
    private void ResetState()
    {
        ClearTarget();
        if (HasLeader())
        {
            m_aiState = FlyAIState.AI_FollowLeader;
            m_flyMovement.ForwardInput = 1.0f;
        }
        else
        {
            m_aiState = FlyAIState.AI_Patrol;
        }
    }

    /// <summary>
    /// Each frame, flies slowly along the facing, turns around when something lies within 5 units
    /// ahead, and nudges the heading up or down to stay near the hover height.
    /// </summary>
    private void PatrolArea()
    {
        m_flyMovement.TargetSpeedMultiplier = 0.3f;

        m_flyMovement.TargetDirection = Vector3.right * (int)m_Fly.Forward;
        m_flyMovement.ForwardInput = 0.3f;

        if (Physics.Raycast(m_Fly.transform.position, Vector3.right * (int)m_Fly.Forward, 5.0f))
        {
            // hitting wall, go back
            if (m_Fly.Forward == Character.ForwardDirection.FORWARD_Right)
                m_Fly.Forward = Character.ForwardDirection.FORWARD_Left;
            else
                m_Fly.Forward = Character.ForwardDirection.FORWARD_Right;

            m_flyMovement.TargetDirection = Vector3.right * (int)m_Fly.Forward;
            m_flyMovement.ForwardInput = m_flyMovement.ForwardInput * (int)m_Fly.Forward;
        }

        RaycastHit hit;
        // Casts down and ahead along the patrol heading, so the hover height tracks the surface
        // the fly is about to cross.
        if (Physics.Raycast(m_Fly.transform.position, Vector3.down + m_flyMovement.TargetDirection, out hit, float.PositiveInfinity))
        {
            // Only Seasonal or OneWay hits whose normal is not purely horizontal update the
            // height; any other hit keeps the previous value.
            if ((hit.transform.CompareTag("Seasonal") || hit.transform.CompareTag("OneWay")) && hit.normal != Vector3.left && hit.normal != Vector3.right)
            {
                m_targetHover = hit.point.y + HoverHeight;
            }
        }

        // A 4-unit dead zone avoids constant correction. At y 30 with a target of 20, the
        // difference of 10 exceeds 4 and is positive, so half a unit of down is added before
        // normalizing.
        if (Mathf.Abs(transform.position.y - m_targetHover) > 4.0f)
        {
            if (Mathf.Sign(transform.position.y - m_targetHover) == 1)
            {
                m_flyMovement.TargetDirection += Vector3.down / 2;
            }
            else
            {
                m_flyMovement.TargetDirection += Vector3.up / 2;
            }
        }

        m_flyMovement.TargetDirection = m_flyMovement.TargetDirection.normalized;

        // If a player is close then search for them
        if (SearchForEnemies())
        {
            m_aiState = FlyAIState.AI_Chase;
        }

        // If there is a valid leader, reset our behaviour
        if (m_Fly.Leader != null && m_Fly.Leader.collider != null)
        {
            // Both checks run in the same frame. A valid leader overrides a Chase set just above,
            // because ResetState clears the target and picks FollowLeader.
            ResetState();
        }
    }

    /// <summary>
    /// Steers toward a point above the leader, and switches to Patrol once the leader or its
    /// collider is gone.
    /// </summary>
    private void FollowLeader()
    {
        // If fly no longer has leader, set it to patrol state
        if (m_Fly.Leader == null || m_Fly.Leader.collider == null)
        {
            m_Fly.Leader = null;
            m_aiState = FlyAIState.AI_Patrol;
            return;
        }

        // The point sits 1.2 collider heights above the leader's centre; a collider 5 tall centred
        // at y 10 gives y 16.
        Vector3 topEdge = m_Fly.Leader.collider.bounds.center + (Vector3.up * m_Fly.Leader.collider.bounds.size.y * 1.2f);

        Vector3 leaderPosOffset = new Vector3( topEdge.x, topEdge.y, m_Fly.Leader.collider.bounds.center.z)
                                    - m_Fly.collider.bounds.center;

        // Circle around the leader
        if (leaderPosOffset.magnitude >= 4.0f || Mathf.Abs(m_Fly.Leader.collider.bounds.center.x - topEdge.x) >= 4.0f)
        {
            // Turns gradually toward the point, at a rate scaled by frame time. Within 4 units the
            // heading is left unchanged, so the fly carries on past the point and circles back.
            m_flyMovement.TargetDirection = Vector3.Slerp(m_flyMovement.TargetDirection.normalized, leaderPosOffset.normalized, Time.deltaTime * 3).normalized;
        }    
        
        m_Fly.Forward = (Character.ForwardDirection)(int)Mathf.Sign(m_flyMovement.TargetDirection.x);

        if (SearchForEnemies())
        {
            m_aiState = FlyAIState.AI_Chase;
        }
    }

    private void ChasePlayer()
    {
        // Falls back to the idle behaviour as soon as the target is gone.
        if (!HasTarget()) // Target died or fled?
        {
            ResetState();
            return;
        }

        // Colliding comes from the fly's trigger counter. Any frame in combat or without contact
        // resets the count.
        if (!m_Fly.StateMachine.IsInCombat && m_Fly.Colliding)
        {
            ++m_collisionTimer;
            if (m_collisionTimer == m_collisionMax)
            {
                RaycastHit hit;
                // The count restarts only when a line from the fly reaches the target first;
                // either way, the fly drops to Patrol.
                if (Physics.Linecast(m_Fly.collider.bounds.center, m_attackTarget.collider.bounds.center, out hit) &&
                    hit.transform.GetComponent<Character>() && hit.transform.GetComponent<Character>() == m_attackTarget)
                {
                    m_collisionTimer = 0;
                }

                m_aiState = FlyAIState.AI_Patrol;
                return;
            }
        }
        else
        {
            m_collisionTimer = 0;
        }

        switch (m_Fly.StateMachine.CurrentState)
        {
            // When preparing to attack, keep pointing towards the look vector
            case CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack:
                m_flyMovement.TargetDirection = m_Fly.LookDirection;
                // During wind-up, the fly moves along its body's look direction at the wind-up
                // multiplier.
                m_flyMovement.TargetSpeedMultiplier = WindupSpeedMultiplier;
                break;

            // When attacking, if the attack vector isn't good, change it before going to the next state
            case CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack:
                
                // With homing 0 the swing keeps the vector fixed at swing start. A Fly target gets
                // PI radians per frame, so the swing snaps fully onto it.
                m_attackVector = Vector3.RotateTowards(m_attackVector, (m_attackTarget.collider.bounds.center - m_Fly.transform.position).normalized, GetHomingValue(), 0.0f);
                m_flyMovement.TargetDirection = m_attackVector;

                m_flyMovement.TargetSpeedMultiplier = AttackSpeedMultiplier;
                break;

            // After a swing, head up a bit for a second if nothing was hit, or back towards the player
            case CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack:
                // If we hit a character that isn't a fly or the target, still allow the attack to run its course
                if (m_Fly.HitCharacter && !m_hitCharacterOverride)
                {
                    // Bends the heading toward up-and-forward (x is the facing, y is 2) at up to 6
                    // radians per second, while the speed eases toward the wind-down value.
                    m_flyMovement.TargetDirection = Vector3.RotateTowards(m_flyMovement.TargetDirection,
                        Vector3.Normalize(new Vector3((int)m_Fly.Forward, 2.0f, 0.0f)), 6.0f * Time.deltaTime, 0.0f);
                    m_flyMovement.TargetSpeedMultiplier = Mathf.MoveTowards(m_flyMovement.TargetSpeedMultiplier, WinddownSpeedMultiplier, Time.deltaTime * 8.0f);

                    RaycastHit flyVerticalHit;
                    // Probes 2 units ahead on the Default layer only. A Seasonal or
                    // camera-boundary surface there ends the upward recovery.
                    if (Physics.Raycast(collider.bounds.center, m_flyMovement.TargetDirection, out flyVerticalHit, 2.0f, 1 << Layer.Default))
                    {
                        if (flyVerticalHit.transform.CompareTag("Seasonal") || flyVerticalHit.transform.tag.Contains("CameraBoundary"))
                        {
                            // If the fly is about to hit a wall going upwards then consider this attack complete
                            m_hitCharacterOverride = true;
                        }
                    }
                }
                else
                {
                    // With no hit, or once the recovery has been cut short, the fly retreats
                    // straight back along the reverse of its swing.
                    m_flyMovement.TargetDirection = -m_attackVector;
                    m_flyMovement.TargetSpeedMultiplier = WinddownSpeedMultiplier;
                }
                break;

            case CharacterStateMachine.CharacterState.STATE_Hit:
            case CharacterStateMachine.CharacterState.STATE_Knockback:
            case CharacterStateMachine.CharacterState.STATE_KnockbackOnAss:
            case CharacterStateMachine.CharacterState.STATE_KnockbackRecover:
                // Zero speed while staggered or knocked back, so those states play out without
                // steering input.
                m_flyMovement.TargetSpeedMultiplier = 0.0f;
                break;


            // The approach aims at the top centre of the target's collider, with the aim point's z
            // set to 0.
            default:
                // If not attackng, try to return back to the target
                Vector3 faceCheck = new Vector3(m_attackTarget.collider.bounds.center.x,
                    m_attackTarget.collider.bounds.max.y, 0.0f) - transform.position;

                m_flyMovement.TargetDirection = faceCheck.normalized;

                // The fly should try to offset itself such that it can diagonally attack the player
                if (Mathf.Abs(m_attackTarget.collider.bounds.center.x - transform.position.x) < 3.0f)
                {
                    // Within 3 units horizontally, the heading gains a sideways push away from the
                    // target. A fly at x 11 over a target at x 10 adds +1 in x and backs off to a
                    // diagonal.
                    m_flyMovement.TargetDirection = (m_flyMovement.TargetDirection + Vector3.right *
                        Mathf.Sign(transform.position.x - m_attackTarget.collider.bounds.center.x)).normalized;
                }

                // Attacks only when the aim point is within weapon range and the body already
                // points within 45 degrees of it; forward input is then zeroed.
                if (faceCheck.magnitude < m_Fly.EquippedMeleeWeapon.Range && Vector3.Angle(m_Fly.LookDirection, faceCheck.normalized) < 45.0f)
                {
                    m_Fly.Forward = (Character.ForwardDirection)Mathf.Sign(faceCheck.x);
                    Attack();
                    m_flyMovement.ForwardInput = 0.0f;
                }
                else
                {
                    // Forward input otherwise ramps up by 0.1 per frame to a cap of 1, so it takes
                    // ten frames from 0. The normalized x lies in [-1, 1], where sin keeps the
                    // sign of x, so the facing follows the horizontal direction, and x of 0 gives
                    // Left.
                    m_flyMovement.ForwardInput = Mathf.Min(m_flyMovement.ForwardInput + 0.1f, 1.0f);
                    if (Mathf.Sin(m_flyMovement.TargetDirection.x) > 0.0f)
                    {
                        m_Fly.Forward = Character.ForwardDirection.FORWARD_Right;
                    }
                    else
                    {
                        m_Fly.Forward = Character.ForwardDirection.FORWARD_Left;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// RotateTowards never turns past its target, so PI lets a swing lock onto a Fly target within
    /// one frame. Other targets use the difficulty rate.
    /// </summary>
    private float GetHomingValue()
    {
        if (m_attackTarget is Fly)
        {
            return Mathf.PI;
        }

        return m_homingFactor;
    }

    /// <summary>
    /// At swing start, aims the attack vector at the target and cancels the swing to AirIdle if the
    /// target is behind; with no target it returns to the idle behaviour. On returning to AirIdle
    /// straight from a post-swing, it chains a QuickAttack until the limit is reached.
    /// </summary>
    private void CharacterStatesMachine_StateChanged(CharacterStateMachine sender)
    {
        if (sender.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
        {
            if (HasTarget())
            {
                m_attackVector = (m_attackTarget.collider.bounds.center - m_Fly.transform.position).normalized;
                // A sign of x equal to minus the facing value means the target is behind. If the
                // facing casts to 1 and the target is to the left, the check is -1 == -1 and the
                // swing is cancelled.
                if (Mathf.Sign(m_attackVector.x) == (int)m_Fly.Forward * -1)
                {
                    m_Fly.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
                }
            }
            else
            {
                ResetState();
            }
        }
        else if (sender.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle)
        {
            if (sender.PreviousState == CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack)
            {
                // With a limit of 0, the check 0 < -1 fails, so no attacks are chained and the
                // count just resets.
                if (m_currentConsecutiveAttacks < m_maxConsecutiveAttacks - 1)
                {
                    m_currentConsecutiveAttacks++;
                    // Don't revert back to looking around, just try to attack again instantly for now
                    m_Fly.QuickAttack();
                }
                else
                {
                    m_currentConsecutiveAttacks = 0;
                }
            }
        }
    }

    // Call this when we switch to post attack
    private void Attack()
    {
        // Clearing the override lets the next post-swing recover upward again after a hit.
        m_Fly.MeleeAttack();
        m_hitCharacterOverride = false;
    }

    /// <summary>
    /// Flies in player one's faction ignore Fly targets. A non-null target switches the state to
    /// Chase, except during Init and Setup, where Setup itself picks Chase when it sees the target.
    /// </summary>
    public override void SetAttackTarget(Character a_target)
    {
        if (m_Fly.Faction == FactionManager.PlayerOneFaction && a_target is Fly)
        {
            return;
        }

        base.SetAttackTarget(a_target);
        if (a_target != null)
        {
            if (m_aiState != FlyAIState.AI_Init && m_aiState != FlyAIState.AI_Setup)
            {
                m_aiState = FlyAIState.AI_Chase;
            }
        }
    }
}
