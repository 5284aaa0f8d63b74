/*
 * Runs a boss room. On the first visit it spawns the BossBrute prefab, counts it as a room enemy
 * and hands its AI the arena's shockwave, platform and rain positions and the platform colliders,
 * while the jump pads stay hidden. Update then waits until the module allows a room change,
 * reopens the jump pads, plays the win sound and drops loot, then disables itself. On a revisit
 * the component is disabled at once, so neither the boss nor the loot appears again.
 */
using UnityEngine;

public class BruteKingEvent : RoomEvent 
{
	#region Instance Variables
	public Transform m_bruteSpawnPoint;
	public Transform m_shockwavePosition;
	public Transform m_leftPlatformPosition;
	public Transform m_rightPlatformPosition;
	public Transform m_leftRainPosition;
	public Transform m_rightRainPosition;
	public Collider m_leftPlatform;
	public Collider m_rightPlatform;
	public GameObject m_leftJumpad;
	public GameObject m_rightJumpad;
	public GameObject m_loot;

	private Brute m_bruteKing;
	private AI_BruteKing m_bruteKingAI;
	#endregion


	#region Methods
	public override void Initialize( Module a_module, bool a_previouslyVisited = false, object a_savedData = null )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );
		
		if ( !m_previouslyVisited )
		{
			GameObject _bruteMGameObject = GameObject.Instantiate( Resources.Load(
				"Characters/Enemies/BossBrute" ),
				m_bruteSpawnPoint.position, Quaternion.identity ) as GameObject;
			a_module.UpdateCurrentEnemyRoomCount( _bruteMGameObject );
			m_bruteKing = _bruteMGameObject.GetComponent<Brute>();
			m_bruteKingAI = _bruteMGameObject.GetComponent<AI_BruteKing>();
			m_bruteKing.MoveToOptimalPosition( m_bruteSpawnPoint.position );
			
			m_bruteKingAI.ShockwavePosition = m_shockwavePosition.position;
			m_bruteKingAI.LeftPlatformPosition = m_leftPlatformPosition.position;
			m_bruteKingAI.RightPlatformPosition = m_rightPlatformPosition.position;
			m_bruteKingAI.LeftRainPosition = m_leftRainPosition.position;
			m_bruteKingAI.RightRainPosition = m_rightRainPosition.position;
			m_bruteKingAI.LeftPlatform = m_leftPlatform;
			m_bruteKingAI.RightPlatform = m_rightPlatform;
			m_leftJumpad.SetActive( false );
			m_rightJumpad.SetActive( false );
		}
		else
		{
			enabled = false;
		}
	}




	public void Update()
	{
		if ( m_initialized )
		{
			if ( ( !m_previouslyVisited ) && ( m_module.RoomChangeAllowed() ) )
			{
				m_leftJumpad.SetActive( true );
				m_rightJumpad.SetActive( true );
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );

				GameObject _fortunaLoot = Instantiate( m_loot, m_shockwavePosition.position, Quaternion.identity ) as GameObject;
				RaycastHit _hit = new RaycastHit();
				// The loot spawns at the shockwave point and is snapped down to the first surface
				// the ray hits below it. With no hit it stays where it spawned.
				if ( Physics.Raycast( _fortunaLoot.transform.position, Vector3.down, out _hit ) )
				{
					_fortunaLoot.transform.position = _hit.point;
				}

				ParticleManager.SpawnItemPoofParticle( _fortunaLoot.transform.position );
				// Disabling stops Update, so the jump pads, sound and loot happen once.
				enabled = false;
			}
		}
	}
	#endregion
}
