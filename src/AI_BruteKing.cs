using UnityEngine;


/// <summary>
/// Boss AI that loops through three randomly chosen attacks: shockwaves at the arena center,
/// smashing each platform, and raining pots from a side. It turns berserk below half health.
/// </summary>
public class AI_BruteKing : EnemyAI
{
	public enum BruteKingAIState
	{
		AI_Init,
		AI_Start,
		AI_MovingToTarget,
		AI_Shockwaving,
		AI_PunishingPlatform,
		AI_RainingPots
	}
	
	private const float	m_fireObjOffset			= 6f;
	private const float	m_moveMinDistance		= 10f;
	private const int	m_numMaxShockwaves		= 3;
	private const int	m_throwMinPots			= 3;
	private const int	m_thrownMaxPots			= 8;
	private const float	m_throwMinHeightBoost	= -10f;
	private const float	m_throwMaxHeightBoost	= 40f;
	
	public GameObject			m_fireObj; // Fire object spawned both in shockwaves and under platform
	
	// Assigned via the LevelAssetFileHandler
	private Vector3			m_shockwavePosition; // The level-designed position of the arena center
	private Vector3			m_leftPlatformPosition; // The level-designed position of the left side platform
	private Vector3			m_rightPlatformPosition; // The level-designed position of the right side platform
	private Vector3			m_leftRainPosition; // The level-designed position to throw flames from when the platform is on the left
	private Vector3			m_rightRainPosition; // The level-designed position to throw flames from when the platform is on the right
	private Collider		m_leftPlatform; // Level-design placed platform on the left side
	private Collider		m_rightPlatform; // Level-design placed platform on the right side
	// --------------------------
	private Transform		m_transform;
	private Brute			m_bruteKing;
	private BruteKingAIState	m_aiState;
	private bool			m_berserk;
	
	// Move state
	private Vector3			m_moveTarget;
	private System.Action	m_moveNextAction;
	private float			m_moveDirection;
	
	// Shockwave state
	private int				m_numShockwaves;
	private bool			m_shockwaveSpawnsFire;
	private float			m_shockwaveLeftFireLastX;
	private float			m_shockwaveRightFireLastX;
	
	// Punish state
	private bool			m_punishedLeft;
	private bool			m_punishedRight;
	
	// Throw state
	private int				m_throwNumThrown;
	private int				m_throwNumToThrow;
	
	protected override void Awake ()
	{
		base.Awake ();
		
		m_transform = transform;
		// The character must be a Brute. Otherwise the cast yields null and the next line throws.
		m_bruteKing = m_character as Brute;
		m_bruteKing.SetThrowType( ProjectileType.PROJECTILE_BruteRock );
	}
	
	protected override void Start ()
	{
		base.Start();
		
		m_aiState = BruteKingAIState.AI_Init;
	}
	
	protected override void Update ()
	{
		base.Update();
		
		switch( m_aiState )
		{
		// The first attack is picked one frame after Start.
		case BruteKingAIState.AI_Init:
			m_aiState = BruteKingAIState.AI_Start;
			break;
			
		case BruteKingAIState.AI_Start:
			StartRandomAttack ();
			break;
		
		case BruteKingAIState.AI_MovingToTarget:
			MovingToTarget ();
			break;
		
		case BruteKingAIState.AI_Shockwaving:
			Shockwaving ();
			break;
		
		case BruteKingAIState.AI_PunishingPlatform:
			PunishingPlatform ();
			break;
		
		case BruteKingAIState.AI_RainingPots:
			RainingPots ();
			break;
		}
	}
	
	private void StartMoveToTarget ( Vector3 a_targetPosition, System.Action a_moveNextAction )
	{
		// Targets within 10 units skip the walk and run the next action at once.
		if( Vector3.Distance ( m_transform.position, a_targetPosition ) > m_moveMinDistance )
		{
			m_aiState		= BruteKingAIState.AI_MovingToTarget;
			m_moveTarget	= a_targetPosition;
			m_moveNextAction= a_moveNextAction;
			m_moveDirection	= Mathf.Sign( m_moveTarget.x - m_transform.position.x ); // -1 moving left, 1 moving right
			// Mathf.Sign returns 1 for zero, so the direction is always -1 or 1 and the cast never
			// sees 0.
			m_bruteKing.Forward = (Character.ForwardDirection)m_moveDirection;
		}
		else
		{
			// The target is stored even without moving, because BurnPunishedPlatform reads it to
			// tell which platform was hit.
			m_moveTarget	= a_targetPosition;
			a_moveNextAction ();
		}
	}
	
	private void MovingToTarget ()
	{
		// Check for direction change (target passed)
		if( Mathf.Sign( m_moveTarget.x - m_transform.position.x ) != m_moveDirection )
			m_moveNextAction ();
		else // move towards target
			m_movement.ForwardInput = m_moveDirection;
	}
	
	private void StartRandomAttack ()
	{
		// The integer overload excludes the upper bound, so 0, 1 or 2 are equally likely.
		switch( Random.Range ( 0, 3 ) )
		{
		case 0: // Shockwave
			StartMoveToTarget ( m_shockwavePosition, StartShockwaves );
			break;
		
		case 1: // Punish platform
			StartPlatformPunish ();
			break;
		
		case 2: // Throw flames on platform
			StartRainPots ();
			break;
		}
	}
	
	private void StartShockwaves ()
	{
		m_numShockwaves				= 0;
		// The infinities make the first fire on each side always pass the spacing check in
		// ShockwaveSpawnFire.
		m_shockwaveLeftFireLastX	= float.PositiveInfinity;
		m_shockwaveRightFireLastX	= float.NegativeInfinity;
		m_aiState					= BruteKingAIState.AI_Shockwaving;
	}
	
	private void Shockwaving ()
	{
		// Each step waits for the current attack animation to end.
		if( !m_bruteKing.StateMachine.IsAttacking )
		{
			if( m_numShockwaves < m_numMaxShockwaves )
			{
				++m_numShockwaves;
				m_bruteKing.MeleeAttack();
				
				// Only spawn fire shockwaves on the last attack
				if( m_numShockwaves == m_numMaxShockwaves )
					m_shockwaveSpawnsFire = true;
			}
			else
			{
				// Reset so later non-final shockwaves spawn no fire.
				m_shockwaveSpawnsFire = false;
				StartRandomAttack ();
			}
		}
	}
	
	private void ShockwaveSpawnFire ( Vector3 a_position )
	{
		// Only reached once berserk, since SetBerserk wires this callback.
		if( m_shockwaveSpawnsFire )
		{
			// Determine shockwave side
			if( a_position.x < base.transform.position.x )
			{
				// Check if we're far enough away from last fire to create another and still be overlapping a bit on the other side
				if ( (a_position.x - m_shockwaveLeftFireLastX) < -m_fireObjOffset )
				{
					Instantiate ( m_fireObj, a_position+Vector3.up, Quaternion.identity );
					m_shockwaveLeftFireLastX = a_position.x;
				}
			}
			else
			{
				if ( (a_position.x - m_shockwaveRightFireLastX) > m_fireObjOffset )
				{
					Instantiate ( m_fireObj, a_position+Vector3.up, Quaternion.identity );
					m_shockwaveRightFireLastX = a_position.x;
				}
			}
		}
	}
	
	private void StartPlatformPunish ()
	{
		m_punishedLeft		= false;
		m_punishedRight		= false;		
		
		// The first platform is chosen at random. PunishingPlatform then visits the other one, so
		// both are hit once per cycle.
		if( Random.Range(0, 2) == 0 )
		{
			m_punishedLeft	= true;
			StartMoveToTarget ( m_leftPlatformPosition, PunishPlatform );
		}
		else
		{
			m_punishedRight	= true;
			StartMoveToTarget ( m_rightPlatformPosition, PunishPlatform );
		}
	}
	
	private void PunishPlatform ()
	{
		m_bruteKing.MeleeAttackTwo ();
		m_aiState = BruteKingAIState.AI_PunishingPlatform;
	}
	
	private void PunishingPlatform ()
	{
		if( !m_bruteKing.StateMachine.IsAttacking )
		{
			if( m_berserk )
				BurnPunishedPlatform ();
			
			// Move to next platform or start next attack
			if ( !m_punishedLeft )
			{
				m_punishedLeft = true;
				StartMoveToTarget ( m_leftPlatformPosition, PunishPlatform );
			}
			else if ( !m_punishedRight )
			{
				m_punishedRight = true;
				StartMoveToTarget ( m_rightPlatformPosition, PunishPlatform );
			}
			else
			{
				StartRandomAttack ();
			}
		}
	}
	
	private void BurnPunishedPlatform ()
	{
		Collider  platform;
		
		if( m_moveTarget == m_leftPlatformPosition )
			platform = m_leftPlatform;
		else
			platform = m_rightPlatform;
		
		// Burn the entire platform!
		float x = platform.bounds.min.x + 2f;
		// For example, bounds 0 to 20 place fires at 2, 8 and 14. The loop stops at 20, which is
		// not below 18.
		while( x < platform.bounds.max.x - 2f ) // give it a little belay off to either side for the overlap
		{
			Instantiate ( m_fireObj, new Vector3 ( x, platform.bounds.max.y + 1f, 0f ), Quaternion.identity );
			x += m_fireObjOffset;
		}
	}

	private void StartRainPots ()
	{
		if( Random.Range(0, 2) == 0 )
			StartMoveToTarget ( m_leftRainPosition, RainPots );
		else
			StartMoveToTarget ( m_rightRainPosition, RainPots );
	}
	
	private void RainPots ()
	{
		m_throwNumThrown	= 0;
		// The integer overload excludes the maximum, so this gives 3 to 7 pots.
		m_throwNumToThrow	= Random.Range( m_throwMinPots, m_thrownMaxPots );
		// The walk may have left the boss facing away from the center, so facing is set again
		// here.
		m_bruteKing.Forward = (Character.ForwardDirection)Mathf.Sign ( m_shockwavePosition.x - m_transform.position.x ); // Make sure to face at center when throwing
		m_aiState			= BruteKingAIState.AI_RainingPots;
	}
	
	private void RainingPots ()
	{
		if( !m_bruteKing.StateMachine.IsAttacking )
		{
			if( m_throwNumThrown < m_throwNumToThrow )
			{
				// Cast pot at center + some random height (so we throw both up and down into platform)
				m_bruteKing.CastSpell ( new Vector3 ( m_shockwavePosition.x, m_shockwavePosition.y + Random.Range ( m_throwMinHeightBoost, m_throwMaxHeightBoost ), 0f ) );
				++m_throwNumThrown;
			}
			else
			{
				StartRandomAttack ();
			}
		}
	}
	
	public override void OnTakeDamage ( Character a_dmgSource )
	{
		// For example, with MaxHealth 100 this triggers below 50. It fires only once and berserk
		// is never cleared.
		if( !m_berserk && m_bruteKing.CurrentHealth < (m_bruteKing.MaxHealth*0.5f) )
			SetBerserk ();
	}
	
	private void SetBerserk ()
	{
		m_berserk = true;
		m_bruteKing.SetThrowType ( ProjectileType.PROJECTILE_FireBomb );
		m_bruteKing.FieryShockwave = true;
		m_bruteKing.m_shockwaveAction = ShockwaveSpawnFire;
	}
	
	public Vector3 ShockwavePosition { get { return m_shockwavePosition; } set { m_shockwavePosition = value; } }
	public Vector3 LeftPlatformPosition { get { return m_leftPlatformPosition; } set { m_leftPlatformPosition = value; } }
	public Vector3 RightPlatformPosition { get { return m_rightPlatformPosition; } set { m_rightPlatformPosition = value; } }
	public Vector3 RightRainPosition { get { return m_rightRainPosition; } set { m_rightRainPosition = value; } }
	public Vector3 LeftRainPosition { get { return m_leftRainPosition; } set { m_leftRainPosition = value; } }	
	public Collider LeftPlatform { get { return m_leftPlatform; } set { m_leftPlatform = value; } }
	public Collider RightPlatform { get { return m_rightPlatform; } set { m_rightPlatform = value; } }
}
