/*
 * Offers three spirit pickups of which the player keeps one, in the same pattern as the breath
 * room: the array lives in m_spirits, returns through UnInitialize and a_savedData, and Update
 * removes the others once one is activated. Unlike the breath room, it sets no achievement and has
 * no running flag, so Update checks every slot on every frame.
 */
using UnityEngine;

public class SecretSpiritRoom : RoomEvent
{
    public Transform[] m_itemSpawnPoints;
    public GameObject[] m_particles;
    Pickup[] m_spirits;

    string m_greetingMessage = Localize.String("选择一个礼物");
    string m_brokenMessage = Localize.String("这里没你可做的事");

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            // Three slots are filled by index from m_itemSpawnPoints, so at most three spawn
            // points fit, and m_particles is indexed alongside them.
            m_spirits = new Pickup[3];
            PopulateRoomItems();
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
        }
        else if (a_savedData != null)
        {
            m_spirits = (Pickup[])a_savedData;

            // Destroyed pickups compare as null through Unity's overloaded ==, which selects the
            // broken message for that slot; a message is sent once per slot.
            for (int i = 0; i < m_spirits.Length; i++)
            {
                if (m_spirits[i] != null)
                {
                    m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
                }
                else
                {
                    m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
                }
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < m_spirits.Length; i++)
        {
            if (m_spirits[i].ItemActivated)
            {
                DestroyOtherSpirits(m_spirits[i]);
            }
        }
    }

    void DestroyOtherSpirits(Pickup pickup)
    {
        for (int i = 0; i < m_spirits.Length; i++)
        {
            if (m_spirits[i] != pickup && m_spirits[i] != null)
            {
                ParticleManager.SpawnItemPoofParticle(m_spirits[i].transform.position);
                Destroy(m_spirits[i].transform.root.gameObject);
            }
            Destroy(m_particles[i]);
        }
    }

    void PopulateRoomItems()
    {
        for (int i = 0; i < m_itemSpawnPoints.Length; i++)
        {
            m_spirits[i] = LootManager.GetSpirit(m_itemSpawnPoints[i].position, false, false);
        }
    }

    public override object UnInitialize()
    {
        return m_spirits;
    }
}
