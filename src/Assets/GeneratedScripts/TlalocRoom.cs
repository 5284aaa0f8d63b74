/*
 * Runs the Tlaloc event room. It shows the altar and a greeting until the altar has been used,
 * plays a looping rain sound while the room is loaded, and saves a single bool recording whether
 * the altar was spent. Update waits for the altar's m_shouldDestroy flag, then shows the message,
 * hides the altar and marks the room broken.
 */
using UnityEngine;

public class TlalocRoom : RoomEvent 
{	
	public TlalocAltar m_altar;		
	private AudioSource m_rainSFX;
	
	private bool m_broken;
	
	private string m_greeting = Localize.String("特拉洛给你恩惠。");
	private string m_midwayBrokenMessage = Localize.String("雨安抚你，提高最大健康值。");
	private string m_brokenMessage  = Localize.String("这里没你可做的事。");

	void Update()
	{
		if(!m_broken && m_initialized)
		{
			if(m_altar.m_shouldDestroy)
			{
				m_gameManager.GUI.SendMessageText(m_midwayBrokenMessage, true);
				m_altar.gameObject.SetActive(false);
				m_broken = true;
			}
		}
	}

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        m_initialized = false;		
			
        if (!a_previouslyVisited) 
        {
            PersistentManager.SetEventRoomVisited(EventType.EVENT_Tlaloc);
			m_altar.gameObject.SetActive(true);
        }
		else if (a_savedData != null)
        {			
			// The saved data is the boxed bool that UnInitialize returned.
			m_broken = (bool)a_savedData;
		}
		
		if(!m_broken)
		{
			m_gameManager.GUI.SendMessageText(m_greeting, true);
			m_altar.gameObject.SetActive(true);
		}
		else
		{
			m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
		
		// The loop starts only once per component, and UnInitialize destroys the AudioSource.
		if (m_rainSFX == null)
        {
            m_rainSFX = SoundManager.PlayInterruptibleAudioClip(SoundType.SOUND_EventRoomRain);
            m_rainSFX.loop = true;
        }		
		
        m_initialized = true;        
    }

    public override object UnInitialize()
    {
        Destroy(m_rainSFX);

        return m_broken;
    }
}
