/*
 * Runs the time-altar room. On a first visit Initialize picks a random clock type from 0 to 2 and
 * configures the altar. On a revisit with the altar unused, it restores the saved type. Either way
 * it sets that type's greeting and follow-up text. Update polls the altar until it is used, then
 * may drop loot, hides the clock and marks the room broken. UnInitialize saves the type and the
 * broken flag for the next visit.
 */
using UnityEngine;
using GNU.Gettext;

/// <summary>
/// Holds the clock type and whether the altar has already been used, carried between visits.
/// </summary>
public class KaliRoomSavedData
{
    public int m_roomType;
    public bool m_isBroken;

    public KaliRoomSavedData(int a_roomType, bool a_isBroken)
    {
        m_roomType = a_roomType;
        m_isBroken = a_isBroken;
    }
}

public class KaliTimeRoom : RoomEvent
{
    public GameObject m_clock;

    private KaliTimeAltar m_altarScript;

    private bool m_isBroken = false;
    private int m_clockType;

    private KaliRoomSavedData m_data;

    private string m_greeting = Localize.String("卡莉为您提供一个独特的机会。 ");
    private string m_brokenMessage = Localize.String("这里没你可做的事。");
	private string m_midwayBrokenMessage = Localize.String("卡莉很高兴。 ");
	
    public KaliTimeRoom()
    {
    }

    /// <summary>
    /// m_isBroken makes the post-use handling run only once, and m_initialized keeps it off until
    /// setup ends.
    /// </summary>
    void Update()
    {
        if (!m_isBroken)
        {
            if (m_initialized == true)
            {
                if (m_altarScript.ClockActivated)
                {
                    // The float overload of Random.Range includes both ends, so this gives roughly
                    // a 5% chance of the extra loot.
                    if (Random.Range(0.0f, 1.0f) <= 0.05f)
                    {
                        ParticleManager.SpawnItemPoofParticle(m_clock.transform.position);
                        LootManager.GetKali(m_clock.transform.position);
                        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
                    }
    
                    // The message shown is the type-specific follow-up text set in Initialize.
                    m_clock.SetActive(false);
                    m_isBroken = true;
                    GameManager.GUI.SendMessageText(m_midwayBrokenMessage, true);
                }
            }
        }
    }

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        // Keeping the flag false during setup stops Update from polling the altar before the type
        // is applied.
        m_initialized = false;

        if (m_clock.GetComponent<KaliTimeAltar>() != null)
        {
            m_altarScript = m_clock.GetComponent<KaliTimeAltar>();
        }

        // Saved values are restored first. On a first visit the type is then overwritten by a
        // fresh random choice.
        if (a_savedData != null)
        {
            m_data = a_savedData as KaliRoomSavedData;
            m_isBroken = m_data.m_isBroken;
            m_clockType = m_data.m_roomType;
        }

        if (!a_previouslyVisited)
        {
            PersistentManager.SetEventRoomVisited(EventType.EVENT_Kali);

            // The integer range excludes 3, so the type is 0, 1 or 2.
            m_clockType = Random.Range(0, 3);
            m_altarScript.SetClockType(m_clockType);
            m_clock.SetActive(true);
            switch (m_clockType)
            {
                case 0:

                    m_greeting = Localize.String("卡利给予你一个重度过去的机会。 ");
                    m_midwayBrokenMessage = Localize.String("你感觉获得了重生。 ");
                    break;

                case 1:

                    m_greeting = Localize.String("卡莉给予你一个活在当下的机会。 ");
                    m_midwayBrokenMessage = Localize.String("你为自己手头的任务巩固了自己的决心。 ");
                    break;

                case 2:

                    m_greeting = Localize.String("卡莉给予了你一窥未来的机会。 ");
                    m_midwayBrokenMessage = Localize.String("你将眼睛固定于地平线上。 ");
                    break;

                default:

                    break;
            }
            GameManager.GUI.SendMessageText(m_greeting, true);
        }
        else if (!m_isBroken)
        {
            // Reusing the saved type keeps the same offer across visits until the altar is used.
            m_altarScript.SetClockType(m_clockType);
            m_clock.SetActive(true);
            switch (m_clockType)
            {
                case 0:

                    m_greeting = Localize.String("卡利给予你一个重度过去的机会。 ");
                    m_midwayBrokenMessage = Localize.String("你感觉获得了重生。 ");
                    break;

                case 1:

                    m_greeting = Localize.String("卡莉给予你一个活在当下的机会。 ");
                    m_midwayBrokenMessage = Localize.String("你为自己手头的任务巩固了自己的决心。 ");
                    break;

                case 2:

                    m_greeting = Localize.String("卡莉给予了你一窥未来的机会。 ");
                    m_midwayBrokenMessage = Localize.String("你将眼睛固定于地平线上。 ");
                    break;

                default:

                    break;
            }
            GameManager.GUI.SendMessageText(m_greeting, true);
        }
        else
        {
            // A used altar shows only the refusal text, and the clock is not activated.
            GameManager.GUI.SendMessageText(m_brokenMessage, true);
        }

        m_initialized = true;
    }

    /// <summary>
    /// Only the type and the broken flag are saved; the messages are rebuilt from the type on the
    /// next visit.
    /// </summary>
    public override object UnInitialize()
    {
        KaliRoomSavedData dataToSend = new KaliRoomSavedData(m_clockType, m_isBroken);
        return dataToSend;
    }
}
