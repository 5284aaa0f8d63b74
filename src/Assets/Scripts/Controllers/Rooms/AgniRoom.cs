/*
 * Runs the Agni altar room. Initialize shows the greeting and the altar unless saved data says the
 * altar is gone, and Update polls two flags on the altar each frame to post messages and remove
 * it. UnInitialize hands back whether the altar was removed, so the next visit's Initialize can
 * restore that state.
 */
using System;
using UnityEngine;

public class AgniRoom : RoomEvent 
{
	public AgniAltar m_altar;

	/// <summary>
	/// Kept across visits through UnInitialize; once true, Update stops polling the altar.
	/// </summary>
	private bool m_broken = false;
    private string m_greeting = Localize.String("为阿格尼牺牲生命并施以奖励。 ");
    private string m_usedMessage = Localize.String("阿格尼很高兴。你获得影响力。 ");
    private string m_midwayBrokenMessage = Localize.String("阿格尼为你祝福。 ");
    private string m_brokenMessage = Localize.String("这里没你可做的事。");

	private void Update()
	{
		if( m_broken == false && m_initialized )
		{
			if( m_altar.m_activated == true )
			{
				m_gameManager.GUI.SendMessageText(m_usedMessage, true);
				// Cleared here so each activation posts its message once rather than every frame.
				m_altar.m_activated = false;
			}
			
			if( m_altar.m_shouldDestroy == true )
			{
				m_gameManager.GUI.SendMessageText(m_midwayBrokenMessage, true);
				m_altar.gameObject.SetActive(false);
				m_broken = true;
			}
		}
	}

	//-------------------------------------------------------------------------------// 
	public override void Initialize (Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize (a_module, a_previouslyVisited, a_savedData);
		// Held false during setup and set true at the end, so Update does not poll the altar while
		// it is half configured.
		m_initialized = false;

		if( a_previouslyVisited == false )
		{
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Agni);
			m_altar.gameObject.SetActive(true);
		}
		else if( a_savedData != null )
		{
			// The saved bool is the value UnInitialize returned on the last visit.
			m_broken = (bool)a_savedData;
		}
		
		if( m_broken == false )
		{
			m_gameManager.GUI.SendMessageText(m_greeting, true);
			m_altar.gameObject.SetActive(true);
		}
		else
		{
			this.GameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
		
		m_initialized = true;
	}

	//-------------------------------------------------------------------------------// 
	public override object UnInitialize ()
	{
		return m_broken;
	}
}
