using UnityEngine;
using System.Collections.Generic;
/// <summary>AI for the Burrowing worm enemy.</summary>
public class AI_SpitWorm : EnemyAI
{	
	/// <summary>Current AI state.</summary>
	private WormAIState m_aiState;
	
	/// <summary>Reference to the AI worm character controller.</summary>
	private SpitWorm m_spitWorm;
	
	/// <summary>Chances of attacking.</summary>
	private float m_spitChance = float.PositiveInfinity;
	
	/// <summary>Shortest duration of stay underground.</summary>
	private float m_minBurrowedTime = 0.5f;
	
	/// <summary>Longest duration of stay underground.</summary>
	private float m_maxBurrowedTime = 1.0f;
	
	/// <summary>Duration of stay underground.</summary>
	private float m_burrowTimer;
	
	/// <summary>How far can the worm see.</summary>
	private float m_spitRange = 50;
	
	/// <summary>Medium Green Modifier.</summary>
	private Color m_mediumColor = new Color(1.0f/255.0f, 100.0f / 255.0f, 80.0f / 255.0f);

	/// <summary>Medium Blue Modifier.</summary>
	private Color m_mediumColor2 = new Color(16.0f / 255.0f, 0.0f, 210.0f / 255.0f);

    /// <summary>Hard Orange Modifier.</summary>
	private Color m_hardColor = new Color(142.0f / 255.0f, 86.0f / 255.0f, 0.0f);

	/// <summary>Hard Green Modifier.</summary>
	private Color m_hardColor2 = new Color(111.0f / 255.0f, 158.0f / 255.0f, 6.0f / 255.0f);

	/// <summary>Does we burrow?</summary>
	private bool m_burrows;

	/// <summary>The states of the worm AI.</summary>
	public enum WormAIState
	{
		AI_Init,
		AI_Setup,
		AI_Patrol,
		AI_Decide,
		AI_Hiding,
		AI_Hidden,
		AI_Emerging,
		AI_Spitting,
		AI_Chase
	}

	/// <summary>Available points that the worm can use in his room.</summary>
	private Waypoint[] m_availablePoints;

	/// <summary>
	/// When set, medium and hard difficulty tint the material; otherwise its colors are left alone.
	/// </summary>
	public bool m_colorChange = false;

	public Texture m_astralEmissive;

	/// <summary> Ai State getter </summary>
	public WormAIState AIState
	{
		get { return m_aiState; }
	}

	/// <summary> Range at which Worm will initiate attacks </summary>
	public float SpitRange
	{
		get {return m_spitRange; }
		set {m_spitRange = value; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		m_spitWorm = m_character as SpitWorm;
	}
	
	protected override void Start()
	{
		base.Start();
		m_aiState = WormAIState.AI_Init;
		// Waypoints are gathered once from the spawn position; Hidden later teleports the worm
		// among them.
		FindAvailableWaypoints(transform.position);
		SetupDifficulty();
	}

	/// <summary>
	/// Levels 1-3 fire one projectile, 4-6 fire three, 7-9 fire three and also burrow with the hide
	/// animation at 1.5x speed. Any other level keeps the defaults of one projectile and no
	/// burrowing.
	/// </summary>
	private void SetupDifficulty()
	{
		switch(m_spitWorm.DifficultyLevel)
		{
		case 1:
		case 2:
		case 3:
			m_spitWorm.ProjectileCount = 1;
			m_burrows = false;
			break;
		case 4:
		case 5:
		case 6:
			m_spitWorm.ProjectileCount = 3;
			m_burrows = false;
			if(m_colorChange)
			{
				transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_mediumColor);
				transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_mediumColor2);
			}
			break;
		case 7:
		case 8:
		case 9:
			m_spitWorm.ProjectileCount = 3;
			m_burrows = true;
			m_spitWorm.SetHideSpeed(1.5f);	
			if(m_colorChange)
			{
				transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_hardColor);
				transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_hardColor2);
			}
			break;
		default:
			break;
		}
		// Runs after the tint above, so the emissive color copies the difficulty's primary color.
		if(m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null)
		{
			transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
			transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor",
					transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
			transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", 0.63f);
		}
	}
	
	protected override void Update()
	{
		base.Update();

		if(m_gameManager.State == GameManager.GameState.STATE_Active)
		{
			switch(m_aiState)
			{

			case WormAIState.AI_Init:
				Init();
				break;
			case WormAIState.AI_Setup:
				Setup();
				break;
			case WormAIState.AI_Decide:
				Decide();
				break;
			case WormAIState.AI_Spitting:
				Spitting();
				break;
			case WormAIState.AI_Hiding:
				Hiding();
				break;
			case WormAIState.AI_Hidden:
				Hidden();
				break;
			case WormAIState.AI_Emerging:
				Emerging();
				break;
			}
		}
	}

	/// <summary>
	/// Emerge from underground.
	/// </summary>
	private void Emerging()
	{
		// Waits for the unhide animation to settle into idle before acting again.
		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle 
		    || m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle)
		{	
			m_aiState = WormAIState.AI_Decide;
		}
	}
	
	/// <summary>
	/// Stay underground.
	/// </summary>
	private void Hidden()
	{
		// When the timer runs out, up to three random waypoints are tried for one with no enemy
		// within 12 units. If all three have one nearby, the worm still emerges at the last pick.
		if(m_burrowTimer < 0.0f)
		{
			for (int i = 0; i < 3; i++)
			{
				// Needs at least one available point; with an empty array this index throws.
				transform.position = m_availablePoints[Random.Range(0, m_availablePoints.Length)].transform.position;
				if (!CheckForNearbyEnemies())
				{
					break;
				}
			}
			m_spitWorm.SetHidden(false);
			m_spitWorm.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Unhide);
			m_aiState = WormAIState.AI_Emerging;
		}
		else
		{
			m_burrowTimer -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Disappear underground.
	/// </summary>
	private void Hiding()
	{
		// The worm only vanishes once the hide animation has returned to idle.
		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle 
		    || m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle)
		{
			m_spitWorm.SetHidden(true);
			m_aiState = WormAIState.AI_Hidden;
			SetBurrowTimer();
		}
	}
	
	/// <summary>
	/// intiialzie
	/// </summary>
	private void Init()
	{
		m_aiState = WormAIState.AI_Setup;
	}
	
	/// <summary>
	/// setup
	/// </summary>
	private void Setup()
	{
		m_movement.m_jumpHeight = m_movement.m_jumpBoostModifier;
		if(m_spitWorm.StartBurrowed)
		{
			// Starting in Hidden makes the first appearance go through the waypoint pick in
			// Hidden.
			m_aiState = WormAIState.AI_Hidden;
			SetBurrowTimer();
		}
		else
		{
			m_aiState = WormAIState.AI_Decide;
		}
	}
	/// <summary>
	/// Attack player
	/// </summary>
	private void Attack()
	{
		m_aiState = WormAIState.AI_Spitting;
		// The vector is unused for aim; SpitWorm aims from its facing and the player's position.
		m_character.CastSpell(Vector3.zero);
	}
	
	/// <summary>
	/// Burrow back into the ground.
	/// </summary>
	private void Hide()
	{
		m_aiState = WormAIState.AI_Hiding;
		m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hide);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpitWormSubmerge);
	}
	
	/// <summary>
	/// Spit.
	/// </summary>
	private void Spitting()
	{
		// After a spit settles, burrowing worms dig back in; the others pick a new action.
		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle 
		    || m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle)
		{
			if(m_burrows)
			{
				Hide();
			}
			else
			{
				m_aiState = WormAIState.AI_Decide;
			}
		}
	}
	
	/// <summary>
	/// decide
	/// </summary>
	private void Decide()
	{
		if (!HasTarget())
		{	
			// 10% chance per second to flip worm around.
			if (DravalixMath.Rand01() < 0.1f * Time.deltaTime)
			{
				m_spitWorm.Forward = (Character.ForwardDirection) (-1 * (int) m_spitWorm.Forward);
			}
			SearchForEnemies();
		}
		else
		{
			// A burrowing worm with an enemy within 12 units hides instead of spitting.
			if(m_burrows && CheckForNearbyEnemies())
			{
				Hide();
			}
			// Checks transform distance instead of collider distance
			else if (Vector3.Distance(transform.position, m_attackTarget.transform.position) <= m_spitRange)
			{
				//hack fix. in case of player facing backwards.
				if (m_character.collider.bounds.min.x < m_attackTarget.transform.position.x)
				{
					m_character.Forward = Character.ForwardDirection.FORWARD_Right;
				}
				else if(m_character.collider.bounds.max.x > m_attackTarget.transform.position.x)
				{
					m_character.Forward = Character.ForwardDirection.FORWARD_Left;
				}

					// m_spitChance is infinite, so any positive deltaTime passes the roll and only
					// the state checks gate the attack. With deltaTime 0 the product is NaN and
					// the roll fails.
					if (Random.Range(0.0f, 1.0f) <= m_spitChance * Time.deltaTime
					    && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack
					    && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack
					    && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleePostSwingAttack
					    && m_character.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_Stunned)
					{
						Attack();
					}
			}
			else
			{
				// Dropping the target sends the next Decide back to searching.
				ClearTarget();
			}
			
		}
	}
	
	/// <summary>
	/// Determine if there is a player near the worm.
	/// </summary>
	/// <returns><c>true</c>, if there was a nearby enemies was checked, <c>false</c> otherwise.</returns>
	private bool CheckForNearbyEnemies()
	{
		Character _character;
		
		// Colliders are resolved to the Character on their root, so hits on child colliders count
		// for their owner.
		Collider[] _colliders = Physics.OverlapSphere(collider.bounds.center, 12);
		for (int i = _colliders.Length - 1; i >= 0; i--)
		{
			_character = _colliders[i].transform.root.GetComponent<Character>();
			if (_character != null && FactionManager.IsEnemy(m_character, _character))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Find the available points in the room for the worm to use.
	/// </summary>
	/// <param name="a_position">The point in space used to scan the room.</param>
	private void FindAvailableWaypoints(Vector3 a_position)
	{
		// If a wall exists between the 2 spheres, the node will not be added.
		Waypoint[] _points = Pathfinding.FindWalkablePoints(Pathfinding.FindNearestWaypoint(m_gameManager.Level.CurrentModule.Waypoints, a_position));
		// Sort the points by x coordinate.
		System.Array.Sort(_points, delegate(Waypoint x, Waypoint y) {
			// Ascending x, so the first and last entries are the room's outer ends.
			Vector3 _temp = x.transform.position;
			return _temp.x.CompareTo((y.transform.position.x));
		});
		// Add the points to a list to trim off the ends that are reachable, but not available.
		List<Waypoint> _trueWaypoints = new List<Waypoint>(_points);
		// Trim the waypoints.
		_trueWaypoints.RemoveAt(0);
		// Needs at least two points or these removals throw; with exactly two the result is empty.
		_trueWaypoints.RemoveAt(_trueWaypoints.Count - 1);
		m_availablePoints = _trueWaypoints.ToArray();
	}
	
	/// <summary>
	/// Set amount of time worm has to stay burrowed.
	/// </summary>
	private void SetBurrowTimer()
	{
		// Float overload, so the stay lasts 0.5 to 1.0 seconds inclusive.
		m_burrowTimer = Random.Range(m_minBurrowedTime, m_maxBurrowedTime);
	}

}
