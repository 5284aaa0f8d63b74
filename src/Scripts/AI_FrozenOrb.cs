using UnityEngine;

public class AI_FrozenOrb : EnemyAI 
{
	enum Orb_AIState {AI_Moving, AI_Slowing, AI_Speeding};
	
	public float	m_shotDelay;
	public int		m_shots;
	
	private float				m_shotTimer;
	private float				m_moveSpeed;
	private FrozenOrb			m_orb;
	private FlyMovement			m_flyMovement;
	private Vector3				m_moveDirection;
	private Orb_AIState			m_state;


	/// <summary>
	/// Use this for initialization
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		//cache components
		m_orb = m_character as FrozenOrb;
		m_flyMovement = m_movement as FlyMovement;
		
		m_shotTimer = m_shotDelay;
		// Starting in Speeding with m_moveSpeed at its default of 0 ramps the orb up from rest
		// before the first shot timer runs.
		m_state = Orb_AIState.AI_Speeding;
		m_moveDirection = Vector3.left;
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	protected override void Update()
	{
		if (CanAct())
		{
			base.Update();
			
			switch (m_state)
			{
				case Orb_AIState.AI_Moving:
					Moving();
					break;
				
				case Orb_AIState.AI_Slowing:
					Slowing();
					break;
				
				case Orb_AIState.AI_Speeding:
					Speeding();
					break;
			}
		}
	}
	
	/// <summary>
	/// Movement
	/// </summary>
	private void Moving()
	{
		//count down shot timer
		m_shotTimer -= Time.deltaTime;
		
		//set fly movement state
		m_flyMovement.TargetDirection = m_moveDirection;
		m_flyMovement.ForwardInput = 1.0f;
		
		//when the timer runs out, change states
		if (m_shotTimer < 0.0f)
			m_state = Orb_AIState.AI_Slowing;
		
		//check for collsions
		RaycastHit[] check = Physics.RaycastAll(transform.position, m_moveDirection, 4.0f);
		// Any matching hit within 4 units ahead counts; Contains matches every tag that includes
		// CameraBoundary.
		for (int i = (check.Length - 1); i >= 0; i--)
		{
			//hit something
			if (check[i].transform.CompareTag("Seasonal") ||
				check[i].transform.CompareTag("Hazardous") ||
				check[i].transform.tag.Contains("CameraBoundary"))
			{
				// Breaking here keeps a second matching hit from flipping the direction straight
				// back in the same frame.
				m_moveDirection *= -1.0f;
				break;
			}
		}
	}
	
	/// <summary>
	/// Slowing down for shot
	/// </summary>
	private void Slowing()
	{	
		//set fly movement state
		m_flyMovement.TargetDirection = m_moveDirection;
		m_flyMovement.ForwardInput = m_moveSpeed;
		// ForwardInput takes last frame's speed before it steps toward 0 at 2 per second, so a
		// stop from full speed takes 0.5 s. MoveTowards lands exactly on its target, which lets
		// the == 0 test below succeed.
		m_moveSpeed = Mathf.MoveTowards(m_moveSpeed, 0.0f, 2.0f * Time.deltaTime);
		
		//once stopped
		if (m_moveSpeed == 0.0f)
		{
			// Angle step between shots; for example 8 shots gives 45 degrees.
			Vector3[] shotDirections = DravalixMath.GetRadialVectors(360.0f / m_shots);
			for (int i = (shotDirections.Length - 1); i >= 0; i--)
			{
				m_orb.CastSpell(shotDirections[i]);
			}
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossIceOrbShoot);
			
			m_state = Orb_AIState.AI_Speeding;
		}
	}
	
	/// <summary>
	/// Speeding up to speed
	/// </summary>
	private void Speeding()
	{						
		//set fly movement state
		m_flyMovement.TargetDirection = m_moveDirection;
		m_flyMovement.ForwardInput = m_moveSpeed;
		m_moveSpeed = Mathf.MoveTowards(m_moveSpeed, 1.0f, 2.0f * Time.deltaTime);
		
		//once at full speed
		if (m_moveSpeed == 1.0f)
		{			
			//switch state
			m_state = Orb_AIState.AI_Moving;
			// The delay restarts only on reaching full speed, so slowing and speeding time never
			// counts toward the next shot.
			m_shotTimer = m_shotDelay;
		}
	}
}
