/*
 * Drives a spellcasting enemy through a per-frame state machine. Update dispatches on m_aiState
 * only while the game is active and the character is not disabled, and each handler sets movement
 * input, changes the character's state machine, or moves m_aiState on. SetupDifficulty runs once
 * at Start and picks the decision chances, weapon, tint and projectile from the difficulty level.
 * Chase decisions roll Random.Range against chances multiplied by Time.deltaTime, so each chance
 * acts roughly as a per-second rate. Pathfind shares m_PathAgent, m_Pathcounter and m_prevGrounded
 * across states, and the public overrides force state changes from outside.
 */
using UnityEngine;

public class AI_GruntMage : EnemyAI
{
	/// <summary>
	/// AI_Init is 0, so m_aiState already reads AI_Init before Start assigns it.
	/// </summary>
	public enum GruntAIState : int
	{
		AI_Init = 0,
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
	/// Read by Update each frame and written by the handlers and by the Transition, OnTakeDamage,
	/// SetAttackTarget and StuckBehindCharacter overrides.
	/// </summary>
	private GruntAIState m_aiState;

	/// <summary>
	/// Distance band where ChaseTarget walks slowly and rolls engagement actions instead of
	/// pathfinding; EngagementRangeY limits the vertical gap for that band.
	/// </summary>
	public float EngagementRange = 20f;
    public float EngagementRangeY = 6f;
	public float JumpAttackHeight = 28f;
    /// <summary>
    /// Copied into m_movement.m_jumpHeight before every forced jump over a blocker.
    /// </summary>
    public float JumpOverAllyHeight = 50f;
    public float FollowDistance = 10f;
    public float InPatrolMovespeedMultiplier = 0.3f;

	public GameObject[] m_weapons;
	public GameObject[] m_projectiles;
	public GameObject m_hardSpell;
	public Texture m_astralEmissive;
	/// <summary>
	/// Applied to the renderer's _PrimaryColor for difficulty tiers 4-6 and 7-9 respectively.
	/// </summary>
	private Color m_mediumColor = new Color(0.0431372560560703f, 0.0f, 0.572549045085907f);
	private Color m_hardColor = new Color(0.360784322023392f, 0.160784319043159f, 0.247058823704720f);

    private Spell m_spell;

	/// <summary>
	/// The chance fields are filled by SetupDifficulty and stay zero for any difficulty level the
	/// switch does not list.
	/// </summary>
	private float m_meleeAttackChance;
	private float m_meleeDashOutChance;
	private float m_engagementJumpAttackChance;
	private float m_engagementDashInChance;
	private float m_engagementRunInChance;
	private int m_maxConsecutiveJumpAttacks;
	private float m_consecutiveJumpAttackChance;
	/// <summary>
	/// Follow-up jump attacks made since the last time AirAttack fell back to Chase.
	/// </summary>
	private int m_consecutiveJumpAttacks;
	public float InEngagementWalkForwardMovespeedMultiplier = 0.2f;

	/// <summary>
	/// Grounded flag from the previous frame, written at the end of every Update; Pathfind compares
	/// it with the current flag to detect a landing.
	/// </summary>
	private bool m_prevGrounded;
	/// <summary>
	/// Seconds spent grounded since Pathfind last re-targeted; reset to zero while airborne.
	/// </summary>
	private float m_Pathcounter;
	/// <summary>
	/// Set only when stuck behind a Worm, so ChaseJump performs one more jump on landing.
	/// </summary>
	private bool m_queueJump;

    PathAgent m_PathAgent = new PathAgent();
    GruntMage m_grunt;

    /// <summary>
    /// When set, Pathfind returns at once and ChaseTarget only rolls attacks, so this mage never
    /// moves by pathing.
    /// </summary>
    bool m_eventGruntMage;
    public bool IsEventGruntMage
    {
        get { return m_eventGruntMage; }
        set { m_eventGruntMage = value; }
    }

	/// <summary>
	/// Hands the path agent the movement and character components and the current module's
	/// waypoints; Transitioning refreshes the waypoints after a room change.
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
		m_aiState = AI_GruntMage.GruntAIState.AI_Init;

		// Cast before SetupDifficulty because the hardest tier passes m_grunt to EquipSpell.
		m_grunt = m_character as GruntMage;

		SetupDifficulty();
	}

	/// <summary>
	/// Each difficulty tier sets the decision chances unconditionally, but weapon, tint, spell
	/// stats and projectile are applied only when m_weapons is long enough for that tier's index
	/// (0, 1 or 2). Level 99999 only sets chances, and unlisted levels leave every chance at zero.
	/// </summary>
	private void SetupDifficulty()
	{
		switch ((m_character as Enemy).DifficultyLevel)
		{
		case 1:
		case 2:
		case 3:
			m_meleeAttackChance = 0.8f;
			m_meleeDashOutChance = 0.0f;
			m_engagementJumpAttackChance = 0.0f;
			m_engagementDashInChance = 0.33f;
			m_engagementRunInChance = 0.33f;
			m_maxConsecutiveJumpAttacks = 0;
			m_consecutiveJumpAttackChance = 0.0f;
			if (m_weapons != null && m_weapons.Length > 0)
			{
				m_weapons[0].SetActive(true);
				if (m_projectiles != null && m_projectiles.Length > 0)
					m_character.EquippedSpell.Projectile = m_projectiles[0];
			}
			break;
		case 4:
		case 5:
		case 6:
			m_meleeAttackChance = 0.5f;
			m_meleeDashOutChance = 0.0f;
			m_engagementJumpAttackChance = 0.34f;
			m_engagementDashInChance = 0.33f;
			m_engagementRunInChance = 0.33f;
			m_maxConsecutiveJumpAttacks = 0;
			m_consecutiveJumpAttackChance = 0.0f;
			if (m_weapons != null && m_weapons.Length > 1)
			{
				m_weapons[1].SetActive(true);
				// Expects a child transform named Renderer under this object.
				this.transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_mediumColor);
				m_character.EquippedSpell.SpellDamage = 50;
				if (m_projectiles != null && m_projectiles.Length > 1)
					m_character.EquippedSpell.Projectile = m_projectiles[1];
			}
			break;
		case 7:
		case 8:
		case 9:
			m_meleeAttackChance = 0.7f;
			m_meleeDashOutChance = 0.0f;
			m_engagementJumpAttackChance = 0.7f;
			m_engagementDashInChance = 0.5f;
			m_engagementRunInChance = 0.0f;
			m_maxConsecutiveJumpAttacks = 1;
			m_consecutiveJumpAttackChance = 1.0f;
			if (m_weapons != null && m_weapons.Length > 2)
			{
				m_weapons[2].SetActive(true);
				this.transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_hardColor);
				if (m_hardSpell != null)
				{
					// The hard-tier spell is instantiated at the mage's position and equipped to
					// this grunt before the damage, speed and lifetime values below are set.
					GameObject spellInstance = Object.Instantiate(m_hardSpell, transform.position, Quaternion.identity) as GameObject;
					m_spell = spellInstance.GetComponent<Spell>();
					m_spell.EquipSpell(m_grunt, true);
				}
				m_character.EquippedSpell.SpellDamage = 50;
				m_character.EquippedSpell.m_speed = 70;
				m_character.EquippedSpell.Lifetime = 3;
				if (m_projectiles != null && m_projectiles.Length > 2)
					m_character.EquippedSpell.Projectile = m_projectiles[2];
			}
			break;
		case 99999:
			m_meleeAttackChance = 0.99f;
			m_meleeDashOutChance = 0.0f;
			m_engagementJumpAttackChance = 0.0f;
			m_engagementDashInChance = 0.0f;
			m_engagementRunInChance = 0.0f;
			m_maxConsecutiveJumpAttacks = 0;
			m_consecutiveJumpAttackChance = 0.0f;
			break;
		default:
			break;
		}

		// Runs after the tier switch so the emissive colour copies whatever _PrimaryColor the tier
		// just assigned.
		if (m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
		{
			this.transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
			this.transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", this.transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
			this.transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
		}
	}

	protected override void Update()
	{
        base.Update();

		// States are frozen while the game is not active or the character is disabled, but the
		// grounded flag below is still recorded.
		if (m_gameManager.State == GameManager.GameState.STATE_Active && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Disabled)
		{
			switch (m_aiState)
			{
				case AI_GruntMage.GruntAIState.AI_Init:
					Init();
					break;
				case AI_GruntMage.GruntAIState.AI_Setup:
					Setup();
					break;
				case GruntAIState.AI_Transitioning:
					Transitioning();
					break;
				case AI_GruntMage.GruntAIState.AI_FollowLeader:
					FollowLeader();
					break;
				case AI_GruntMage.GruntAIState.AI_Patrol:
					PatrolArea();
					break;
				case AI_GruntMage.GruntAIState.AI_Chase:
					ChaseTarget();
					break;
				case AI_GruntMage.GruntAIState.AI_StartAirAttack:
					StartAirAttack();
					break;
				case AI_GruntMage.GruntAIState.AI_AirAttack:
					AirAttack();
					break;
				case AI_GruntMage.GruntAIState.AI_ChaseJump:
					ChaseJump();
					break;
				case AI_GruntMage.GruntAIState.AI_EngageWalkToMelee:
					MoveIntoMelee();
					break;
				case AI_GruntMage.GruntAIState.AI_ChaseDashIn:
					ChaseDashIn();
					break;
				case AI_GruntMage.GruntAIState.AI_ChaseDashOut:
					ChaseDashOut();
					break;
				case AI_GruntMage.GruntAIState.AI_Blinded:
					Blinded();
					break;
			}
		}

		m_prevGrounded = m_movement.Controller.isGrounded;
	}

	/// <summary>
	/// Spends one frame in AI_Init before Setup runs.
	/// </summary>
	private void Init()
	{
		m_aiState = AI_GruntMage.GruntAIState.AI_Setup;
	}

	/// <summary>
	/// Restores the normal jump height and then either chases an existing target or picks patrol,
	/// follow or blinded through ResetState.
	/// </summary>
	private void Setup()
	{
		m_movement.m_jumpHeight = m_movement.m_jumpBoostModifier;

		if (m_attackTarget != null)
		{
			m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
		}
		else
		{
			ResetState();
		}
	}

	/// <summary>
	/// Clears the path because its waypoints belong to the module being left.
	/// </summary>
	public override void Transition()
	{
		base.Transition();
		m_aiState = AI_GruntMage.GruntAIState.AI_Transitioning;
		m_PathAgent.ClearPath();
	}

	/// <summary>
	/// Waits until the character leaves STATE_RoomTransition, then loads the new module's waypoints
	/// and follows the leader.
	/// </summary>
	private void Transitioning()
	{
		if (m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_RoomTransition)
		{
			m_PathAgent.Waypoints = m_gameManager.Level.CurrentModule.Waypoints;
			m_aiState = AI_GruntMage.GruntAIState.AI_FollowLeader;
		}
	}

	private void FollowLeader()
	{
		// A leader whose collider is gone counts as lost and is cleared.
		if (m_character.Leader == null || m_character.Leader.collider == null)
		{
			m_character.Leader = null;
			ResetState();
		}
		else
		{
			// check for enemies encroaching
			bool enemyFound = SearchForEnemies();
			if (enemyFound)
			{
				m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
				return;
			}

			// Keeps pathing while airborne even when close, so a path in progress is not abandoned
			// mid-jump.
			if (Vector3.Distance(transform.position, m_character.Leader.transform.position) > FollowDistance || !m_movement.Controller.isGrounded)
			{
				Pathfind();
			}
			else
			{
				m_movement.ForwardInput = 0.0f;
			}
		}
	}

	/// <summary>
	/// Patrol speed is set first and may be overridden below when the way ahead is blocked.
	/// </summary>
	private void PatrolArea()
	{
        m_movement.ForwardInput = InPatrolMovespeedMultiplier * (int)m_character.Forward;

        if (m_character.IsBlind)
        {
            m_aiState = AI_GruntMage.GruntAIState.AI_Blinded;
            return;
        }

		// check for enemies encroaching
		bool enemyFound = SearchForEnemies();
		if (enemyFound)
		{
			m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
			return;
		}

		RaycastHit hitInfo = new RaycastHit();
		// Probe 1.8 ahead fails on a wall, a ledge or hazardous ground.
		if (!PatrolDirectionIsViable(ref hitInfo, new Vector3((float)m_character.Forward, 0.0f), 1.8f))
		{
			// Turns around when nothing was hit (ledge or hazard), when the blocker is neither
			// tagged EnemyCollider nor carries a Character, or when the way back is viable for 7.5
			// units; it stands still only when a character blocks ahead and the way back is also
			// unusable.
			if (hitInfo.transform == null ||
				(!hitInfo.transform.CompareTag("EnemyCollider") &&
				!hitInfo.transform.GetComponent<Character>() ||
				PatrolDirectionIsViable(ref hitInfo, new Vector3(-(int)m_character.Forward * 1.0f, 0.0f), 7.5f)))
			{
				if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
					m_character.Forward = Character.ForwardDirection.FORWARD_Left;
				else
					m_character.Forward = Character.ForwardDirection.FORWARD_Right;
				// Full-speed input for this frame only; the next PatrolArea call resets it to the
				// patrol multiplier.
				m_movement.ForwardInput = (int)m_character.Forward;
			}
			else
			{
				m_movement.ForwardInput = 0.0f;
			}
		}
	}

	/// <summary>
	/// Returns false if the ray along a_direction hits anything not tagged DynamicObject within
	/// a_distance, leaving that hit in a_hitInfo. Otherwise it drops a ray from the end point for
	/// 3.5 plus half the collider height and is viable only if ground is found and it is not
	/// Hazardous.
	/// </summary>
	private bool PatrolDirectionIsViable(ref RaycastHit a_hitInfo, Vector3 a_direction, float a_distance)
	{
		RaycastHit groundHit;
		if (Physics.Raycast(collider.bounds.center, a_direction, out a_hitInfo, a_distance, Layer.PatrolLineOfSightMask) &&
			!a_hitInfo.transform.CompareTag("DynamicObject"))
		{
			return false;
		}
		else if (Physics.Raycast(collider.bounds.center + a_direction * a_distance, Vector3.down,
			out groundHit, 3.5f + (collider.bounds.max.y - collider.bounds.min.y) / 2.0f, Layer.PatrolLineOfSightMask))
		{
			return !groundHit.transform.CompareTag("Hazardous");
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Keeps moving forward and casts once the character reaches STATE_AirIdle.
	/// </summary>
	private void StartAirAttack()
	{
		m_movement.ForwardInput = 1 * (int)m_character.Forward;

		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle)
		{
			Attack();
			m_aiState = AI_GruntMage.GruntAIState.AI_AirAttack;
		}
	}

	private void AirAttack()
	{
		m_movement.ForwardInput = 1 * (int)m_character.Forward;

		// On landing, a follow-up jump attack needs a live target, fewer follow-ups than the tier
		// maximum, and a successful roll; otherwise the counter resets and chasing resumes.
		if (m_character.GetComponent<CharacterController>().isGrounded)
		{
			// only attack again if we still have a target, we haven't gone over the maximum consecutive attacks, and the chance works out
			if (m_attackTarget != null && m_consecutiveJumpAttacks < m_maxConsecutiveJumpAttacks && UnityEngine.Random.Range(0.0f, 1.0f) < m_consecutiveJumpAttackChance)
			{
				m_consecutiveJumpAttacks++;
				// Mathf.Sign returns 1 for zero, so a target straight above or below counts as
				// being to the right.
				m_character.Forward = (Character.ForwardDirection)(int)Mathf.Sign(m_attackTarget.transform.position.x - transform.position.x);
				JumpAttack();
			}
			else
			{
				m_consecutiveJumpAttacks = 0;
				m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
			}
		}
	}

	/// <summary>
	/// Holds forward input through the jump; on landing it either returns to Chase with a fresh
	/// path or performs the one queued extra jump and clears the flag.
	/// </summary>
	private void ChaseJump()
	{
		m_movement.ForwardInput = 1 * (int)m_character.Forward;

		if (m_character.GetComponent<CharacterController>().isGrounded)
		{
			if (!m_queueJump)
			{
				m_PathAgent.ClearPath();
				m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
			}
			else
			{
				m_movement.m_jumpHeight = JumpOverAllyHeight;
				m_movement.ForwardInput = 25 * (int)this.m_character.Forward;
				m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
				m_aiState = GruntAIState.AI_ChaseJump;
				m_queueJump = false;	
			}
		}
	}

	/// <summary>
	/// Attack only switches back to Chase when the character is not in combat, so this state
	/// retries every frame of the dash cooldown until a cast starts.
	/// </summary>
	private void ChaseDashIn()
	{
		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_DashingCooldown)
		{
			Attack();
		}
	}

	/// <summary>
	/// JumpAttack always switches to Chase, so this state lasts until the first frame of the dash
	/// cooldown.
	/// </summary>
	private void ChaseDashOut()
	{
		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_DashingCooldown)
		{
			JumpAttack();
		}
	}

	private void MoveIntoMelee()
	{
		if (m_attackTarget == null || m_attackTarget.collider == null)
		{
			ResetState();
		}
		else
		{
			float attackDistance = Vector3.Distance(this.transform.position, m_attackTarget.transform.position);
			// Returns to Chase when the target leaves EngagementRange, comes within melee range,
			// or is behind the mage.
			if (attackDistance > EngagementRange || attackDistance <= m_character.EquippedMeleeWeapon.Range || Mathf.Sign((float)(m_attackTarget.transform.position.x - this.transform.position.x)) != (int)m_character.Forward)
			{
				m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
			}
			else
			{
				// check upcoming collidables
				if (!m_character.StateMachine.IsInCombat && m_movement.Controller.isGrounded)
				{
					RaycastHit hitInfo;
					if (Physics.Raycast(m_character.collider.bounds.center, Vector3.right * (float)m_character.Forward, out hitInfo, 2.0f * m_character.collider.bounds.size.x) &&
						hitInfo.transform.GetComponent<Character>() &&
						hitInfo.transform.gameObject != m_attackTarget)
					{
						// Jumps the blocker only while facing the target and only if the blocker's
						// own input is slower by more than 0.15; for example, a blocker at 0.2
						// against this mage's 1.0 gives 0.35 < 1.0, so it jumps.
						if ((int)(m_character.Forward) == Mathf.Sign((float)m_attackTarget.transform.position.x - m_character.transform.position.x)
							&& hitInfo.transform.GetComponent<Movement>() &&
							Mathf.Abs(hitInfo.transform.GetComponent<Movement>().ForwardInput) + 0.15f < Mathf.Abs(m_movement.ForwardInput))
						{
							m_movement.m_jumpHeight = JumpOverAllyHeight;
							m_movement.ForwardInput = 1 * (int)this.m_character.Forward;
							m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
							m_aiState = GruntAIState.AI_ChaseJump;
							return;
						}
					}
				}

				// Reached when nothing needs jumping; walks in at full speed.
				m_movement.ForwardInput = 1 * (int)m_character.Forward;
			}
		}
	}

	private void ChaseTarget()
	{
		RaycastHit hitInfo = new RaycastHit();

		if (m_attackTarget == null || m_attackTarget.collider == null)
		{
			ResetState();
		}
		else
		{
			if (m_character.IsBlind)
			{
				m_aiState = AI_GruntMage.GruntAIState.AI_Blinded;
				return;
			}

			// While airborne the current path keeps executing and no decision is made.
			if (!m_movement.Controller.isGrounded)
			{
				Pathfind();
				m_prevGrounded = m_movement.Controller.isGrounded;
				return;
			}

			if (m_character.StateMachine.IsInCombat)
				return;

			// Faces the target every grounded frame outside combat.
			m_character.Forward = (Character.ForwardDirection)(int)Mathf.Sign((m_attackTarget.transform.position - transform.position).x);

			float targetDistance = Vector3.Distance(transform.position, m_attackTarget.transform.position);
			float dY = Mathf.Abs(transform.position.y - m_attackTarget.transform.position.y);

			if(!m_grunt.IsBlind)
			{
			
				// With the line of effect blocked, the mage paths around instead of rolling any
				// action.
				if(Physics.Linecast(this.collider.bounds.center, m_attackTarget.collider.bounds.center, out hitInfo, Layer.MageLineOfEffectMask)){
				
					Pathfind();
					return;
						
				}
				
			}
			
			if (m_eventGruntMage)
			{
				if (!m_character.StateMachine.IsInCombat)
				{
					float rand = Random.Range(0.0f, 1.0f);
					if (rand <= m_meleeAttackChance * Time.deltaTime)
						Attack();
				}
			}
			else if(targetDistance <= m_character.EquippedMeleeWeapon.Range) {
				if (!m_character.StateMachine.IsInCombat)
				{
					//make a weighted decision on what we should do
					float weight = Random.Range(0.0f, 1.0f);
					if (weight <= m_meleeAttackChance * Time.deltaTime)
						Attack();
					else if (weight <= (m_meleeAttackChance + m_meleeDashOutChance) * Time.deltaTime)
						TryDashOut();
					else
						m_movement.ForwardInput = 0.0f;
				}
				m_PathAgent.ClearPath(); 
			}
			else if (targetDistance <= EngagementRange && dY <= EngagementRangeY)
			{
				m_movement.ForwardInput = InEngagementWalkForwardMovespeedMultiplier * (int)m_character.Forward;
				m_PathAgent.ClearPath(); 

				// check upcoming collidables
				if (Physics.Raycast(m_character.collider.bounds.center, Vector3.right * (float)m_character.Forward, out hitInfo, EngagementRange)
					&& hitInfo.transform.GetComponent<Character>()
					&& FactionManager.IsFriendly(m_character.Faction, hitInfo.transform.GetComponent<Character>().Faction)
					|| Physics.Raycast(m_character.collider.bounds.center, Vector3.left * (float)m_character.Forward, out hitInfo, EngagementRange / 2.0f) &&
					hitInfo.transform.GetComponent<Character>() &&
					FactionManager.IsFriendly(m_character.Faction, hitInfo.transform.GetComponent<Character>().Faction))
				{
					m_aiState = AI_GruntMage.GruntAIState.AI_EngageWalkToMelee;
					return;
				}

				//make a weighted decision on what we should do
				float weight = Random.Range(0.0f, 1.0f);
				if (weight <= m_engagementJumpAttackChance * Time.deltaTime)
					JumpAttack();
				else if (weight <= (m_engagementJumpAttackChance + m_engagementDashInChance) * Time.deltaTime)
				{
					// check direction of dash is clear of hazards
					RaycastHit hitHazardInfo_1;
					// Length is DashTime times dash speed, so it serves both as the landing-point
					// offset and as the dash direction.
					Vector3 dashDirection = Vector3.right * (float)m_character.Forward * m_character.DashTime * m_movement.m_dashSpeed;

					// Probes straight down from the dash end on the Default layer; a miss leaves
					// the transform null, which counts as not hazardous below.
					Physics.Raycast(m_character.collider.bounds.center + dashDirection, Vector3.down, out hitHazardInfo_1, Mathf.Infinity, 1 << Layer.Default);
					// The dash only starts when this unbounded ray along the dash direction hits
					// something.
					if (Physics.Raycast(m_character.collider.bounds.center, dashDirection))
					{

						if (hitHazardInfo_1.transform == null || !hitHazardInfo_1.transform.CompareTag("Hazardous"))
						{

							if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
								m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingRight);
							else
								m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingLeft);

							m_aiState = AI_GruntMage.GruntAIState.AI_ChaseDashIn;

							return;
						}
					}

					// A rolled dash that cannot start falls back to walking into melee.
					m_aiState = AI_GruntMage.GruntAIState.AI_EngageWalkToMelee;
				}
				else if (weight <= (m_engagementDashInChance + m_engagementJumpAttackChance + m_engagementRunInChance) * Time.deltaTime)
					m_aiState = AI_GruntMage.GruntAIState.AI_EngageWalkToMelee;
			}
			else
			{
				Pathfind();
			}
		}
	}

	/// <summary>
	/// Once sight returns the target is dropped and ResetState picks the next state.
	/// </summary>
	private void Blinded()
	{
		if (!m_character.IsBlind)
		{
			SetAttackTarget(null);
			ResetState();
			return;
		}

		if (m_character.StateMachine.IsInCombat)
			return;

		m_movement.ForwardInput = (int)m_character.Forward;

		// randomly attack and jump, weighted by difficulty level
		if (Random.Range(0.0f, 1.0f) < 0.025f * m_grunt.DifficultyLevel * Time.deltaTime)
		{
			JumpAttack();
		}
		else if (Random.Range(0.0f, 1.0f) < 0.05f * m_grunt.DifficultyLevel * Time.deltaTime)
		{
			Attack();
		}
		else
		{
			// if there's an obstacle ahead, turn around
			RaycastHit hitInfo;
			// Probes 1.5 units along the transform's forward axis, ignoring objects tagged
			// DynamicObject.
			if (Physics.Raycast(this.collider.bounds.center, this.transform.forward, out hitInfo, 1.5f) && !hitInfo.transform.CompareTag("DynamicObject"))
			{
				if (m_character.Forward == Character.ForwardDirection.FORWARD_Right)
					m_character.Forward = Character.ForwardDirection.FORWARD_Left;
				else
					m_character.Forward = Character.ForwardDirection.FORWARD_Right;
			}
		}
	}

	/// <summary>
	/// A dash out moves away from the facing direction; any Hazardous hit along that path, or
	/// missing or hazardous ground within 0.5 below the landing point, makes the mage cast instead.
	/// </summary>
	private void TryDashOut()
	{
		RaycastHit[] hitAhead = Physics.RaycastAll(m_character.collider.bounds.center, Vector3.left * (float)m_character.Forward, m_character.GetTotalDashLength());
		for (int i = (hitAhead.Length-1); i >= 0; --i)
		{
			if (hitAhead[i].transform.CompareTag("Hazardous"))
			{
				Attack();
				return;
			}
		}

		RaycastHit hitGround;
		if (!Physics.Raycast(this.transform.position + Vector3.left * (float)m_character.Forward * m_character.GetTotalDashLength(), Vector3.down, out hitGround, 0.5f) ||
			hitGround.transform.CompareTag("Hazardous"))
		{
			Attack();
			return;
		}

		// check direction facing
		if (m_character.Forward == Character.ForwardDirection.FORWARD_Right && Physics.Raycast(m_character.collider.bounds.center, Vector3.right * (float)m_character.Forward * -5.0f))
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingLeft);
		else
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_DashingRight);

		m_aiState = AI_GruntMage.GruntAIState.AI_ChaseDashOut;
	}

	/// <summary>
	/// Re-targets on landing, when the agent has no path, or after more than one grounded second;
	/// otherwise it follows the existing path unless knocked back.
	/// </summary>
	private void Pathfind()
	{
        if (m_eventGruntMage)
        {
            return;
        }


		if (m_movement.Controller.isGrounded)
			m_Pathcounter += Time.deltaTime;
		else
			m_Pathcounter = 0;

		// landed
		if (!m_prevGrounded && m_movement.Controller.isGrounded || !m_PathAgent.HasPath || m_Pathcounter > 1.0f)
		{
			// Only FollowLeader and Chase set a new target; other states just zero the input on
			// this frame.
			if (m_aiState == AI_GruntMage.GruntAIState.AI_FollowLeader)
				m_PathAgent.SetTarget(m_character.Leader.transform.position);
			else if (m_aiState == AI_GruntMage.GruntAIState.AI_Chase)
				m_PathAgent.SetTarget(m_attackTarget.transform.position);
			m_Pathcounter = 0;
			m_movement.ForwardInput = 0.0f;
		}
		else
		{
			if (!m_character.StateMachine.IsBeingKnockedBack)
				m_PathAgent.ExecutePath(); 
		}
	}

	/// <summary>
	/// Needs a non-null m_attackTarget unless blind; the direction is the normalized vector between
	/// collider centres, and blind casts go along Vector3.right.
	/// </summary>
	private void Attack()
	{
		if (!m_character.StateMachine.IsInCombat)
		{

			// Attack in the direction of the target unless we're blind, otherwise it's arbitrary
			Vector3 direction = Vector3.right;
			if (!m_grunt.IsBlind)
				direction = (m_attackTarget.collider.bounds.center - this.transform.collider.bounds.center).normalized;

			m_grunt.BeginSpellCast(direction);

			m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
		}
	}

	/// <summary>
	/// Same cast as Attack but without the IsInCombat guard, and it always returns to Chase.
	/// </summary>
	private void JumpAttack()
	{
		// Attack in the direction of the target unless we're blind, otherwise it's arbitrary
		Vector3 direction = Vector3.right;
		if (!m_grunt.IsBlind)
			direction = (m_attackTarget.collider.bounds.center - this.transform.collider.bounds.center).normalized;

		m_grunt.BeginSpellCast(direction);

		m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
	}

	/// <summary>
	/// Forces Chase; ChaseTarget falls back to ResetState on the next frame if there is no target.
	/// </summary>
	public override void OnTakeDamage(Character a_dmgSource)
	{
		base.OnTakeDamage(a_dmgSource);
		m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
	}

	/// <summary>
	/// Priority order is blinded, then following a leader, then patrol, with the path cleared in
	/// every case.
	/// </summary>
	private void ResetState()
	{
		m_PathAgent.ClearPath();
		if (m_character.IsBlind)
		{
			m_aiState = AI_GruntMage.GruntAIState.AI_Blinded;
		}
		else if (HasLeader())
		{
			m_aiState = AI_GruntMage.GruntAIState.AI_FollowLeader;
		}
		else
		{
			m_aiState = AI_GruntMage.GruntAIState.AI_Patrol;
		}
	}

	public override void SetAttackTarget(Character a_target)
	{
		base.SetAttackTarget(a_target);

		// Init and Setup are left alone so Setup makes the first decision itself.
		if (m_aiState != AI_GruntMage.GruntAIState.AI_Init && m_aiState != AI_GruntMage.GruntAIState.AI_Setup)
		{
			m_aiState = AI_GruntMage.GruntAIState.AI_Chase;
		}
	}

	public override void StuckBehindCharacter(Character a_character)
	{
		base.StuckBehindCharacter(a_character);

		// if we're stuck behind an enemy, target it
		if (FactionManager.IsEnemy(m_grunt, a_character))
		{
			SetAttackTarget(a_character);
		}
        else if (a_character is Worm)
        {
			m_movement.m_jumpHeight = JumpOverAllyHeight;
			m_movement.ForwardInput = 25 * (int)this.m_character.Forward;
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
            m_aiState = GruntAIState.AI_ChaseJump;
			m_queueJump = true;	
        }
		else
		{
			m_movement.m_jumpHeight = JumpOverAllyHeight;
			m_movement.ForwardInput = 25 * (int)this.m_character.Forward;
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Jumping);
			m_aiState = GruntAIState.AI_ChaseJump;
		}
	}

	/// <summary>
	/// Values written here before Start are overwritten by SetupDifficulty for every listed
	/// difficulty tier.
	/// </summary>
	public float JumpAttackChance
	{
		get { return m_engagementJumpAttackChance; }
		set { m_engagementJumpAttackChance = value; }
	}

	public float DashInChance
	{
		get { return m_engagementDashInChance; }
		set { m_engagementDashInChance = value; }
	}

	public float RunInChance
	{
		get { return m_engagementRunInChance; }
		set { m_engagementRunInChance = value; }
	}
}
