/*
 * Keeps the blood spike active while a trade is still possible and removes it for good once it is
 * not. Initialize collects the players and restores whether the spike was already broken. Update
 * checks every frame until the spike breaks, and UnInitialize returns the broken flag so the next
 * visit starts from it. The altar sets IsBroken and m_aspectSpawned directly when it drops its
 * aspect.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodForMetalRoom : RoomEvent
{
    private List<Player> m_players;

    public GameObject m_bloodSpike;
    private string s_greeting = Localize.String("伊兹丽提出交易：金属换取鲜血。 ");
    private string s_brokenMessage = Localize.String("这里没你可做的事。");
    private string s_midwayBrokenMessage = Localize.String("为这样的牺牲你缺乏活力。 ");

    private bool m_isBroken;
    private bool m_destroySpike = true;
    public bool m_aspectSpawned;

    private void Update()
    {
        if(!m_isBroken && m_initialized)
        {
            m_destroySpike = true;
            if (!m_aspectSpawned)
            {
                // The spike stays only while some player has more than 150 health, the amount the
                // altar takes; a player at exactly 150 counts as too weak.
                for (int i = 0; i < m_players.Count; i++)
                {
                    if (m_players[i] != null)
                    {
                        if (m_players[i].CurrentHealth > 150)
                        {
                            m_destroySpike = false;
                        }

                    }
                }
            }
            // Once the aspect has spawned, the health check is skipped and the spike is removed on
            // the next frame.
            if (m_destroySpike)
            {
                ParticleManager.SpawnEnemyPoofParticle(m_bloodSpike.transform.position);
                m_bloodSpike.SetActive(false);
                m_isBroken = true;
                GameManager.GUI.SendMessageText(s_midwayBrokenMessage, true);
            }
        }
    }

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        // Keeps Update idle until m_players has been filled at the end of Initialize.
        m_initialized = false;
        if (!a_previouslyVisited)
        {
            PersistentManager.SetEventRoomVisited(EventType.EVENT_Itzli);
            m_bloodSpike.SetActive(true);
        }
        else if (a_savedData != null)
        {
            // The saved value is the broken flag: true hides the spike and keeps the room broken.
            m_bloodSpike.SetActive(!((bool)a_savedData));
            m_isBroken = (bool)a_savedData;
        }
        m_players = new List<Player>();
        if (!m_isBroken)
        {
           GameManager.GUI.SendMessageText(s_greeting, true);
        }
        else
        {
            GameManager.GUI.SendMessageText(s_brokenMessage, true);
        }
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("Player"))
        {
            Player player = p.GetComponent<Player>();
            if (player != null)
            {
                m_players.Add(player);
            }
        }
        m_initialized = true;
    }

    public override object UnInitialize()
    {
        m_players.Clear();
        m_players = null;
        return m_isBroken;
    }

    #region Accessors
    public bool IsBroken { get { return m_isBroken; } set { m_isBroken = value; } }
    #endregion
}
