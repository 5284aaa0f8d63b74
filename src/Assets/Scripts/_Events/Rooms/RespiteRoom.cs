/*
 * Sets up a rest room: on the first visit it places a breath pickup, a spirit pickup and one full
 * heart per health spawn point, and Start moves every tagged player to m_playerStartPoint. Later
 * visits only show the greeting again.
 */
using UnityEngine;

public class RespiteRoom : RoomEvent 
{
	static string s_greeting = Localize.String("受欢迎的休息");
	
    public Transform m_breathSpawnPoint;
    public Transform[] m_HealthSpawnPoints;
    public Transform m_SpiritSpawnPoint;
	
	public Transform m_playerStartPoint;
	
    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            PopulateRespite();
        }
        GameManager.GUI.SendMessageText(s_greeting, true);
    }
	
	public void Start()
	{
		// Reads the inherited m_previouslyVisited flag, so players are repositioned on the first
		// visit only and not when they come back.
		if(m_playerStartPoint != null && !m_previouslyVisited)
		{
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			foreach(GameObject go in players)
			{
				go.transform.position = m_playerStartPoint.position;
			}
		}
	}

    private void PopulateRespite()
    {
        Pickup b = LootManager.GetBreath(m_breathSpawnPoint.position, false, false);

        Pickup hp = LootManager.GetSpirit(m_SpiritSpawnPoint.position, false, false);

        for (int i = 0; i < m_HealthSpawnPoints.Length; i++)
        {
            Pickup p = LootManager.GetFullHeart(m_HealthSpawnPoints[i].position, false, false);
        }
    }
}
