/*
 * Drives a brute enemy as a per-frame state machine: Update runs the handler for the current
 * BruteAIState only while CanAct allows it, and each handler moves the brute or starts an attack
 * and picks the next state. Start applies the difficulty settings and sets AI_Init. Init waits for
 * the Brute component, then Setup wires the PathAgent, builds the territory box and the walkable
 * waypoint list, and hands off to chase or patrol. ChaseTarget makes the combat choices by random
 * per-frame rolls against distance bands. The attack states wait for the character state machine
 * to return to idle, and berserk bursts schedule extra attacks with Invoke.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AI_Brute : EnemyAI
{
    public enum BruteAIState 
    {
        AI_Init,
        AI_Setup, 
        AI_Patrol, 
        AI_FollowLeader, 
        AI_Chase,
        AI_EngageWalkToMelee,
        AI_ThrowBarrel, 
        AI_Melee,
        AI_Shockwave,
    }

    /// <summary>
    /// Current AI state; OnTakeDamage and SetAttackTarget jump it to AI_Chase except while it is
    /// still AI_Init or AI_Setup.
    /// </summary>
    private BruteAIState m_aiState;
    
    private Brute m_brute = null;

    public GameObject m_dooDad;
    public Texture m_astralEmissive;

    public float EngagementRange = 20.0f;
    public float EngagementRangeY = 8.0f;
    public float ThrowOnlyHeight = 6.0f;
    public float InPatrolMovespeedMultiplier = 0.3f;
    public float ShockwaveRange = 0.0f;
    public bool CanBerserk = false;
    public int BerserkCheckHPAmount = 0;
    public float BerserkChance = 0.0f;
    /// <summary>
    /// True while a berserk burst is scheduled; ThrowAttack then turns the brute toward the target
    /// itself, because the Invoke calls run outside ChaseTarget's facing step.
    /// TurnOffBerserkingBool or OnDestroy clears it.
    /// </summary>
    private bool m_isBerserking = false;
    public int MinBerserkAttacks = 1;
    public int MaxBerserkAttacks = 4;

    /// <summary>
    /// These chances are per-second rates: ChaseTarget multiplies them by Time.deltaTime and
    /// compares them with one roll in [0,1]. Each later option's threshold adds the earlier ones,
    /// so all options in a band share that single roll.
    /// </summary>
    public float InEngagementShockwaveChance = 0.0f;
    public float InEngagementThrowChance = 0.0f;
    public float InEngagementThrowOnlyChance = 0.0f;
    public float InMeleeRangeMeleeChance = 0.0f;
    public float InMeleeRangeShockwaveChance = 0.0f;
    public float InMeleeRangeThrowChance = 0.0f;
    /// <summary>
    /// Grounded flag from the previous ChaseTarget frame; false followed by true marks a landing,
    /// which refreshes the walkable nodes and forces a repath.
    /// </summary>
    private bool m_prevGrounded;

    private PathAgent m_PathAgent = new PathAgent();
    /// <summary>
    /// Seconds since the last path request; Pathfind requests again once this passes 1.
    /// </summary>
    private float m_Pathcounter = 0f;

    /// <summary>
    /// Health level at which the next berserk roll happens. It starts at total max health minus
    /// BerserkCheckHPAmount and drops by that amount after each roll, so 1000 and 250 give rolls at
    /// 750, 500 and 250.
    /// </summary>
    private int m_healthThreshold = 0;

    private Color m_hardColor = new Color(0.09803922f, 0.4627451f, 0.12941177f);

    /// <summary>
    /// Waypoints reachable on foot from the waypoint nearest the brute, refreshed in Setup and on
    /// landing; the engagement shockwave only fires when the target stands near one of them.
    /// </summary>
    private List<Waypoint> m_walkableNodes;

    public bool IsBerserking { get { return m_isBerserking; } set { m_isBerserking = value; } }

    protected override void Awake()
    {
        base.Awake();
        // The cast yields null when the character is not a Brute; Init then retries with
        // GetComponent.
        m_brute = m_character as Brute;
        m_walkableNodes = new List<Waypoint>();
    }

    protected override void Start() 
    {
        base.Start();
        m_aiState = BruteAIState.AI_Init;

        SetupDifficulty();
    }

    /// <summary>
    /// Levels 1 to 6 turn berserking and the dual shockwave off. Levels 7 to 9 turn both on and,
    /// only when m_dooDad is assigned, also show it, tint the body and raise melee and spell
    /// damage. Any other level keeps the inspector values.
    /// </summary>
    void SetupDifficulty()
    {
        switch (m_brute.DifficultyLevel)
        {
            case 1:
            case 2:
            case 3:
                CanBerserk = false;
                m_brute.DualShockwave = false;
                break;
            case 4:
            case 5:
            case 6:
                CanBerserk = false;
                m_brute.DualShockwave = false;
                break;
            case 7:
            case 8:
            case 9:
                if (m_dooDad != null)
                {
                    m_dooDad.SetActive(true);

                    transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_hardColor);

                    m_brute.EquippedMeleeWeapon.m_damage = 150;

                    m_brute.EquippedSpell.m_spellDamage = 100;
                }
                CanBerserk = true;
                m_brute.DualShockwave = true;
                break; 
            default:
                break;
        }

        // This runs after the difficulty tint, so on astral levels the emissive color copies the
        // primary color as set by then, which is green for a hard brute with m_dooDad assigned.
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

        // While CanAct is false no handler runs and the state is left unchanged.
        if (CanAct())
        {
            switch (m_aiState)
            {
                case BruteAIState.AI_Init:
                    Init();
                    break;
                case BruteAIState.AI_Setup:
                    Setup(); 
                    break;
                case BruteAIState.AI_FollowLeader:
                    if (m_brute)
                    {
                        FollowLeader();
                    }
                    break;
                case BruteAIState.AI_Patrol:
                    if (m_brute)
                    {
                        PatrolArea();
                    }
                    break;
                case BruteAIState.AI_Chase:
                    if (m_brute)
                    {
                        ChaseTarget();
                    }
                    break;
                case BruteAIState.AI_EngageWalkToMelee:
                    if (m_brute)
                    {
                        MoveIntoMelee();
                    }
                    break;
                case BruteAIState.AI_ThrowBarrel:
                    if (m_brute)
                    {
                        ThrowingBarrel();
                    }
                    break;
                case BruteAIState.AI_Shockwave:
                    if(m_brute)
                    {
                        Shockwave();
                    }
                    break;
                case BruteAIState.AI_Melee:
                    if(m_brute)
                    {
                        Melee();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Runs every frame until a Brute is found. The berserk threshold is fixed here, once, from
    /// GetTotalMaxHealth.
    /// </summary>
    private void Init()
    {
        if (m_brute == null)
        {
            m_brute = GetComponent<Brute>();
        }
        else
        {
            m_aiState = BruteAIState.AI_Setup;
            m_healthThreshold = m_brute.GetTotalMaxHealth() - BerserkCheckHPAmount;
        }
    }

    private void Setup() 
    {
        m_PathAgent.Movement = m_movement;
        m_PathAgent.Character = m_brute;
        m_PathAgent.Waypoints = m_gameManager.Level.CurrentModule.Waypoints;

        //Jump height is a multiple of our jump boost. A better set up would be to give them a third button press allowance for full jump height
        //but that might not be economical
        m_movement.m_jumpHeight = m_movement.m_jumpBoostModifier;

        if (m_attackTarget != null) 
        {
            m_aiState = BruteAIState.AI_Chase;
        }
        else
        {
            ResetState();
        }

        // Pathfind reads the Territory collider's bounds, so the box is sized here in the same
        // call, before the next Update can run ChaseTarget.
        MarkTerritory();
        FindWalkableNodes();
    }    

    /// <summary>
    /// ThrowingBarrel, Melee and Shockwave hold the brute still while the attack plays, and only
    /// return control to ChaseTarget once the character state machine is idle again.
    /// </summary>
    private void ThrowingBarrel()
    {
        m_movement.ForwardInput = 0.0f;
        if(m_brute.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle)
        {
            m_aiState = BruteAIState.AI_Chase;
        }
    }

    private void Melee()
    {
        m_movement.ForwardInput = 0.0f;
        if(m_brute.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle)
        {
            m_aiState = BruteAIState.AI_Chase;
        }
    }

    private void Shockwave()
    {
        m_movement.ForwardInput = 0.0f;
        if(m_brute.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle)
        {
            m_aiState = BruteAIState.AI_Chase;
        }
    }

    private void FollowLeader() 
    {

    }

    /// <summary>
    /// Walks in the facing direction at InPatrolMovespeedMultiplier of full input until
    /// SearchForEnemies finds a target. If the way ahead is blocked or unsafe within 2.5 units, it
    /// turns around. It stands still instead when the blocker is another enemy or character and the
    /// way back is not clear for 7.5 units.
    /// </summary>
    private void PatrolArea() 
    {
        m_movement.ForwardInput = InPatrolMovespeedMultiplier * (int)m_brute.Forward;

        if (SearchForEnemies()) 
        {
            m_aiState = BruteAIState.AI_Chase;
        }
        else 
        {
            RaycastHit hit = new RaycastHit();

            if(!(PatrolDirectionIsViable(ref hit, new Vector3((int)m_character.Forward, 0.0f), 2.5f)))
            {
                // && binds before ||, so it turns when nothing was hit (a ledge or a hazard), when
                // the hit is neither an EnemyCollider nor a Character, or when the reverse
                // direction is viable.
                if(!hit.transform || (!hit.transform.CompareTag("EnemyCollider") && !hit.transform.GetComponent<Character>() || PatrolDirectionIsViable(ref hit, new Vector3(-1 * (int)m_character.Forward, 0.0f), 7.5f)))
                {
                    if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Left;
                    }
                    else
                    {
                        m_character.Forward = Character.ForwardDirection.FORWARD_Right;
                    }
                
                    // Full input for this frame only; the next PatrolArea call scales it by the
                    // patrol multiplier again.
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
    /// Returns false when a Hazardous object lies within 7 units ahead, or when a 1.5-radius sphere
    /// cast over a_distance hits anything not tagged DynamicObject. It also returns false when a
    /// downward ray from the point a_distance ahead finds no ground, or hazardous ground, within
    /// 3.5 units below the collider's bottom.
    /// </summary>
    private bool PatrolDirectionIsViable(ref RaycastHit a_hitInfo, Vector3 a_direction, float a_distance)
    {
        RaycastHit hit;
        if (Physics.Raycast(collider.bounds.center, a_direction, out hit, 7.0f, Layer.PatrolLineOfSightMask))
        {
            if (hit.transform.CompareTag("Hazardous"))
            {
                // Fills a_hitInfo so the caller can see what lies ahead, even though the hazard
                // alone decides the result.
                Physics.SphereCast(collider.bounds.center, 1.5f, a_direction, out a_hitInfo, a_distance, Layer.PatrolLineOfSightMask);

                return false;
            }
        }

        if (Physics.SphereCast(collider.bounds.center, 1.5f, a_direction, out a_hitInfo, a_distance, Layer.PatrolLineOfSightMask)
            && !a_hitInfo.transform.CompareTag("DynamicObject") 
            || !(Physics.Raycast(collider.bounds.center + a_direction * a_distance, Vector3.down, out hit, 3.5f + (collider.bounds.max.y - collider.bounds.min.y) / 2.0f, Layer.PatrolLineOfSightMask) 
            && !hit.transform.CompareTag("Hazardous")))
        {
            return false;
        }
        return true;
    }

    private void MoveIntoMelee()
    {

    }

    /// <summary>
    /// Drops back to patrol or following when HasTarget fails, and while airborne only follows the
    /// path. Otherwise it faces the target and checks, in order, the berserk threshold, two melee
    /// bands, the engagement range and finally pathfinding. Only the first matching branch acts in
    /// a frame.
    /// </summary>
    private void ChaseTarget() 
    {
        if (!HasTarget()) 
        {
            ResetState();
            return;
        }

        if (!m_movement.Controller.isGrounded) {
            Pathfind();
            // Stored so the next call can detect the landing frame.
            m_prevGrounded = m_movement.Controller.isGrounded;
            return;
        }

        if (!m_prevGrounded && m_movement.Controller.isGrounded)
        {
            FindWalkableNodes();
        }

        // Mid-attack or knocked back: facing, input and the grounded record are left as they are.
        if(m_brute.StateMachine.IsInCombat || m_brute.StateMachine.IsBeingKnockedBack)
        {
            return;
        } 
        // Mathf.Sign gives +1 or -1 (+1 at zero difference), cast straight to ForwardDirection,
        // the same ±1 mapping that PatrolArea uses when it casts Forward to int.
        m_brute.Forward = (Character.ForwardDirection)((int)Mathf.Sign(m_attackTarget.transform.position.x - (transform.position.x)));


        // Vector3.Distance is the straight-line distance including height, not only the x gap.
        float horizontalDistanceToAttackTarget = Vector3.Distance(transform.position, m_attackTarget.transform.position);
        float verticalDistanceToAttackTarget = Mathf.Abs(transform.position.y - m_attackTarget.transform.position.y);

        m_movement.ForwardInput = 0;
        // A matching berserk check uses up the whole frame even when the roll fails. The threshold
        // drops one step per frame, so a big hit past several thresholds gives one roll per frame
        // until it catches up.
        if (m_brute.CurrentHealth <= m_healthThreshold)
        {
            float berserkChanceCheck = UnityEngine.Random.Range(0.0f, 1.0f);
            if (berserkChanceCheck <= BerserkChance)
            {
                // Integer Random.Range excludes its maximum, hence +1: the defaults 1 and 4 give 1
                // to 4 attacks.
                int amountOfAttacks = UnityEngine.Random.Range(MinBerserkAttacks, MaxBerserkAttacks + 1);
                BerserkAttack(amountOfAttacks);
            }

            m_healthThreshold -= BerserkCheckHPAmount;
        }
        else if (horizontalDistanceToAttackTarget <= m_brute.EquippedMeleeWeapon.Range && verticalDistanceToAttackTarget <= ThrowOnlyHeight)
        {
            if (!m_brute.StateMachine.IsInCombat)
            {
                // Close band with a height gap up to ThrowOnlyHeight. With shockwave 1 and melee 2
                // per second at deltaTime 0.02, the thresholds are 0.02 and 0.06, so a roll of
                // 0.05 melees and anything above 0.06 does nothing this frame.
                float inMeleeRangeChoice = UnityEngine.Random.Range(0.0f, 1.0f);
                if (inMeleeRangeChoice <= InMeleeRangeShockwaveChance * Time.deltaTime)
                {
                    m_movement.ForwardInput = 0;
                    ShockwaveAttack();
                }
                else if (inMeleeRangeChoice <= (InMeleeRangeShockwaveChance + InMeleeRangeMeleeChance) * Time.deltaTime)
                {
                    m_movement.ForwardInput = 0;
                    m_brute.MeleeAttackTwo();
                    m_aiState = BruteAIState.AI_Melee;
                }
            }
            // Clears the current path while the brute fights in place.
            m_PathAgent.ClearPath();
        }
        else if (horizontalDistanceToAttackTarget <= m_brute.EquippedMeleeWeapon.Range && verticalDistanceToAttackTarget <= m_brute.EquippedMeleeWeapon.Range)
        {
            if (!m_brute.StateMachine.IsInCombat)
            {
                // Reached only when the height gap is above ThrowOnlyHeight but within weapon
                // range: melee or throw, never shockwave.
                float inMeleeRangeChoice = UnityEngine.Random.Range(0.0f, 1.0f);
                if (inMeleeRangeChoice <= InMeleeRangeMeleeChance * Time.deltaTime)
                {
                    m_movement.ForwardInput = 0;
                    m_brute.MeleeAttackTwo();
                    m_aiState = BruteAIState.AI_Melee;
                }
                else if (inMeleeRangeChoice <= (InMeleeRangeThrowChance + InMeleeRangeMeleeChance) * Time.deltaTime)
                {
                    ThrowAttack();
                }
            }
            m_PathAgent.ClearPath();
        }
        else if (horizontalDistanceToAttackTarget <= EngagementRange) 
        {
            float inEngagementRangeChoice = UnityEngine.Random.Range(0.0f, 1.0f);
            m_movement.ForwardInput = 0;

            // Shockwave only if the waypoint nearest the target is within 5 units of it and is in
            // m_walkableNodes, meaning ground connected to the brute's. Otherwise the same roll
            // falls through to the throw threshold.
            if (inEngagementRangeChoice <= InEngagementShockwaveChance * Time.deltaTime)
            {
                    Waypoint walkableNode = Pathfinding.FindNearestWaypoint(m_gameManager.Level.CurrentModule.Waypoints, m_attackTarget.transform.position);
                    if (Vector3.Distance(m_attackTarget.transform.position, walkableNode.transform.position) < 5.0f && m_walkableNodes.Contains(walkableNode))
                    {
                        ShockwaveAttack();
                    }
                    else if (inEngagementRangeChoice <= (InEngagementShockwaveChance + InEngagementThrowChance) * Time.deltaTime)
                    {
                        ThrowAttack();
                    }
            }
            else if (inEngagementRangeChoice <= (InEngagementShockwaveChance + InEngagementThrowChance) * Time.deltaTime)
            {
                ThrowAttack();
            }
            m_PathAgent.ClearPath();
        }
        else 
        {
            // Beyond engagement range: close in along the path.
            Pathfind();
        }
        m_prevGrounded = m_movement.Controller.isGrounded;
    }

    private void FindWalkableNodes()
    {
        // Cleared first so nodes from a previous platform do not remain after a landing.
        m_walkableNodes.Clear();
        m_walkableNodes.AddRange(Pathfinding.FindWalkablePoints(Pathfinding.FindNearestWaypoint(m_gameManager.Level.CurrentModule.Waypoints, transform.position)));
    }

    /// <summary>
    /// Starts the brute's MeleeAttack and waits in AI_Shockwave; during knockback nothing happens
    /// and the state stays.
    /// </summary>
    private void ShockwaveAttack()
    {
        if(!m_brute.StateMachine.IsBeingKnockedBack)
        {
            m_brute.MeleeAttack();
            m_aiState = BruteAIState.AI_Shockwave;
            m_movement.ForwardInput = 0.0f;
        }
    }

    private void ThrowAttack()
    {
        if(!m_brute.StateMachine.IsBeingKnockedBack)
        {
            if (!HasTarget())
            {
                ResetState();
                return;
            }

            if(m_isBerserking)
            {
                if(m_brute.transform.position.x <= m_attackTarget.transform.position.x)
                {
                    m_brute.Forward = Character.ForwardDirection.FORWARD_Right;
                }
                else
                {
                    m_brute.Forward = Character.ForwardDirection.FORWARD_Left;
                }
            }

            RaycastHit hit;

            // A blocked line of effect skips the throw and leaves the state unchanged.
            if (Physics.Linecast(collider.bounds.center, m_attackTarget.collider.bounds.center, out hit, Layer.MageLineOfEffectMask))
            {
                return;
            }

            // Aims from the cast point to the centre of the target's collider.
            Vector3 spellProjectionDirection = (m_attackTarget.collider.bounds.center - m_brute.m_castPoint.position).normalized;
            m_brute.BeginSpellCast(spellProjectionDirection);
            m_movement.ForwardInput = 0;
            m_aiState = BruteAIState.AI_ThrowBarrel;
        }
    }

    /// <summary>
    /// Schedules a_attacks attacks one weapon cycle (wind-up plus swing plus follow-up) apart with
    /// Invoke, then TurnOffBerserkingBool after the last. The first is always a throw, and each
    /// later one is a shockwave or a throw by a 0-or-1 roll from the previous iteration. With 3
    /// attacks and a 1.2 second cycle they fire at 0, 1.2 and 2.4, and berserk ends at 3.6.
    /// </summary>
    private void BerserkAttack(int a_attacks)
    {
        if(CanBerserk)
        {
            m_isBerserking = true;
            int numTries = 0;
            string method = "ShockwaveAttack";

            for (int i = 0; i < a_attacks; i++)
            {
                if (numTries == 1)
                {
                    method = "ShockwaveAttack";
                }
                else
                {
                    method = "ThrowAttack";
                }

                numTries = UnityEngine.Random.Range(0, 2);

                if(m_isBerserking)
                {
                    Invoke(method, (m_brute.EquippedMeleeWeapon.SwingTime + m_brute.EquippedMeleeWeapon.WindUpTime + m_brute.EquippedMeleeWeapon.FollowUpTime) * i);
                }
            }
            Invoke("TurnOffBerserkingBool", (m_brute.EquippedMeleeWeapon.SwingTime + m_brute.EquippedMeleeWeapon.WindUpTime + m_brute.EquippedMeleeWeapon.FollowUpTime) * (a_attacks));
        }
    }

    private void TurnOffBerserkingBool()
    {
        m_isBerserking = false;
    }

    /// <summary>
    /// Requests a path on landing, when none exists, or once a second, aimed at the target's x at
    /// the brute's own height with z 0. If the target's x lies outside the territory box, the
    /// target is dropped and the state resets. Between requests it steps along the path unless
    /// knocked back.
    /// </summary>
    private void Pathfind() 
    {
        m_Pathcounter += Time.deltaTime;
        if ((!m_prevGrounded && m_movement.Controller.isGrounded) || !m_PathAgent.HasPath || m_Pathcounter > 1.0f) 
        {
            if (m_brute.Territory.collider.bounds.min.x < m_attackTarget.transform.position.x
                && m_brute.Territory.collider.bounds.max.x > m_attackTarget.transform.position.x) 
            {
                m_PathAgent.SetTarget(new Vector3(m_attackTarget.transform.position.x, m_brute.transform.position.y, 0.0f));
                m_Pathcounter = 0.0f;
                // Input is zeroed on the request frame; ExecutePath drives movement on the later
                // frames.
                m_movement.ForwardInput = 0.0f;
            }
            else
            {
                m_attackTarget = null;
                ResetState();
            }
        }
        else if(!m_brute.StateMachine.IsBeingKnockedBack)
        {
            m_PathAgent.ExecutePath();
        }
    }

    private void Attack() 
    {
        if (!m_brute.StateMachine.IsInCombat) 
        {
            m_brute.MeleeAttack();
            m_aiState = BruteAIState.AI_Chase;
        }
    }

    public override void OnTakeDamage(Character a_dmgSource)
    {
        base.OnTakeDamage(a_dmgSource);
        // Init and Setup must finish first, so damage only forces a chase after them.
        if (m_aiState != BruteAIState.AI_Init && m_aiState != BruteAIState.AI_Setup)
        {
            m_aiState = BruteAIState.AI_Chase;
        }
    }

    /// <summary>
    /// Follows the leader when one is set, otherwise patrols.
    /// </summary>
    private void ResetState() 
    {
        if (m_brute.Leader != null) 
        {
            m_aiState = BruteAIState.AI_FollowLeader;
        }
        else 
    	{
    	    m_aiState = BruteAIState.AI_Patrol;
    	}
    }

    public override void SetAttackTarget(Character a_target) 
    {
        base.SetAttackTarget(a_target);
        if (m_aiState != BruteAIState.AI_Init && m_aiState != BruteAIState.AI_Setup) 
        {
            m_aiState = BruteAIState.AI_Chase;
        }
    }

    /// <summary>
    /// Flood-fills from the waypoint nearest the brute over WalkableLinks, taking the last added
    /// first, then fits the Territory BoxCollider around every reached waypoint with a 1 unit
    /// margin and depth 10. Waypoints at x 4..20 and y 0..3 give centre (12, 1.5) and size (18, 5,
    /// 10).
    /// </summary>
    private void MarkTerritory() 
    {
        List<Waypoint> territoryWaypoints = new List<Waypoint>();
        List<Waypoint> remainingWaypoints = new List<Waypoint>();

        remainingWaypoints.Add(Pathfinding.FindNearestWaypoint(m_gameManager.Level.CurrentModule.Waypoints, transform.position));
        
        while (remainingWaypoints.Count > 0) 
        {
            Waypoint nextWaypoint = remainingWaypoints[remainingWaypoints.Count - 1];

            territoryWaypoints.Add(nextWaypoint);
            remainingWaypoints.Remove(nextWaypoint);

            // Waypoints without links simply end that branch of the fill.
            if (nextWaypoint.WalkableLinks != null)
            {
                foreach (GameObject connection in nextWaypoint.WalkableLinks)
                {
                    Waypoint point = connection.GetComponent<Waypoint>();

                    if (!territoryWaypoints.Contains(point))
                    {
                        remainingWaypoints.Add(point);
                    }
                }
            }
        }

        float xMin = float.PositiveInfinity;
        float xMax = float.NegativeInfinity;
        float yMin = float.PositiveInfinity;
        float yMax = float.NegativeInfinity;

        foreach (Waypoint waypoint in territoryWaypoints) 
        {
            if (xMin > waypoint.transform.position.x) 
            {
                xMin = waypoint.transform.position.x;
            }

            if (xMax < waypoint.transform.position.x) 
            {
                xMax = waypoint.transform.position.x;
            }

            if (yMin > waypoint.transform.position.y) 
            {
                yMin = waypoint.transform.position.y;
            }

            if (yMax < waypoint.transform.position.y) 
            {
                yMax = waypoint.transform.position.y;
            }
        }

        xMax++;
        xMin--;
        yMin--;
        yMax++;

        m_brute.Territory.GetComponent<BoxCollider>().center = new Vector3((xMax + xMin) / 2.0f, (yMax + yMin) / 2.0f, 0.0f);
        m_brute.Territory.GetComponent<BoxCollider>().size = new Vector3(xMax - xMin, yMax - yMin, 10.0f);
    }
    
    void OnDestroy()
    {
        // Stops pending berserk attacks and the berserk timer scheduled with Invoke.
        CancelInvoke();

        StopAllCoroutines();
        
        m_isBerserking = false;
    }
}
