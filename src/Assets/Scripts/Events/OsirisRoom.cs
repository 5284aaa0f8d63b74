/*
 * Offers a choice among spirit pickups. A first visit spawns one pickup per item spawn point into
 * three slots. In Update, the first slot found empty removes every other remaining spirit and all
 * particle objects, and only once. UnInitialize returns the slot array, which comes back as saved
 * data on a revisit and decides whether the choice is still open.
 */
using UnityEngine;
using System;

public class OsirisRoom : RoomEvent
{
	public Transform[] m_itemSpawnPoints;
	public GameObject[] m_particles;

	private Pickup[] m_spirits;
	private string m_greetingMessage = Localize.String( "奥西里斯提供了来世的力量。好好选择。" );
	private string m_midwayBrokenMessage = Localize.String( "好好使用。" );
	private string m_brokenMessage = Localize.String( "这里没你可做的事" );
	private bool m_selectionMade;
	private bool m_eventRunning;

	public override void Initialize( Module a_module, bool a_previouslyVisited, System.Object a_savedData )
	{
		base.Initialize( a_module, a_previouslyVisited, a_savedData );

		if( !a_previouslyVisited )
		{
			PersistentManager.SetEventRoomVisited( EventType.EVENT_Osiris );
			
			// Three slots; PopulateRoomItems writes one per spawn point, so more than three spawn
			// points would go past the end.
			m_spirits = new Pickup[ 3 ];
			PopulateRoomItems();

			m_gameManager.GUI.SendMessageText( m_greetingMessage, true );
		}
		else if( a_savedData != null )
		{
			m_spirits = ( Pickup[] )a_savedData;
			// Each element overwrites the message and the flag, so the last slot decides whether
			// the event runs.
			for( int i = 0; i < m_spirits.Length; i++ )
			{
				if( m_spirits[ i ] != null )
				{
					m_gameManager.GUI.SendMessageText( m_greetingMessage, true );
					m_eventRunning = true;
				}
				else
				{
					m_gameManager.GUI.SendMessageText( m_brokenMessage, true );
					m_eventRunning = false;
				}
			}
		}
	}

	private void Update()
	{
		if( m_eventRunning )
		{
			for( int i = 0; i < m_spirits.Length; i++ )
			{
				// A slot reads null once its pickup is destroyed, and passing that null removes
				// every spirit still present.
				if( m_spirits[ i ] == null )
				{
					DestroyOtherSpirits( m_spirits[ i ] );
				}
			}
		}
	}

	private void DestroyOtherSpirits( Pickup a_pickup )
	{
		if( !m_selectionMade )
		{
			for( int i = 0; i < m_spirits.Length; i++ )
			{
				if( m_spirits[ i ] != a_pickup && m_spirits[ i ] != null )
				{
					ParticleManager.SpawnItemPoofParticle( m_spirits[ i ].transform.position );

					// Removes the spirit from the module's persisted objects before destroying it,
					// so it is not saved.
					m_module.UpdatePersistentObjectList( m_spirits[ i ].transform.root.gameObject, false );
					Destroy( m_spirits[ i ].transform.root.gameObject );
				}
				// Indexed by slot, so m_particles needs at least as many entries as m_spirits.
				Destroy( m_particles[ i ] );
			}
			// Gives a 5% chance of an extra pickup at a random spawn point.
			if( UnityEngine.Random.Range( 0f, 1f ) <= 0.05f )
			{
				int index = UnityEngine.Random.Range( 0, m_itemSpawnPoints.Length );
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_Win );
				LootManager.GetOsiris( m_itemSpawnPoints[ index ].position, false, false );
			}
			this.GameManager.GUI.SendMessageText( m_midwayBrokenMessage, true );
			m_selectionMade = true;
		}
	}

	private void PopulateRoomItems()
	{
		for( int i = 0; i < m_itemSpawnPoints.Length; i++ )
		{
			m_spirits[ i ] = LootManager.GetSpirit( m_itemSpawnPoints[ i ].position, false, false );
		}
		m_eventRunning = true;
	}

	public override System.Object UnInitialize()
	{
		return m_spirits;
	}
}
