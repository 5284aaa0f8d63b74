/*
 * Drives a flying enemy through a coroutine state machine that advances once per frame, and only
 * while the game state is active. Start applies astral emissive material values on astral levels
 * and launches the coroutine. Init subscribes to the character's StateChanged event, and OnDestroy
 * removes that subscription. Setup then picks chase, follow-leader or patrol. Patrol and
 * follow-leader steer FlyMovement and switch to chase once SearchForEnemies succeeds. Chase sets
 * direction and speed from the character's current combat state and casts a spell when the target
 * is close and in front.
 */
using UnityEngine;
using System.Collections;

public class AI_SpitFly : EnemyAI
{
    /// <summary>
    /// Emissive texture applied to the child "Renderer" material in Start, only on astral levels
    /// and only when assigned.
    /// </summary>
    public Texture m_astralEmissive;

    /// <summary>
    /// Written to FlyMovement.TargetSpeedMultiplier by ChasePlayer during the pre-swing,
    /// single-attack and post-swing character states respectively; the values are passed on
    /// unchanged, sign included.
    /// </summary>
    public float WindupSpeedMultiplier = -0.3f;
    public float AttackSpeedMultiplier = 2.5f;
    public float WinddownSpeedMultiplier = 1.5f;
    /// <summary>
    /// Added to the y of a Seasonal or OneWay surface found below and ahead during patrol to give
    /// the patrol altitude.
    /// </summary>
    public float HoverHeight = 20f;
    /// <summary>
    /// Patrol altitude goal, e.g. a ground hit at y = 5 with HoverHeight 20 gives 25; it keeps its
    /// last value until another tagged surface is hit.
    /// </summary>
    float m_targetHover = 20f;

    public enum FlyAIState
    {
        AI_Init,
        AI_Setup,
        AI_Patrol,
        AI_FollowLeader,
        AI_Chase
    };
    /// <summary>
    /// Reset to AI_Init in Start, so each run begins by subscribing to state changes.
    /// </summary>
    FlyAIState m_aiState;


    /// <summary>
    /// Captured by CharacterStatesMachine_StateChanged when the single attack begins; followed
    /// during the attack and reversed during the post-swing.
    /// </summary>
    Vector3 m_attackVector;

    FlyMovement m_flyMovement;
    SpitFly m_spitFly;

    protected override void Awake()
    {
        base.Awake();

        m_spitFly = m_character as SpitFly;
        // Both casts yield null if the base character or movement is of another type.
        m_flyMovement = m_movement as FlyMovement;
    }

    // Use this for initialization
    protected override void Start ()
    {
        base.Start();
        m_aiState = FlyAIState.AI_Init;

        if (m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
        {
            // Apply Astral Shader Properties
            transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
            // Emissive colour is copied from the material's own primary colour.
            transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
            transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
        }

        // The coroutine loops forever, ending only when Unity stops it with the object.
        StartCoroutine("StateMachine");
    }

    void OnDestroy()
    {
        // Removing a handler that was never added is harmless in C#, so this also covers a fly
        // destroyed before Init ran.
        if (m_spitFly != null && m_spitFly.StateMachine != null)
        {
            m_spitFly.StateMachine.StateChanged -= CharacterStatesMachine_StateChanged;
        }
    }

    IEnumerator StateMachine()
    {
        while (true)
        {
            // Outside the active state the loop still yields each frame, pausing the AI without
            // ending it.
            if (m_gameManager.State == GameManager.GameState.STATE_Active)
            {
                switch (m_aiState)
                {
                    case FlyAIState.AI_Init:
                        {
                            Init();
                            break;
                        }
                    case FlyAIState.AI_Setup:
                        {
                            Setup();
                            break;
                        }
                    case FlyAIState.AI_Patrol:
                        {
                            PatrolArea();
                            break;
                        }
                    case FlyAIState.AI_FollowLeader:
                        {
                            FollowLeader();
                            break;
                        }
                    case FlyAIState.AI_Chase:
                        {
                            ChasePlayer();
                            break;
                        }
                }
            }

            yield return null;
        }
    }

    void Init()
    {
        // Subscribed exactly once because the state moves on to Setup immediately after.
        m_spitFly.StateMachine.StateChanged += CharacterStatesMachine_StateChanged;
        m_aiState = FlyAIState.AI_Setup;
    }

    void Setup()
    {
        m_spitFly.Forward = Character.ForwardDirection.FORWARD_Left;
        // The enum's integer value serves as the horizontal sign here and in the raycasts below.
        m_flyMovement.ForwardInput = 1f * (int)m_spitFly.Forward;

        if (HasTarget())
        {
            m_aiState = FlyAIState.AI_Chase;
        }
        else
        {
            ResetState();
        }
    }

    void ResetState()
    {
        // Dropping the target first keeps chase from being re-entered on stale data.
        ClearTarget();
        if (m_spitFly.Leader != null)
        {
            m_aiState = FlyAIState.AI_FollowLeader;
        }
        else
        {
            m_aiState = FlyAIState.AI_Patrol;
        }
    }

    void PatrolArea()
    {
        // Patrol moves slowly at 0.3 of normal speed and 0.3 forward input.
        m_flyMovement.TargetSpeedMultiplier = 0.3f;

        m_flyMovement.TargetDirection = Vector3.right * (int)m_spitFly.Forward;
        m_flyMovement.ForwardInput = 0.3f;

        // A hit within 5 units straight ahead flips facing, and the direction and forward input
        // are recomputed with the new sign.
        if (Physics.Raycast(m_spitFly.transform.position, Vector3.right * (int)m_spitFly.Forward, 5f))
        {
            if (m_spitFly.Forward == Character.ForwardDirection.FORWARD_Right)
            {
                m_spitFly.Forward = Character.ForwardDirection.FORWARD_Left;
            }
            else
            {
                m_spitFly.Forward = Character.ForwardDirection.FORWARD_Right;
            }
            m_flyMovement.TargetDirection = Vector3.right * (int)m_spitFly.Forward;
            m_flyMovement.ForwardInput = m_flyMovement.ForwardInput * (int)m_spitFly.Forward;
        }

        RaycastHit hit;
        // The diagonal ray (down plus heading) looks at ground ahead; only surfaces tagged
        // Seasonal or OneWay change the hover goal.
        if( Physics.Raycast( m_spitFly.transform.position, Vector3.down + m_flyMovement.TargetDirection, out hit, Mathf.Infinity))
        {
            if( hit.transform.CompareTag("Seasonal") || hit.transform.CompareTag("OneWay"))
            {
                m_targetHover = hit.point.y + HoverHeight;
            }
        }
        // A 4-unit dead band: at y = 30 with a goal of 25 the gap is 5, the sign is positive, so
        // half a unit of downward is added before normalizing.
        if(Mathf.Abs(transform.position.y-m_targetHover) > 4.0f)
        {
            if(Mathf.Sign(transform.position.y-m_targetHover) == 1.0f)
            {
                m_flyMovement.TargetDirection += Vector3.down/2;
            }
            else
            {
                m_flyMovement.TargetDirection += Vector3.up/2;
            }
        }
        m_flyMovement.TargetDirection = m_flyMovement.TargetDirection.normalized;

        if (SearchForEnemies())
        {
            m_aiState = FlyAIState.AI_Chase;
        }
    }

    void FollowLeader()
    {
        // A leader whose collider is gone is forgotten and the fly falls back to patrol.
        if (m_spitFly.Leader == null || m_spitFly.Leader.collider == null)
        {
            m_spitFly.Leader = null;
            m_aiState = FlyAIState.AI_Patrol;
            return;
        }

        // Goal point sits above the leader's centre by 1.2 times its height, e.g. centre y 10 and
        // height 5 give 16.
        Vector3 pos = m_spitFly.Leader.collider.bounds.center + Vector3.up * m_spitFly.Leader.collider.bounds.size.y* 1.20f;
        Vector3 dir = pos - m_spitFly.collider.bounds.center;

        // pos.x equals the leader's centre x, so in effect the fly steers only while 4 or more
        // units from the goal and otherwise keeps its heading.
        if (dir.magnitude >= 4.0f || Mathf.Abs(m_spitFly.Leader.collider.bounds.center.x - pos.x) >= 4.0f)
        {
            // Turns gradually toward the goal at a rate of 3 × deltaTime per frame instead of
            // snapping.
            m_flyMovement.TargetDirection = Vector3.Slerp(m_flyMovement.TargetDirection.normalized, dir.normalized, Time.deltaTime * 3).normalized;
        }

        // Mathf.Sign returns 1 for zero, so a purely vertical heading faces as value 1.
        m_spitFly.Forward = (Character.ForwardDirection)Mathf.Sign(m_flyMovement.TargetDirection.x);

        if (SearchForEnemies())
        {
            m_aiState = FlyAIState.AI_Chase;
        }
    }

    void ChasePlayer()
    {
        if (!HasTarget())
        {
            ResetState();
        }
        else
        {
            // Movement during chase depends on which combat state the character is in.
            switch (m_spitFly.StateMachine.CurrentState)
            {
                case CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack:
                    {
                        m_flyMovement.TargetDirection = m_spitFly.LookDirection;
                        m_flyMovement.TargetSpeedMultiplier = WindupSpeedMultiplier;
                        break;
                    }
                case CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack:
                    {
                        m_flyMovement.TargetDirection = m_attackVector;
                        m_flyMovement.TargetSpeedMultiplier = AttackSpeedMultiplier;
                        break;
                    }
                case CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack:
                    {
                        m_flyMovement.TargetDirection = -m_attackVector;
                        m_flyMovement.TargetSpeedMultiplier = WinddownSpeedMultiplier;
                        break;
                    }
                case CharacterStateMachine.CharacterState.STATE_Hit:
                case CharacterStateMachine.CharacterState.STATE_Knockback:
                case CharacterStateMachine.CharacterState.STATE_KnockbackOnAss:
                case CharacterStateMachine.CharacterState.STATE_KnockbackRecover:
                    {
                        // While hit or knocked back the speed multiplier is zeroed and the
                        // direction left as it was.
                        m_flyMovement.TargetSpeedMultiplier = 0;
                        break;
                    }
                default:
                    {
                        // Update Move Direction
                        Vector3 targetDir = new Vector3(m_attackTarget.collider.bounds.center.x, m_attackTarget.collider.bounds.max.y, 0) - transform.position;
                        m_flyMovement.TargetDirection = targetDir.normalized;
                        // Within 3 units horizontally a unit push away from the target is added,
                        // e.g. fly x 10 and target x 12 push left, so it doesn't hover straight
                        // overhead.
                        if (Mathf.Abs(m_attackTarget.collider.bounds.center.x - transform.position.x) < 3f)
                        {
                            m_flyMovement.TargetDirection = (m_flyMovement.TargetDirection + Vector3.right * Mathf.Sign(transform.position.x - m_attackTarget.collider.bounds.center.x)).normalized;
                        }

                        // Attacks only when inside weapon range and within 45° of the look
                        // direction; returning skips the facing update below.
                        if (targetDir.magnitude < m_spitFly.EquippedMeleeWeapon.Range && Vector3.Angle(m_spitFly.LookDirection, targetDir.normalized) < 45f)
                        {
                            m_spitFly.Forward = (Character.ForwardDirection)Mathf.Sign(targetDir.x);

                            Attack();
                            m_flyMovement.ForwardInput = 0;
                            return;
                        }
                        else
                        {
                            // Forward input ramps up by 0.1 per frame to at most 1, so from 0 it
                            // takes 10 frames.
                            m_flyMovement.ForwardInput = Mathf.Min(m_flyMovement.ForwardInput + 0.1f, 1f);
                        }

                        // Face the direction most movement goes
                        if (Mathf.Sin(m_flyMovement.TargetDirection.x) > 0)
                        {
                            m_spitFly.Forward = Character.ForwardDirection.FORWARD_Right;
                        }
                        else
                        {
                            m_spitFly.Forward = Character.ForwardDirection.FORWARD_Left;
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Runs when the character's state changes; only the transition into the single attack matters.
    /// </summary>
    void CharacterStatesMachine_StateChanged(CharacterStateMachine sender)
    {
        if (sender.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
        {
            if (m_attackTarget != null && m_attackTarget.collider != null)
            {
                m_attackVector = (m_attackTarget.collider.bounds.center - m_spitFly.transform.position).normalized;
                // If the target lies behind the current facing, the attack is cancelled into air
                // idle.
                if (Mathf.Sign(m_attackVector.x) == (int)m_spitFly.Forward * -1)
                {
                    m_spitFly.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
                }
            }
            else
            {
                // A target lost at attack start returns the AI to follow or patrol.
                ResetState();
            }
        }
    }

    void Attack()
    {
        if (HasTarget())
        {
            // Aims from the spit cast point to the target's centre, passed through
            // DravalixMath.ZeroZ and normalized.
            m_spitFly.CastSpell(Vector3.Normalize(DravalixMath.ZeroZ(m_attackTarget.collider.bounds.center - m_spitFly.m_spitCastPoint.transform.position)));
        }
    }

    public override void SetAttackTarget(Character a_target)
    {
        base.SetAttackTarget(a_target);

        // During Init and Setup the state is left alone so the event subscription isn't skipped;
        // Setup checks HasTarget itself.
        if (a_target != null && m_aiState != FlyAIState.AI_Init && m_aiState != FlyAIState.AI_Setup)
        {
            m_aiState = FlyAIState.AI_Chase;
        }
    }
}
