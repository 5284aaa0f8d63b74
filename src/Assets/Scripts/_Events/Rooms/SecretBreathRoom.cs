/*
 * Offers three breath pickups, of which the player keeps one. Initialize fills m_breaths on the
 * first visit or restores it from the array UnInitialize returned last time. Update then watches
 * the pickups until one is activated and removes the others along with the decorative particles.
 */
using UnityEngine;

public class SecretBreathRoom : RoomEvent
{
    string m_greetingMessage = Localize.String("选择一个礼物");
    string m_brokenMessage = Localize.String("这里没你可做的事");
    public Transform[] m_itemSpawnPoints;
    public GameObject[] m_particles;
    /// <summary>
    /// Holds three slots, and each m_itemSpawnPoints entry fills one by index, so at most three
    /// spawn points fit; m_particles needs at least as many entries as m_breaths.
    /// </summary>
    private Pickup[] m_breaths;

    bool m_eventRunning = false;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_FIND_SECRET_ROOM);
            m_breaths = new Pickup[3];
            PopulateRoomItems();
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
        }
        else if (a_savedData != null)
        {
            m_breaths = (Pickup[])a_savedData;

            // Unity's overloaded == makes destroyed pickups compare as null; each slot sets the
            // message and m_eventRunning in turn, so the last slot checked decides the final
            // value.
            for (int i = 0; i < m_breaths.Length; i++)
            {
                if (m_breaths[i] != null)
                {
                    m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
                    m_eventRunning = true;
                }
                else
                {
                    m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
                    m_eventRunning = false;
                }
            }
        }
    }

    void Update()
    {
        if (m_eventRunning)
        {
            for (int i = 0; i < m_breaths.Length; i++)
            {
                // The first activated pickup wins and the loop stops, so DestroyOtherBreaths runs
                // once per run of the event.
                if (m_breaths[i].ItemActivated)
                {
                    DestroyOtherBreaths(m_breaths[i]);
                    m_eventRunning = false;
                    break;
                }
            }
        }
    }

    void DestroyOtherBreaths(Pickup pickup)
    {
        for (int i = 0; i < m_breaths.Length; i++)
        {
            if (m_breaths[i] != pickup && m_breaths[i] != null)
            {
                ParticleManager.SpawnItemPoofParticle(m_breaths[i].transform.position);
                Destroy(m_breaths[i].transform.root.gameObject);
            }
            Destroy(m_particles[i]);
        }
    }

    void PopulateRoomItems()
    {
        for (int i = 0; i < m_itemSpawnPoints.Length; i++)
        {
            m_breaths[i] = LootManager.GetBreath(m_itemSpawnPoints[i].position, false, false);
        }
        m_eventRunning = true;
    }

    public override object UnInitialize()
    {
        return m_breaths;
    }
}
