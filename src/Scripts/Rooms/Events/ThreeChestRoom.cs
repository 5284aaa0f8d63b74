using UnityEngine;

/// <summary>
/// Holds the chest references and the running flag between visits. The field named completed
/// receives m_eventRunning, so true means no chest has been chosen yet.
/// </summary>
public class ThreeChestRoomSavedData
{
    public Chest chestOne;
    public Chest chestTwo;
    public Chest chestThree;
    public bool completed;
    public ThreeChestRoomSavedData( Chest a_chestOne, Chest a_chestTwo, Chest a_chestThree, bool a_completed )
    {
        chestOne = a_chestOne;
        chestTwo = a_chestTwo;
        chestThree = a_chestThree;
        completed = a_completed;
    }
}

/// <summary>
/// Offers three chests, of which the player may open one. Initialize either restores the chests and
/// flag from saved data or spawns fresh chests on the first visit. Update watches for a chest
/// starting to open, then removes the other two and drops them from the module's persistent
/// objects. UnInitialize packs the current state back into saved data for the next visit.
/// </summary>
public class ThreeChestRoom : RoomEvent
{
    public Transform[] m_chestSpawnPoints;
    public GameObject m_chestType;

    private Chest m_chestOne;
    private Chest m_chestTwo;
    private Chest m_chestThree;
    private bool m_eventRunning;
    private string m_greetingMessage = Localize.String("选择一个盒子。里面的东西会帮助你。");
	private string m_brokenMessage = Localize.String("这里没你可做的事。");

    public override void Initialize( Module a_module, bool a_previouslyVisited, object a_savedData )
    {
		base.Initialize( a_module, a_previouslyVisited, a_savedData );	
		
        // Restored before the visit check, so a revisit knows whether a choice is still pending.
        if (a_savedData != null)
        {
            m_chestOne = (a_savedData as ThreeChestRoomSavedData).chestOne;
            m_chestTwo = (a_savedData as ThreeChestRoomSavedData).chestTwo;
            m_chestThree = (a_savedData as ThreeChestRoomSavedData).chestThree;
            m_eventRunning = (a_savedData as ThreeChestRoomSavedData).completed;
        }
        if (!a_previouslyVisited)
        {
            // Marks the event room visited and spawns the chests only on the first visit;
            // PopulateRoomItems also sets m_eventRunning.
            PersistentManager.SetEventRoomVisited(EventType.EVENT_ToadRoom);
            PopulateRoomItems();
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
        }
		else if (m_eventRunning)
		{
			m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
		}
		else
		{
			m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
		}
    }
	
	/// <summary>
	/// The base UnInitialize is not called; the returned object is what Initialize receives as
	/// a_savedData on the next visit.
	/// </summary>
	public override object UnInitialize()
	{
		ThreeChestRoomSavedData dataToReturn = new ThreeChestRoomSavedData(m_chestOne, m_chestTwo, m_chestThree, m_eventRunning);
		return dataToReturn;
	}

    void Update()
    {
		// Once a chest starts opening, m_eventRunning is cleared, so the removal happens once and
		// persists through the saved flag.
		if (m_eventRunning)
		{
			if (m_chestOne != null && m_chestOne.IsOpening())
			{
				m_eventRunning = false;
                // The other chests are taken off the persistent list before being destroyed, so
                // they do not come back on a revisit.
                m_module.UpdatePersistentObjectList(m_chestTwo.transform.root.gameObject, false);
                m_module.UpdatePersistentObjectList(m_chestThree.transform.root.gameObject, false);
                ParticleManager.SpawnItemPoofParticle(m_chestTwo.transform.position);
                ParticleManager.SpawnItemPoofParticle(m_chestThree.transform.position);
				Destroy(m_chestTwo.transform.root.gameObject);
				Destroy(m_chestThree.transform.root.gameObject);
			}
			if (m_chestTwo != null && m_chestTwo.IsOpening())
			{
				m_eventRunning = false;
                m_module.UpdatePersistentObjectList(m_chestOne.transform.root.gameObject, false);
                m_module.UpdatePersistentObjectList(m_chestThree.transform.root.gameObject, false);
                ParticleManager.SpawnItemPoofParticle(m_chestOne.transform.position);
                ParticleManager.SpawnItemPoofParticle(m_chestThree.transform.position);
				Destroy(m_chestOne.transform.root.gameObject);
				Destroy(m_chestThree.transform.root.gameObject);
			}
			if (m_chestThree != null && m_chestThree.IsOpening())
			{
				m_eventRunning = false;
                m_module.UpdatePersistentObjectList(m_chestTwo.transform.root.gameObject, false);
                m_module.UpdatePersistentObjectList(m_chestOne.transform.root.gameObject, false);
                ParticleManager.SpawnItemPoofParticle(m_chestTwo.transform.position);
                ParticleManager.SpawnItemPoofParticle(m_chestOne.transform.position);
				Destroy(m_chestTwo.transform.root.gameObject);
				Destroy(m_chestOne.transform.root.gameObject);
			}
		}
    }

    void PopulateRoomItems()
    {
        // At least three spawn points are needed. The Chest is looked up in the prefab's children,
        // and Update destroys its root object.
        m_chestOne = (Instantiate(m_chestType, (Vector3)m_chestSpawnPoints[0].position, Quaternion.identity) as GameObject).GetComponentInChildren<Chest>();
        m_chestTwo = (Instantiate(m_chestType, (Vector3)m_chestSpawnPoints[1].position, Quaternion.identity) as GameObject).GetComponentInChildren<Chest>();
        m_chestThree = (Instantiate(m_chestType, (Vector3)m_chestSpawnPoints[2].position, Quaternion.identity) as GameObject).GetComponentInChildren<Chest>();
        m_eventRunning = true;
    }
}
