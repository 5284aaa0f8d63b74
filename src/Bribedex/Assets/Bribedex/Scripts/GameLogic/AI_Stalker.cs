/*
 * Drives a Stalker enemy through a small state machine that advances once per frame from Update,
 * but only while CanAct allows. Start puts it in Init and applies a difficulty tier once, which
 * can recolour the model and raise speed, damage and dash count. Setup connects the PathAgent to
 * this character's movement and the current module's waypoints, then picks Chase, Patrol or
 * FollowLeader. Patrol walks slowly and turns at walls, drops and hazards until SearchForEnemies
 * finds someone. Chase picks a melee attack, a dash attack or rate-limited pathfinding, and
 * Fighting can chain reverse dashes before going back to Chase.
 */
using System;
using UnityEngine;

public class AI_Stalker : EnemyAI
{	
    /// <summary>
    /// Init and Setup each hand off to another state on their first acting frame, so only the later
    /// four states persist.
    /// </summary>
    public enum StalkerAIState
    {
        AI_Init = 0,
        AI_Setup,
        AI_Patrol,
        AI_FollowLeader,
        AI_Chase,
        AI_Fighting
    }

    private Stalker m_stalker;

    private StalkerAIState m_aiState;
    public StalkerAIState AIState { get { return m_aiState; } }

    private PathAgent m_PathAgent = new PathAgent();

    /// <summary>
    /// Scales the patrol forward input, so patrol input is 0.15 toward the current facing, where
    /// full input is 1.
    /// </summary>
    public float InPatrolMovespeedMultiplier = 0.15f;
    /// <summary>
    /// ThrowChance and DashAttackChance share one roll per Chase frame. With both at 0.3, a roll up
    /// to 0.3 can melee if the target is in range, and a roll up to 0.6 can dash. Tiers 0 to 4 set
    /// ThrowChance to 0, which leaves almost only the dash window of 0 to 0.3.
    /// </summary>
    public float ThrowChance = 0.3f;
    public float DashAttackChance = 0.3f;

    public float MagnetRange;

    /// <summary>
    /// Jump height used by StuckBehindCharacter to hop over a blocking non-enemy.
    /// </summary>
    private float JumpOverAllyHeight = 50f;

    /// <summary>
    /// Grounded state from the previous Chase frame; Pathfind compares it with the current one to
    /// detect a landing.
    /// </summary>
    private bool m_prevGrounded = false;
    /// <summary>
    /// Seconds spent grounded since the last path request; it is reset while airborne and on every
    /// new request.
    /// </summary>
    private float m_Pathcounter = 0.0f;
    private int m_consecutiveDashes = 0;
    /// <summary>
    /// Fighting dashes again only while m_consecutiveDashes is below this value minus one. A value
    /// of 1 allows a single dash, and the hard tier's 2 allows two.
    /// </summary>
    private int m_maxConsecutiveDashes = 1;

    private Color m_mediumColor = new Color(0.4000000f, 0.003921569f, 0.64705884f);
    private Color m_mediumColor2 = new Color(0.10980392f, 0.98039216f, 0.36862746f);
    private Color m_hardColor = new Color(0.91764706f, 0.20784314f, 0.000000f);
    private Color m_hardColor2 = new Color(0.40392157f, 0.25882354f, 0.105882354f);

    public Texture m_astralEmissive;

    /// <summary>
    /// Extra renderers that get the tier's _SecondColor.
    /// </summary>
    public GameObject[] m_dooDads;

    protected override void Awake()
    {
        base.Awake();
        // The rest of the class reads Stalker-only members through this field; the "as" cast
        // yields null if the character is not a Stalker.
        m_stalker = m_character as Stalker;
    }

    protected override void Start()
    {
        base.Start();
        m_aiState = StalkerAIState.AI_Init;
        SetupDifficulty();
    }

    void SetupDifficulty()
    {
        // Tiers 0 to 4 only disable melee throws, tiers 5 and 6 are medium, tiers 7 to 9 are hard,
        // and any other value leaves the defaults.
        switch (m_stalker.DifficultyLevel)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                ThrowChance = 0.0f;
                break;
            case 5:
            case 6:
                transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_mediumColor);

                if (m_dooDads != null)
                {
                    foreach (var e in m_dooDads)
                    {
                        e.renderer.material.SetColor("_SecondColor", m_mediumColor2);
                    }
                }

                // Flat increase added once to the base move speed.
                m_movement.m_moveSpeed += 5;
                m_stalker.EquippedMeleeWeapon.m_damage = 75;
                break;
            case 7:
            case 8:
            case 9:
                transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_hardColor);

                foreach (var e in m_dooDads)
                {
                    e.renderer.material.SetColor("_SecondColor", m_hardColor2);
                }

                m_stalker.EquippedMeleeWeapon.m_followUpTime = 0.3f;
                // Cuts the wind-up by 20%, so for example 0.5 s becomes 0.4 s.
                m_stalker.EquippedMeleeWeapon.m_windUpTime *= 0.8f;
                m_maxConsecutiveDashes = 2;
                m_movement.m_moveSpeed += 10;
                m_stalker.EquippedMeleeWeapon.m_damage = 75;
                m_stalker.EquippedSpell.m_spellDamage += 25;

                break;
            default:
                break;
        }
        // The emission colour is copied from _PrimaryColor, so it picks up the tier tint set
        // above.
        if (m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
        {
            transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
            transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
            transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (CanAct())
        {
            switch (m_aiState)
            {
                case StalkerAIState.AI_Init:
                    {
                        Init();
                        break;
                    }
                case StalkerAIState.AI_Setup:
                    {
                        Setup();
                        break;
                    }
                case StalkerAIState.AI_FollowLeader:
                    {
                        FollowLeader();
                        break;
                    }
                case StalkerAIState.AI_Patrol:
                    {
                        PatrolArea();
                        break;
                    }
                case StalkerAIState.AI_Chase:
                    {
                        ChaseTarget();
                        break;
                    }
                case StalkerAIState.AI_Fighting:
                    {
                        Fighting();
                        break;
                    }
            }
        }
    }

    private void Init()
    {
        m_aiState = StalkerAIState.AI_Setup;
    }

    private void Setup()
    {
        // Must run before any Chase frame, because Pathfind and TargetIsWalkable depend on this
        // agent. The waypoints are taken from the module that is current when Setup runs.
        m_PathAgent.Movement = m_movement;
        m_PathAgent.Character = m_character;
        m_PathAgent.Waypoints = m_gameManager.Level.CurrentModule.Waypoints;
        // StuckBehindCharacter later overwrites this with JumpOverAllyHeight.
        m_movement.m_jumpHeight = m_movement.m_jumpBoostModifier;

        if (m_attackTarget != null)
        {
            m_aiState = StalkerAIState.AI_Chase;
        }
        else
        {
            ResetState();
        }
    }

    private void FollowLeader()
    {

    }

    private void PatrolArea()
    {
        // Forward cast to int acts as +1 or -1 here, so patrol input is ±0.15.
        m_movement.ForwardInput = InPatrolMovespeedMultiplier * (int)m_character.Forward;

        if (SearchForEnemies())
        {
            m_aiState = StalkerAIState.AI_Chase;
        }
        else
        {
            RaycastHit hit = new RaycastHit();

            // Probes 1.5 units ahead. If the way is blocked, the stalker turns around when the
            // blocker is not a character or enemy collider, or when 7.5 units behind is clear.
            // Otherwise it stands still, for example when wedged between an ally and a drop.
            if (!PatrolDirectionIsViable(ref hit, new Vector3((int)m_character.Forward, 0), 1.5f))
            {
                if (hit.transform == null || (!hit.transform.CompareTag("EnemyCollider") && !hit.transform.GetComponent<Character>()) || PatrolDirectionIsViable(ref hit, new Vector3(-1 * (int)m_character.Forward, 0), 7.5f))
                {
                    if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Left;
                    }
                    else
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Right;
                    }
                    // Full input on the turning frame; the next patrol frame applies the
                    // multiplier again.
                    m_movement.ForwardInput = (int)m_character.Forward;
                }
                else
                {
                    m_movement.ForwardInput = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// A direction is viable when the forward ray hits nothing, or only a DynamicObject, within
    /// a_distance. A downward ray from that far point must also find ground within 3.5 plus half
    /// the collider height (4.5 for a height of 2), and that ground must not be Hazardous. The
    /// forward hit is written into a_hitInfo for the caller.
    /// </summary>
    private bool PatrolDirectionIsViable(ref RaycastHit a_hitInfo, Vector3 a_direction, float a_distance)
    {
        RaycastHit groundHit;
        return (!Physics.Raycast(collider.bounds.center, a_direction, out a_hitInfo, a_distance, Layer.PatrolLineOfSightMask) || a_hitInfo.transform.CompareTag("DynamicObject")) &&
                Physics.Raycast(collider.bounds.center + a_direction * a_distance, Vector3.down, out groundHit, 3.5f + (collider.bounds.max.y - collider.bounds.min.y) / 2.0f, Layer.PatrolLineOfSightMask) &&
                !groundHit.transform.CompareTag("Hazardous");
    }

    private void ChaseTarget()
    {
        if (!HasTarget())
        {
            ResetState();
            return;
        }

        if (!m_movement.Controller.isGrounded)
        {
            // Records airborne even on frames that return early while in combat, so the next
            // grounded frame still counts as a landing in Pathfind.
            m_prevGrounded = m_movement.Controller.isGrounded;
        }

        // Don't start a new attack when we've already started one
        if (m_character.StateMachine.IsInCombat)
        {
            return;
        }

        // Faces the target by the sign of the x offset; Mathf.Sign gives +1 for an offset of
        // exactly 0.
        m_character.Forward = (Character.ForwardDirection)Mathf.Sign((m_attackTarget.transform.position - transform.position).x);

        float dist = Vector3.Distance(transform.position, m_attackTarget.transform.position);
        float r = UnityEngine.Random.Range(0.0f, 1.0f);
        // Melee needs the target within weapon range, a roll within ThrowChance, and no blocker on
        // MageLineOfEffectMask between the collider centres.
        if (dist <= m_character.EquippedMeleeWeapon.Range && r <= ThrowChance &&
            !Physics.Linecast(collider.bounds.center, m_attackTarget.collider.bounds.center, Layer.MageLineOfEffectMask)) 
        {
            if (!m_character.StateMachine.IsInCombat)
            {
                Attack();
                m_movement.ForwardInput = 0.0f;
            }
            m_PathAgent.ClearPath();
        }
        else if (dist <= m_character.GetTotalDashLength() * 0.7f && m_stalker.CharacterMovement.Controller.isGrounded && m_attackTarget.CharacterMovement.Controller.isGrounded && r <= ThrowChance + DashAttackChance && TargetIsWalkable())
        {
            if (!m_character.StateMachine.IsInCombat)
            {
                m_PathAgent.ClearPath();
                DashAttack();
            }
        }
        else
        {
            Pathfind();
        }

        m_prevGrounded = m_movement.Controller.isGrounded;
    }

    private bool TargetIsWalkable()
    {
        m_PathAgent.SetTarget(m_attackTarget.transform.position);
        return m_PathAgent.PathIsWalkable();
    }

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

        // Requests a new path on landing, when no path exists, or after more than 1 s grounded.
        // Input stops on that frame, and the path is followed on later frames unless the stalker
        // is knocked back.
        if (((!m_prevGrounded && m_movement.Controller.isGrounded) || !m_PathAgent.HasPath || m_Pathcounter > 1.0f)) // rate limit pathfinding
        {
            m_PathAgent.SetTarget(m_attackTarget.transform.position);
            m_Pathcounter = 0.0f;
            m_movement.ForwardInput = 0.0f;
        }
        else if (!m_character.StateMachine.IsBeingKnockedBack)
        {
            m_PathAgent.ExecutePath();
        }

    }

    private void Attack()
    {
        if (!m_character.StateMachine.IsInCombat)
        {
            m_character.MeleeAttack();
            // Melee keeps the state in Chase, and the IsInCombat check at the top of ChaseTarget
            // holds off new attacks until the swing ends.
            m_aiState = StalkerAIState.AI_Chase;
        }
    }

    private void DashAttack()
    {
        m_stalker.DashAttack();
        // Fighting waits for this dash's combat state to end before deciding what to do next.
        m_aiState = StalkerAIState.AI_Fighting;
    }

    private void Fighting()
    {
        if (!m_stalker.StateMachine.IsInCombat)
        {
            if (m_consecutiveDashes < m_maxConsecutiveDashes - 1 && m_stalker.CharacterMovement.Controller.isGrounded)
            {
                // Flips the facing so the chained dash goes back the way it came.
                m_character.Forward = (Character.ForwardDirection)((int)m_character.Forward * -1);
                ++m_consecutiveDashes;
                DashAttack();
            }
            else
            {
                m_aiState = StalkerAIState.AI_Chase;
                m_consecutiveDashes = 0;
            }
        }
    }

    private void ResetState()
    {
        // A character with a leader follows it; otherwise it patrols.
        if (m_character.Leader != null)
        {
            m_aiState = StalkerAIState.AI_FollowLeader;
        }
        else
        {
            m_aiState = StalkerAIState.AI_Patrol;
        }
    }

    public override void SetAttackTarget(Character a_target)
    {
        base.SetAttackTarget(a_target);
        // Init and Setup are left alone so that Setup still wires the PathAgent, and Setup itself
        // then chooses Chase because a target is set.
        if (a_target != null && m_aiState != StalkerAIState.AI_Init && m_aiState != StalkerAIState.AI_Setup)
        {
            m_aiState = StalkerAIState.AI_Chase;
        }
    }

    public override void StuckBehindCharacter(Character a_character)
    {
        base.StuckBehindCharacter(a_character);

        // Enemies become the attack target. Any other blocker is jumped over with height
        // JumpOverAllyHeight and forward input 25 times the facing.
        if (FactionManager.IsEnemy(m_stalker, a_character))
        {
            SetAttackTarget(a_character);
        }
        else
        {
            if (a_character is Worm)
            {
                m_movement.m_jumpHeight = JumpOverAllyHeight;
                m_movement.ForwardInput = 25 * (int)m_character.Forward;
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
            }
            else
            {
                m_movement.m_jumpHeight = JumpOverAllyHeight;
                m_movement.ForwardInput = 25 * (int)m_character.Forward;
                m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
            }
        }
    }
}
