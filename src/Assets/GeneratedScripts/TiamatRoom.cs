/*
 * Runs the Tiamat event room. On a first visit it rolls which of thirteen altar effects applies,
 * rerolling once if a lucky player drew a harmful one, then hands the type to TiamatAltar. Update
 * polls the altar; once it has fired, Update hides it after a short delay and shows the message
 * for that effect. UnInitialize saves the type and spent state in TiamatRoomSavedData, which
 * Initialize reads back to restore the altar on later visits.
 */
using UnityEngine;

public class TiamatRoomSavedData
{
    /// <summary>
    /// Holds the room's spent flag (m_isBroken), not whether the altar is live.
    /// </summary>
    public bool active;
    public int altarType;

    public TiamatRoomSavedData(int a_altarType, bool a_active)
    {
        active = a_active;
        altarType = a_altarType;
    }
}

public class TiamatRoom : RoomEvent 
{	
	private string m_greeting = Localize.String("提亚玛特引诱你沉溺在混沌之中。");
	/// <summary>
	/// Filled by the switch at the end of Initialize from the altar type, and shown when the altar
	/// fires.
	/// </summary>
	private string m_midwayBrokenMessage;
	private string m_brokenMessage = Localize.String("这里没你可做的事。");
	
	public GameObject m_altar;
	private TiamatAltar m_altarScript;
	
	private bool m_isBroken;
	private int m_altarType;

    private void Update()
    {
        if (!m_isBroken && m_initialized)
        {
            if (m_altarScript.AltarActivated)
            {
                // Invoke finds TurnOffAltar by name and leaves the altar visible for 0.25 s after
                // it fires. m_isBroken is set at once, so this branch runs only once.
                Invoke("TurnOffAltar", 0.25f);
				m_isBroken = true;
				m_gameManager.GUI.SendMessageText(m_midwayBrokenMessage, true);
            }
        }

    }

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        // Keeps Update from polling the altar until setup finishes.
        m_initialized = false;		
		
		if(m_altar.GetComponent<TiamatAltar>() != null)
		{
			m_altarScript = m_altar.GetComponent<TiamatAltar>();
		}
		
        if (a_savedData != null)
        {
				m_isBroken = (a_savedData as TiamatRoomSavedData).active;
				m_altarType = (a_savedData as TiamatRoomSavedData).altarType;
        }
			
        if (!a_previouslyVisited) 
		{
            PersistentManager.SetEventRoomVisited(EventType.EVENT_Tiamat);
						
			// The integer range excludes 13, giving 0 to 12, one value per case in TiamatAltar.
			m_altarType = Random.Range(0, 13);
						
		    if ((m_gameManager.ActivePlayers[0] != null && m_gameManager.ActivePlayers[0].GetComponent<Player>() != null && m_gameManager.ActivePlayers[0].GetComponent<Player>().GetTotalLuck() > 0) || 					
			   (m_gameManager.NumPlayers == 2 && m_gameManager.ActivePlayers[1] != null && m_gameManager.ActivePlayers[1].GetComponent<Player>() != null && m_gameManager.ActivePlayers[1].GetComponent<Player>().GetTotalLuck() > 0))
			 {
				// Types 0, 4, 6, 10 and 12 are the losses. The single reroll can still land on one
				// of them.
				if(m_altarType == 0 || m_altarType == 4 || m_altarType == 6 || m_altarType == 10 || m_altarType == 12)
				{//bad things
					m_altarType = Random.Range(0, 13);
				}
			}
			
			m_altarScript.SetAltarType(m_altarType);
			m_altar.SetActive(true);
        }
		else
		{
            // On a revisit a spent altar stays hidden, and the saved type is reapplied to the
            // altar.
            m_altar.SetActive(!m_isBroken);
            m_altarScript.SetAltarType(m_altarType);
		}
		
		if(!m_isBroken)
		{
			m_gameManager.GUI.SendMessageText(m_greeting, true);
		}
		else
		{
			m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
		
		// The default covers any type outside 0 to 12.
		switch(m_altarType)
		{
		case 0:
			m_midwayBrokenMessage = Localize.String("混沌之水撕扯你的皮肤。");
			break;
		case 1:
			m_midwayBrokenMessage = Localize.String("混沌之水治愈你的伤口。");
			break;
		case 2:			
			m_midwayBrokenMessage = Localize.String("混沌之水在你周围形成铠甲。");
			break;
		case 3:
			m_midwayBrokenMessage = Localize.String("混沌之水赐予你星币。");
			break;
		case 4:			
			m_midwayBrokenMessage = Localize.String("混沌之水剥夺你的星币。");
			break;
		case 5:			
			m_midwayBrokenMessage = Localize.String("混沌之水奖励你钥匙。");
			break;
		case 6:			
			m_midwayBrokenMessage = Localize.String("混沌之水剥夺你的钥匙。");
			break;
		case 7:			
			m_midwayBrokenMessage = Localize.String("混沌之水赐予你新的武器。");
			break;
		case 8:			
			m_midwayBrokenMessage = Localize.String("混沌之水赐予你新的法术。");
			break;
		case 9:			
			m_midwayBrokenMessage = Localize.String("混沌之水赐予你新的灵魂。");
			break;
		case 10:			
			m_midwayBrokenMessage = Localize.String("混沌之水剥夺你新的灵魂。");
			break;
		case 11:			
			m_midwayBrokenMessage = Localize.String("混沌之水改善你的状态。");
			break;
		case 12:			
			m_midwayBrokenMessage = Localize.String("混沌之水削弱你的状态。");
			break;
		default:
			m_midwayBrokenMessage = Localize.String("没事发生。");
			break;
		}
		
        m_initialized = true;
    }
	
	private void TurnOffAltar()
	{
		m_altar.SetActive(false);
	}

    public override object UnInitialize()
    {
        	// Arguments go type first, then the flag, matching the constructor's order.
        	return new TiamatRoomSavedData(m_altarType, m_isBroken);		
    }
	
}
