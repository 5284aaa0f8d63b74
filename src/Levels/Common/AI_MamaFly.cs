/*
 * Steers a flying enemy through a per-frame coroutine that moves from Init to Setup to Patrol
 * whenever CanAct allows. Init subscribes to the character's state changes, and Setup faces it
 * left. Patrol turns the character's current state into a direction and speed for FlyMovement,
 * reversing at walls, holding a height above the ground and starting attacks at random. The
 * state-change handler aborts an attack whose target is behind the fly.
 */
using UnityEngine;
using System.Collections;
// ReSharper disable once CheckNamespace
public class AI_MamaFly : EnemyAI
{
    public enum FlyAIState
    {
        AI_Init,
        AI_Setup,
        AI_Patrol
    };
	
	
    public bool m_isSister;
    public Texture m_astralEmissive;
	
    FlyAIState m_aiState;
    FlyMovement m_flyMovement;
    MamaFly m_mamaFly;
	
	public float WindupSpeedMultiplier = -0.3f;
	public float AttackSpeedMultiplier = 2.5f;
	public float WinddownSpeedMultiplier = 1.5f;
	
	public float HoverHeight = 20.0f;
	/// <summary>
	/// Target altitude in world y, refreshed from downward raycasts as ground y plus HoverHeight.
	/// </summary>
	float m_targetHover = 20.0f;
	
	Vector3 m_attackVector;

    protected override void Awake()
    {
        base.Awake();
		m_mamaFly = m_character as MamaFly;
		m_flyMovement = m_movement as FlyMovement;
    }
    protected override void Start()
    {
        base.Start();
        m_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        m_aiState = FlyAIState.AI_Init;
        // On astral levels the renderer's emissive texture is swapped and tinted with its own
        // primary colour.
        if (m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
        {
			transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
			transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
            transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
        }
        StartCoroutine("StateMachine");
    }
	
	void OnDestroy()
	{
		// Removes the handler added in Init so the character's state machine keeps no reference to
		// this destroyed AI.
		if (m_mamaFly != null)
			m_mamaFly.StateMachine.StateChanged -= CharacterStatesMachine_StateChanged;
	}
	
    IEnumerator StateMachine()
    {
		while (true)
        {
            if (CanAct())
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
				}
			}
			yield return null;
		}
    }
	
    void Init()
    {
		m_mamaFly.StateMachine.StateChanged += new CharacterStateMachine.StateChangedHandler(CharacterStatesMachine_StateChanged);
        m_aiState = FlyAIState.AI_Setup;
    }
    void Setup()
    {
		m_mamaFly.Forward = Character.ForwardDirection.FORWARD_Left;
        // Multiplying by the cast facing gives the input the facing's sign.
        m_flyMovement.ForwardInput = 1.0f * (int)m_mamaFly.Forward;
        m_aiState = FlyAIState.AI_Patrol;
    }

    void PatrolArea()
    {
		switch (m_mamaFly.StateMachine.CurrentState)
		{
		// During windup the fly turns upward and holds still until the swing begins.
		case CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack:
			m_flyMovement.TargetDirection = Vector3.up;
			m_flyMovement.TargetSpeedMultiplier = 0.0f;
			break;
		case CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack:
			m_flyMovement.TargetDirection = Vector3.right * (int)m_mamaFly.Forward;
			m_flyMovement.TargetSpeedMultiplier = AttackSpeedMultiplier;
			break;
		case CharacterStateMachine.CharacterState.STATE_Hit:
		case CharacterStateMachine.CharacterState.STATE_Knockback:
		case CharacterStateMachine.CharacterState.STATE_KnockbackOnAss:
		case CharacterStateMachine.CharacterState.STATE_KnockbackRecover:
			m_flyMovement.TargetSpeedMultiplier = 0.0f;
			break;
		default:
			m_flyMovement.TargetSpeedMultiplier = 0.3f;
			m_flyMovement.TargetDirection = Vector3.right * (int)m_mamaFly.Forward;
			m_flyMovement.ForwardInput = 0.3f;
			
			// Wall checks and reversal
			RaycastHit _wallCheck;
			// Looks 5 units ahead; a hit on one of these tags flips the facing and re-aims both
			// the direction and the input.
			if(Physics.Raycast(m_mamaFly.transform.position, Vector3.right * (int)m_mamaFly.Forward, out _wallCheck, 5.0f))
			{
				if (_wallCheck.transform.CompareTag("Seasonal") ||
				    _wallCheck.transform.CompareTag("Hazardous") ||
					_wallCheck.transform.tag.Contains("CameraBoundary"))
				{
					if (m_mamaFly.Forward == Character.ForwardDirection.FORWARD_Right)
					{
						m_mamaFly.Forward = Character.ForwardDirection.FORWARD_Left;
					}
					else
					{
						m_mamaFly.Forward = Character.ForwardDirection.FORWARD_Right;
					}
					m_flyMovement.TargetDirection = Vector3.right * (int)m_mamaFly.Forward;
					// ForwardInput was just set to 0.3, so this gives 0.3 times the new facing's
					// cast value.
					m_flyMovement.ForwardInput = m_flyMovement.ForwardInput * (int)m_mamaFly.Forward;
				}
			}
			
			// Terrain trajectory
			// Sister
			if (m_mamaFly is SisterFly)
			{
				// Directly down
				RaycastHit _terrainTrajectory;
				// Sister flies sample the ground straight below.
				if (Physics.Raycast(m_mamaFly.transform.position, Vector3.down, out _terrainTrajectory,
				    float.PositiveInfinity))
				{
					if (_terrainTrajectory.transform.CompareTag("Seasonal") ||
						_terrainTrajectory.transform.CompareTag("OneWay") ||
						_terrainTrajectory.transform.tag.Contains("CameraBoundary"))
					{
						m_targetHover = _terrainTrajectory.point.y + HoverHeight;
					}
				}
			}
			// Mom
			else
			{
				RaycastHit _terrainTrajectory;
				// The mother samples ahead and below along down plus the target direction; facing
				// right, that is (1,-1,0).
				if (Physics.Raycast(m_mamaFly.transform.position, Vector3.down + m_flyMovement.TargetDirection, out _terrainTrajectory,
					float.PositiveInfinity))
				{
					if (_terrainTrajectory.transform.CompareTag("Seasonal") ||
					    _terrainTrajectory.transform.CompareTag("OneWay") ||
					    _terrainTrajectory.transform.tag.Contains("CameraBoundary"))
					{
						m_targetHover = _terrainTrajectory.point.y + HoverHeight;
					}
				}
			}
			
			// A 4-unit dead zone avoids bobbing. With ground at 0 and HoverHeight 20, a fly at 26
			// is 6 above and steers down, while a fly at 22 gets no correction.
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
			
			// For example, (1,0,0) plus (0,-0.5,0) normalizes to about (0.894,-0.447,0).
			m_flyMovement.TargetDirection = m_flyMovement.TargetDirection.normalized;
			
			// Check for attacks
			if (HasTarget())
			{
				// The chance is 0.5 times the frame time, which averages about one attack every
				// two seconds at any frame rate.
				if (DravalixMath.Rand01() < 0.5f * Time.deltaTime)
				{
					Attack();
				}
			}
			else
			{
				// Search for enemies
				SearchForEnemies();
			}
		break;
		}
    }
	
	void CharacterStatesMachine_StateChanged(CharacterStateMachine sender)
	{
		if (sender.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack && HasTarget())
		{
			// Mirror check
			m_attackVector = (m_attackTarget.collider.bounds.center - m_mamaFly.transform.position).normalized;
			// Mathf.Sign returns 1 for zero. If the facings cast to 1 and -1, a target straight
			// above or below counts as in front when facing right and as behind when facing left.
			// A target behind cancels the swing into STATE_AirIdle.
			if (Mathf.Sign(m_attackVector.x) == (int)m_mamaFly.Forward * -1)
			{
				m_mamaFly.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_AirIdle);
			}
		}
	}
	
    void Attack()
    {
        // Passes a zero direction; during the swing, PatrolArea aims along the facing instead.
        m_mamaFly.CastSpell(Vector3.zero);
    }

    public override void SetAttackTarget(Character a_target)
    {
        base.SetAttackTarget(a_target);
        // A new target switches to Patrol only after Init and Setup have run, so the subscription
        // and facing are never skipped.
        if (a_target != null && m_aiState != FlyAIState.AI_Init && m_aiState != FlyAIState.AI_Setup)
        {
            m_aiState = FlyAIState.AI_Patrol;
        }
    }
}
