/*
 * Tracks whether the Shamash altar has been used. Update polls the altar's m_shouldDestroy flag,
 * shows a message that depends on whether Gilgamesh used it, and disables the altar. UnInitialize
 * returns m_broken, which comes back as a_savedData and keeps the altar unused and silent on later
 * visits.
 */
using UnityEngine;

public class ShamashRoom : RoomEvent
{
    string m_greeting = Localize.String("沙玛什会保护你。");
    string m_midwayBrokenMessage = Localize.String("你得到铠甲。沐浴在太阳的救赎中。");
    string m_midwayBrokenSpecialMessage = Localize.String("一直走在光下，吉尔伽美什。");
    string m_brokenMessage = Localize.String("这里没你可做的事。");
    public ShamashAltar m_altar;
    bool m_broken = false;

    void Update()
    {
        if (!m_broken && m_initialized && m_altar.m_shouldDestroy)
        {
            if (m_altar.m_isGilgamesh)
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
	
	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        // The inherited m_initialized flag stays false until setup finishes, so Update cannot act
        // on the altar in the middle of Initialize.
        m_initialized = false;

        if (!a_previouslyVisited)
        {
			PersistentManager.SetEventRoomVisited(EventType.EVENT_Shamash);
			m_altar.gameObject.SetActive(true);
        }
        else if (a_savedData != null)
        {
            m_broken = (bool)a_savedData;
        }

        // Only an unbroken altar is switched on; a broken one gets no SetActive call here.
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
	
	public override object UnInitialize()
	{
		return m_broken;
	}
}
