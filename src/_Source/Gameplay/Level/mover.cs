using UnityEngine;

/// <summary>
/// Moves along world Y or X by m_travelDistance at m_travelSpeed units per second, back and forth
/// or in a one-way loop. Translate uses local axes while the checks use world position, so this
/// assumes an unrotated object.
/// </summary>
public class mover : MonoBehaviour 
{
	public float m_travelSpeed = 4.0f;

	public float m_travelDistance;

	public bool m_upDown = true;
	public bool m_reverse;
	private bool m_goingUp = true;
	public bool m_oneWayLoop;

	private float m_endPos;
	private float m_startPos;
	
	private Vector3 m_startVector;
	private Vector3 m_endVector;

	public float m_moveDelay;
	
	private bool m_activated = true;

	// Use this for initialization
	private void Start ()
	{
		// Captured at placement, before any delay, so loops and the gizmo use the original
		// position.
		m_startVector = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		if (m_moveDelay > 0.0f)
		{
			m_activated = false;
		}
		
		// Normal: start y=10, distance 4 gives end 14, moving up first. Reverse: the end is 6 and
		// it moves down first.
		if (!m_reverse)
		{

			if (m_upDown)
			{
				m_endPos = m_travelDistance + transform.position.y;
				m_startPos = transform.position.y;
				m_endVector = new Vector3(transform.position.x, m_endPos, transform.position.z);
			}
			else
			{
				m_endPos = m_travelDistance + transform.position.x;
				m_startPos = transform.position.x;
				m_endVector = new Vector3(m_endPos, transform.position.y, transform.position.z);
			}
		}
		else
		{

			m_goingUp = false;

			if (m_upDown)
			{
				m_endPos = transform.position.y - m_travelDistance;
				m_startPos = transform.position.y;
				m_endVector = new Vector3(transform.position.x, m_endPos, transform.position.z);
			}
			else
			{
				m_endPos = transform.position.x - m_travelDistance;
				m_startPos = transform.position.x;
				m_endVector = new Vector3(m_endPos, transform.position.y, transform.position.z);
			}
		}
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// The delay counts down per frame; movement starts on the same frame it reaches zero.
		if ( !m_activated )
		{
			// If not active, have to wait until delay has elapsed
			m_moveDelay -= Time.deltaTime;
			if ( m_moveDelay <= 0.0f )
			{
				// once delay has finished, start active
				m_activated = true;
			}		
		}

		if ( m_activated )
		{
			// if is activated
			// if moving objects up and down
			if ( m_upDown )
			{
				// we're going up
				if ( m_goingUp )
				{
					// Move the object up by 
					// distance it needs to travel
					transform.Translate(new Vector3(0f, m_travelSpeed, 0f) * Time.deltaTime);
					
					// if we've passed our ending position..
					if(transform.position.y > m_endPos && !m_reverse)
					{
						// if moving at constant speed in one direction
						if (m_oneWayLoop)
						{		
							// constantly move to same start point and mvoe up 
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							// One-way loop: jump back to the start. Any overshoot past m_endPos is
							// discarded.
							transform.position = m_startVector;
						}
						else
						{
							// Turn around
							m_goingUp = false;
						}
					}
					// if reversed
					else if (transform.position.y > m_startPos && m_reverse)
					{
						// if moving at constant speed in sae direction
						if (m_oneWayLoop)
						{
							// constantly move to same end point and move up
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							// In reverse, passing the start going up wraps to the lower end point.
							transform.position = m_endVector;
						}
						else
						{
							// if moving back and forth
							// Turn around
							m_goingUp = false;
						}
					}
				}
				// if not moving up
				else
				{
					// move down
					transform.Translate(new Vector3(0f, m_travelSpeed * -1, 0f) * Time.deltaTime);
					
					if(transform.position.y < m_startPos && !m_reverse)
					{
						if (m_oneWayLoop)
						{
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							transform.position = m_endVector;
						}
						else
						{
							m_goingUp = true;
						}
					}
					else if (transform.position.y < m_endPos && m_reverse)
					{
						if (m_oneWayLoop)
						{
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							transform.position = m_startVector;
						}
						else
						{
							m_goingUp = true;
						}
					}
				}

			}
			else
			{
				if (m_goingUp)
				{
					transform.Translate(new Vector3(m_travelSpeed, 0f, 0f) * Time.deltaTime);
					
					if(transform.position.x > m_endPos && !m_reverse)
					{
						if (m_oneWayLoop)
						{
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							transform.position = m_startVector;
						}
						else
						{
							m_goingUp = false;
						}
					}
					else if (transform.position.x > m_startPos && m_reverse)
					{
						if (m_oneWayLoop)
						{
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							transform.position = m_endVector;
						}
						else
						{
							m_goingUp = false;
						}
					}
				}
				else
				{
					transform.Translate(new Vector3(m_travelSpeed * -1, 0f, 0f) * Time.deltaTime);
					
					if(transform.position.x < m_startPos && !m_reverse)
					{
						if (m_oneWayLoop)
						{
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							transform.position = m_endVector;
						}
						else
						{
							m_goingUp = true;
						}
					}
					else if (transform.position.x < m_endPos && m_reverse)
					{
						if (m_oneWayLoop)
						{
							ParticleManager.SpawnRaijinEventParticle(transform.position);
							transform.position = m_startVector;
						}
						else
						{
							m_goingUp = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Both vectors are set only in Start, so outside play mode the line is drawn between two zero
	/// vectors.
	/// </summary>
	public void OnDrawGizmos()
	{
		if ( m_upDown )
			Gizmos.color = Color.magenta;
		else
			Gizmos.color = Color.green;

		Gizmos.DrawLine(m_startVector, m_endVector);
	}
}
