using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks players standing in the altar trigger and resurrects an ally when one of them presses
/// melee during active play. The altar destroys itself when there are fewer than two players.
/// </summary>
public class ResurrectionAltar : MonoBehaviour
{
	protected GameManager m_gameManager;

	/// <summary>
	/// These are localized once per altar instance. A greeting is picked at random for each
	/// resurrection.
	/// </summary>
	readonly string[] s_greetings = new string[] { Localize.String("欢迎回来"), Localize.String("这次要小心一点"), Localize.String("把尸体拿出来"), Localize.String("希望他值得") };
	readonly string s_enterPrompt = Localize.String("用你一半的健康使一个盟友复活");

	protected List<Player> m_insideAltarTrigger;

	/// <summary>
	/// Update reconciles the tracked list on any frame that had a stay callback. After this many
	/// frames without one, the next frame forces a reconcile.
	/// </summary>
	private const int NUM_FRAMES_BEFORE_FORCED_LIST_CHECK = 5;
	private bool m_calledStayThisFrame;
	private int m_frameCount;

	private List<Player> m_insideTriggerThisFrame;

	void Awake()
	{
		m_gameManager = GameObject.FindGameObjectWithTag( "GameManager" ).GetComponent<GameManager>();
		// Object.Destroy takes effect at the end of the frame, so the lists below are still
		// created and OnDestroy can use them.
		if ( m_gameManager.NumPlayers < 2 )
		{
			// No need for this in single player! Destroy self.
			Object.Destroy( gameObject );
		}
		m_calledStayThisFrame = false;
		m_frameCount = 0;
		m_insideTriggerThisFrame = new List<Player>();
		m_insideAltarTrigger = new List<Player>();
	}

	// Update is called once per frame
	void Update() 
	{
		// In the update loop we check for inputs as well as checking to see which player iwth controllers
		// which were inside the trigger still remain inside the trigger.
		
		// While the 'stay trigger' is called every fixed update, there are cases where if a player is moving very fast he 
		// won't call the stay trigger this frame, even though he's within the trigger. So we add in a backup forced
		// check that will make sure everyone who is still inside the trigger is being checked against this frame, even if
		// stay trigger was called.
		if ( m_calledStayThisFrame || m_frameCount >= NUM_FRAMES_BEFORE_FORCED_LIST_CHECK) // If the 'stay trigger' has been called this frame, we don't need to worry about the ensuring all the players are there.
		{
			// Iterating from the back lets RemoveAt drop an entry without skipping the one after
			// it.
			for (int i = m_insideAltarTrigger.Count - 1; i >= 0; i--) // We test beginning at the back and working towards the front because we expect there to eventually remove indicators.
			{
				// This player is not in the stay list for this frame, but is in the inside altar trigger.
				if ( !m_insideTriggerThisFrame.Contains( m_insideAltarTrigger[ i ] ) )
				{
					// Turn off the indicator.
					if ( m_insideAltarTrigger[ i ] != null )
					{
						m_insideAltarTrigger[i].Indicator(false);
					}

					// Remove the player. We know the list iterates from the top to avoid confusion.
					m_insideAltarTrigger.RemoveAt(i);
				}
				// Clean up any players that were destroyed while in the altar.
				else if ( m_insideAltarTrigger[ i ] != null )
				{
					// Reset the indicator in cases where the trigger was called but no stay was in fact called on the currently iterate player.
					// So it exists within the 'll inside the altar trigger this frame', but not 'all the inside the boss stay this frame'.
					m_insideAltarTrigger[ i ].Indicator( true );
				}
			}
			// Reset the frame counter
			m_frameCount = 0;
		}
		else
		{
			++m_frameCount;
		}

		// Stay results are gathered between Updates. Clearing here means the next check only sees
		// stays from the physics steps that follow.
		m_insideTriggerThisFrame.Clear();
		m_calledStayThisFrame = false;

		// At most one resurrection happens per frame: the first tracked player pressing melee
		// triggers it and the loop stops.
		for ( int i = 0; i < m_insideAltarTrigger.Count; ++i )
		{
			{
				if ( InputManager.PressingMelee( m_insideAltarTrigger[ i ].ControllerType ) && m_gameManager.State == GameManager.GameState.STATE_Active )
				{
					// Resurrect the player.
					m_gameManager.ResurrectPlayer( m_insideAltarTrigger[ i ].transform.position, this );
					m_gameManager.GUI.SendMessageText( s_greetings[ Random.Range( 0, s_greetings.Length ) ], false );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// This method is called while any object is within the confines of the altar's trigger. This allows us to track whether the player
	/// is within it or not if they are moving on the same frame (constantly redundant if there is a powerup on the ground).
	/// </summary>
	/// <param name="a_other">The other player that is within the trigger.</param>
	protected void OnTriggerStay(Collider a_other)
	{
		// This is set for any collider, not only players, so any object staying in the trigger
		// makes the next Update reconcile.
		m_calledStayThisFrame = true;

		// Check to see if the trigger entered was a player, in which case we hopefully should also have a controller.
		Player player = a_other.GetComponent<Player>();
		if (player != null)
		{
			// A player might call the stay trigger before the enter trigger, so make sure he is tracked.
			if ( !m_insideAltarTrigger.Contains( player ) )
			{
				m_insideAltarTrigger.Add( player );
			}

			// Store a reference to this player for this frame.
			m_insideTriggerThisFrame.Add(player);
		}
	}

	/// <summary>
	/// Called when a player first enters the altar's trigger.
	/// </summary>
	/// <param name="a_other">The object that entered the trigger.</param>
	protected void OnTriggerEnter(Collider a_other)
	{
		Player player = a_other.GetComponent<Player>();
		if (player != null && !m_insideAltarTrigger.Contains(player))
		{
			m_insideAltarTrigger.Add(player);
			player.Indicator(true);

			// Play some sort of dialog to tell the player what to do now.
			m_gameManager.GUI.SendMessageText( s_enterPrompt, false );
		}
	}

	/// <summary>
	/// Called when a player exits the altar's trigger.
	/// </summary>
	/// <param name="a_other">The object that exited the trigger.</param>
	protected void OnTriggerExit(Collider a_other)
	{
		Player player = a_other.GetComponent<Player>();
		if (player != null && m_insideAltarTrigger.Contains(player))
		{
			m_insideAltarTrigger.Remove(player);
			player.Indicator(false);
		}
	}

	/// <summary>
	/// Spawns the poof particles around the altar when it is no longer needed.
	/// </summary>
	public void DestroyAltar()
	{
		ParticleManager.SpawnItemPoofParticle( transform.position );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.down * 5.0f );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.up * 5.0f );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.up * 10.0f );

		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.down * 2.5f + Vector3.right * 2.5f );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.down * 2.5f + Vector3.left * 2.5f );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.up * 2.5f + Vector3.right * 2.5f );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.up * 2.5f + Vector3.left * 2.5f );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.up * 7.5f + Vector3.right * 2.5f );
		ParticleManager.SpawnItemPoofParticle( transform.position + Vector3.up * 7.5f + Vector3.left * 2.5f );
	}

	/// <summary>
	/// Called when the altar is destroyed. Turns off the indicators of any players still inside it.
	/// </summary>
	protected void OnDestroy()
	{
		if ( m_insideAltarTrigger != null )
		{
			for (int i = 0; i < m_insideAltarTrigger.Count; ++i)
			{
				if ( m_insideAltarTrigger[ i ] != null )
				{
					m_insideAltarTrigger[ i ].Indicator( false );
				}
			}

			m_insideAltarTrigger.Clear();
		}
	}

	public enum ResurrectionState
	{
		RESURRECT_None = 0,
		RESURRECT_Off,
		RESURRECT_On,
		RESURRECT_Max,
	}
}
