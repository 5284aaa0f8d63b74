/*
 * Traps players in a room event. When a collider whose root has a Player enters this trigger
 * outside a level transition, a coroutine moves every player in the event's movement list to the
 * bind position and roots them. At the same time the trial music starts and the bind particle
 * appears. BindPlayer is public and also releases a player: it fades the particle and switches the
 * shown message to the reward text.
 */
using UnityEngine;
using System.Collections;

public class BoundRoomTrigger : MonoBehaviour
{
	/// <summary>
	/// Message shown on each bind. BindPlayer(false) replaces it, so any later call shows the
	/// reward text instead.
	/// </summary>
	private string m_boundMessage = Localize.String( "戈兰瓦想测试你的决心。 " );
	private GameManager m_gameManager;
	private bool m_initialized;
	public BoundRoom m_roomEvent;
	public Transform m_bindPosition;
	public GameObject m_bindParticle;
	public bool m_playerCaptured;



	void Awake()
	{
		m_gameManager = GameObject.FindGameObjectWithTag( "GameManager" ).GetComponent<GameManager>();
	}




	void OnTriggerEnter( Collider a_collider )
	{
		if ( ( a_collider.transform.root.GetComponent<Player>() != null ) &&
			 ( this.m_gameManager.State != GameManager.GameState.STATE_Transitioning ) )
		{
			StartCoroutine( "TeleportPlayers", a_collider );
			SoundManager.PlayBGMAudio( SoundType.SOUND_Trial, true, false );
			m_bindParticle.SetActive( true );
			// The captured flag turns true two seconds after entry, on its own timer apart from
			// the teleport coroutine.
			Invoke( "SetCapturedPlayer", 2.0f );
		}
	}




	private void SetCapturedPlayer()
	{
		m_playerCaptured = true;
	}




	private IEnumerator TeleportPlayers( Collider a_collider )
	{
		float _offset = 0.0f;
		// With exactly two living players, they stand 3 units to either side: the first at -3 on
		// x, after which the sign flips to +3. Any other count keeps the offset at 0, so all
		// players land on the bind point.
		if ( m_gameManager.NumPlayers - m_gameManager.DeadPlayers == 2 )
		{
			_offset = -3.0f;
		}

		// A hide particle covers each player's current spot and a point 3 units above the bind
		// position, and players move 0.1 seconds later.
		for ( int i = 0; i < m_roomEvent.m_playerMovements.Count; ++i )
		{
			ParticleManager.SpawnHideShitParticle( m_roomEvent.m_playerMovements[i].collider.bounds.center );
		}
		ParticleManager.SpawnHideShitParticle( m_bindPosition.position + ( Vector3.up * 3.0f ) );
		yield return new WaitForSeconds( 0.1f );

		for ( int i = 0; i < m_roomEvent.m_playerMovements.Count; ++i )
		{
			m_roomEvent.m_playerMovements[i].transform.root.position = m_bindPosition.position + ( Vector3.right * _offset );
			yield return null;
			m_roomEvent.m_playerMovements[i].transform.root.position = m_bindPosition.position + ( Vector3.right * _offset );

			BindPlayer( m_roomEvent.m_playerMovements[i], true );
			_offset *= -1.0f;
		}

		yield return null;
	}



	public void BindPlayer( Movement a_movement, bool a_bind )
	{
		if ( a_movement != null )
		{
			if ( a_bind )
			{
				a_movement.AllowJump = false;
				a_movement.Rooted = true;
			}
			else
			{
				FadeParticle();
				a_movement.AllowJump = true;
				a_movement.Rooted = false;
				m_boundMessage = Localize.String( "你已经通过了测试并施以奖励。 " );
			}

			m_gameManager.GUI.SendMessageText( m_boundMessage, true );
		}
	}




	private void FadeParticle()
	{
		foreach ( ParticleSystem particleSystem in m_bindParticle.GetComponentsInChildren<ParticleSystem>() )
		{
			particleSystem.loop = false;
		}
	}
}
