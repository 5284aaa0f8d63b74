/*
 * Runs the healing-altar room. Initialize restores the broken flag from saved data on a revisit,
 * then either shows the greeting with the altar active or shows the refusal message. Update waits
 * for the altar to report use, shows the normal or Chulainn message, hides the altar and marks the
 * room broken. UnInitialize returns that flag as a boxed bool.
 */
using UnityEngine;
using GNU.Gettext;

public class LughRoom : RoomEvent
{
	public LughAltar m_altar;
	
	private bool m_broken;
	
	private string m_greeting = Localize.String("卢提供了喘息的机会。 ");
	private string m_midwayBrokenMessage = Localize.String("你的一些伤口愈合了。");
	private string m_midwayBrokenSpecialMessage = Localize.String("库夫林，记住我与你同在。");
	private string m_brokenMessage = Localize.String("这里没你可做的事。");
	
	public LughRoom()
	{
	}
	
	private void Update()
	{
		// m_broken makes the post-use handling run only once.
		if (m_broken == false)
		{
			if (m_initialized == true)
			{
				if (m_altar.m_shouldDestroy)
				{
					if (m_altar.m_isChulainn)
					{
						GameManager.GUI.SendMessageText(m_midwayBrokenSpecialMessage, true);
					}
					else
					{
						GameManager.GUI.SendMessageText(m_midwayBrokenMessage, true);
					}
					m_altar.gameObject.SetActive(false);
					m_broken = true;
				}
			}
		}
	}
	
	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);
		
		// Update stays idle until setup has finished.
		m_initialized = false;
		
		if (!a_previouslyVisited)
		{
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Lugh);
			m_altar.gameObject.SetActive(true);
		}
		else
		{
			// The saved data must be the boxed bool returned by UnInitialize, or the cast throws.
			if (a_savedData != null)
				m_broken = (bool)a_savedData;
		}
		
		// An unused altar is reactivated on a revisit too, so the heal stays available until it is
		// taken.
		if (!m_broken)
		{
			m_gameManager.GUI.SendMessageText(m_greeting, true);
			m_altar.gameObject.SetActive(true);
		}
		else
		{
			GameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
		
		m_initialized = true;
	}
	
	/// <summary>
	/// The flag is boxed as an object; Initialize casts it back to bool.
	/// </summary>
	public override object UnInitialize()
	{
		return m_broken;
	}
}
