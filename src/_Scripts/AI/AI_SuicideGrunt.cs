/*
 * Drives an enemy grunt through a per-frame state machine. Init wires up the path agent. Setup
 * picks Chase when a target is already set, and otherwise ResetState picks FollowLeader or Guard.
 * Guard and FollowLeader switch to Chase when SearchForEnemies succeeds. Chase paths toward the
 * target, swings once in melee range and falls back to ResetState when the target is gone. Damage,
 * SetAttackTarget and StuckBehindCharacter change m_aiState from outside the loop, and the
 * coroutine acts on the new state the next active frame.
 */
using UnityEngine;
using System.Collections;

public partial class AI_SuicideGrunt : EnemyAI
{
	/// <summary>
	/// Each active frame, StateMachine calls exactly one handler, chosen by the value m_aiState
	/// holds.
	/// </summary>
	public enum GruntAIState
	{
		AI_Init,
		AI_Setup,
		AI_Guard,
		AI_FollowLeader,
		AI_Chase,
	}
	
	public Texture m_astralEmissive;
	/// <summary>
	/// While following, the grunt stands still once it is grounded and within this many world units
	/// of its leader; beyond that, or while airborne, it paths toward the leader.
	/// </summary>
	public float FollowDistance = 10.0f;

    #region Private Variables
    private GruntAIState m_aiState;
	/// <summary>
	/// Melee swings left. Start sets it to 1 and Chase only decrements it, so the grunt attacks at
	/// most once and afterwards keeps pathing onto its target instead of stopping in range.
	/// </summary>
	private int m_swingCount;
	
	// used for detecting falling.
	private bool m_prevGrounded = false;
	
	// pathing variables.
	private PathAgent m_PathAgent  = new PathAgent();
	/// <summary>
	/// Seconds spent grounded since the last path request in Chase. It resets to 0 while airborne
	/// or after a repath, so a new path is requested after just over one second on the ground.
	/// </summary>
	private float m_Pathcounter;
    /// <summary>
    /// Jump height used when the grunt is stuck behind a non-enemy character.
    /// </summary>
    private float JumpOverAllyHeight = 50.0f;
    #endregion
    #region Public Functions
	protected override void Start ()
	{
		base.Start();
		
        // Fetches Character here when the base Start left m_character unset, since every state
        // handler reads it.
        if (m_character == null)
        {
            m_character = GetComponent<Character>();
			Debug.Log("这太古怪了");
        }
		
		m_aiState = GruntAIState.AI_Init;
		m_swingCount = 1;
		// On astral levels, uses the given emissive texture and copies the renderer's primary
		// color into the emissive color at a fixed 0.63 amount, so the glow matches the grunt's
		// own color.
		if(m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
		{
			transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
			transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
			transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
		}
        // Started by name; the coroutine runs for the object's whole life and ticks one state per
        // frame.
        StartCoroutine("StateMachine");
	}
    #endregion
    #region Private Functions
    private IEnumerator StateMachine()
    {
        while (true)
        {
            // States only advance while the game is active. Otherwise the loop idles with
            // m_aiState kept, so the grunt resumes where it stopped.
            if (m_gameManager.State == GameManager.GameState.STATE_Active)
            {
                switch (m_aiState)
                {
                    case GruntAIState.AI_Init:
                        {
                            Init();
                            break;
                        }
                    case GruntAIState.AI_Setup:
                        {
                            Setup();
                            break;
                        }
                    case GruntAIState.AI_Guard:
                        {
                            Guard();
                            break;
                        }
                    case GruntAIState.AI_Chase:
                        {
                            Chase();
                            break;
                        }
                    case GruntAIState.AI_FollowLeader:
                        {
                            FollowLeader();
                            break;
                        }
                }
            }
            yield return null;
        }
    }

    private void Init()
    {
		// Gives the path agent this grunt's character, its movement and the current module's
		// waypoints. Only the AI_Init state calls this, and it then moves on to Setup.
		m_PathAgent.Character = m_character;
		m_PathAgent.Movement = m_movement;
		m_PathAgent.Waypoints = GameObject.FindWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.Waypoints; 
        m_aiState = GruntAIState.AI_Setup;
    }
    private void Setup()
    {
        // Picks up a target set before Setup ran; SetAttackTarget leaves the Init and Setup states
        // untouched.
        if (m_attackTarget != null)
        {
			m_aiState = GruntAIState.AI_Chase;	
        }
        else
        {
            ResetState();
        }
    }
    private void ResetState()
    {
        // Clearing the target first means a grunt with a leader resumes following and otherwise
        // guards. ForwardInput 1 starts it walking toward the leader at once.
        m_attackTarget = null;
        if (HasLeader())
        {
            m_aiState = GruntAIState.AI_FollowLeader;
            m_movement.ForwardInput = 1.0f;
        }
        else
        {
            m_aiState = GruntAIState.AI_Guard;
        }
    }
    private void Guard()
    {
        if (SearchForEnemies())
        {
			m_aiState = GruntAIState.AI_Chase;
        }        
    }
    private void Chase()
    {
		if(m_character == null) return;
		// When the target is lost, ResetState sends the grunt back to FollowLeader or Guard.
		if(m_attackTarget == null)
		{
			ResetState();
			return;
		}
		// melee attack if in melee range
		if(Vector3.Distance(this.transform.position,m_attackTarget.transform.position) <= m_character.EquippedMeleeWeapon.Range && m_swingCount > 0)
		{
			// Swings only while in melee weapon range and not already swinging, being hit or being
			// knocked back.
			if(m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack &&
				m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack &&
				m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack &&
				m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Hit &&
				 m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Knockback &&
				m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_KnockbackOnAss &&
				m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_KnockbackRecover && m_swingCount >0)
			{
				// Decrements before attacking, so from the next frame the in-range branch is
				// skipped and the grunt keeps pathing.
				m_swingCount--;
				Attack();
			}
			else
			{
				// In range but busy: the grunt stops moving so the current character state can
				// play out.
				m_movement.ForwardInput = 0; 
			}
		}
		else
		{
			
            // The timer only counts grounded time, so a jump or fall never triggers the timed
            // repath in mid-air.
            if (m_movement.Controller.isGrounded)
            {
                m_Pathcounter += Time.deltaTime;
            }
            else
            {
                m_Pathcounter = 0;
            }
			// Repaths on the frame the grunt lands, when it has no path, or after more than one
			// grounded second. For example, 1.02 s on the ground requests a path to the target's
			// current position and zeroes the counter. A repath frame does not also execute the
			// path.
			if(m_prevGrounded == false && m_movement.Controller.isGrounded || (!m_PathAgent.HasPath || m_Pathcounter > 1.0f)){		
				m_PathAgent.SetTarget(m_attackTarget.transform.position);
                m_Pathcounter = 0;
			}
			else
			m_PathAgent.ExecutePath();
		}
		// Stored after both branches so the landing check compares against last frame's grounding.
		m_prevGrounded = m_movement.Controller.isGrounded;
	}
    private void FollowLeader()
    {
        // A missing leader, or one without a collider, is dropped, and ResetState chooses the next
        // state.
        if (m_character.Leader == null || m_character.Leader.collider == null)
        {
            m_character.Leader = null;
            ResetState();
        }
        else if (SearchForEnemies())
        {
            m_aiState = GruntAIState.AI_Chase;
        }
        else if (Vector3.Distance(transform.position, m_character.Leader.transform.position) > FollowDistance || !m_movement.Controller.isGrounded)
        {
            // path to the leader as Chase paths to the target
            if (m_prevGrounded == false && m_movement.Controller.isGrounded || !m_PathAgent.HasPath)
                m_PathAgent.SetTarget(m_character.Leader.transform.position);
            else
                m_PathAgent.ExecutePath();
            // Updated only while moving toward the leader. Unlike Chase there is no timed repath,
            // so the path refreshes only on landing or when the agent has none.
            m_prevGrounded = m_movement.Controller.isGrounded;
        }
        else
        {
            // Close enough and grounded, so the grunt stops in place.
            m_movement.ForwardInput = 0.0f;
        }
    }
    private void Attack()
    {
		m_character.MeleeAttack();
    }
    #endregion
    #region Event Functions

    /// <summary>
    /// Being hit makes the damage source the target and forces Chase from any state. A null source
    /// sends the next Chase tick back through ResetState.
    /// </summary>
    public override void OnTakeDamage(Character a_Character)
    {
        m_attackTarget = a_Character;
        m_aiState = GruntAIState.AI_Chase;
    }
    public override void SetAttackTarget(Character a_target)
    {
        base.SetAttackTarget(a_target);
        if (a_target != null)
        {
            // During Init and Setup the state is left alone so Init's path wiring runs first. A
            // null target never changes the state.
            if (m_aiState == GruntAIState.AI_Init || m_aiState == GruntAIState.AI_Setup) { }
            else
            {
                m_aiState = GruntAIState.AI_Chase;
            }
        }
    }
    public override void StuckBehindCharacter(Character a_character)
    {
        base.StuckBehindCharacter(a_character);
        // attack if enemy is in the way
        if (FactionManager.IsEnemy(m_character, a_character))
        {
            SetAttackTarget(a_character);
        }
        else
        {
            // jump over allies and worms
            if (a_character is Worm)
            {
                // Both non-enemy branches do the same thing: set the jump height, push forward at
                // 25 times the character's Forward value cast to int, and force a jump over the
                // blocker.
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
    #endregion
}
