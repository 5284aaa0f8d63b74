/*
 * Heals every player once on the first visit and unlocks the secret-room achievement; later visits
 * only show a different message.
 */
using UnityEngine;

public class SecretHealRoom : RoomEvent
{
    string m_greetingMessage = Localize.String("雨使你缓和。你得到了健康。");
    string m_brokenMessage = Localize.String("雨是不错，但是你在这里已经没事了。");
    /// <summary>
    /// Passed unchanged to AdjustHealth, so each player gains 300 health units.
    /// </summary>
    const int HEAL_AMOUNT = 300;
	Player[] m_players;
	
    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);

        if (!a_previouslyVisited)
        {
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_FIND_SECRET_ROOM);
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
            HealPlayers();
        }
        else
        {
            m_gameManager.GUI.SendMessageText(m_brokenMessage, true);
        }
    }

    private void HealPlayers()
    {
        // Players are gathered by the "Player" tag at heal time, and tagged objects without a
        // Player component are skipped.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject player in players)
        {
            if (player.GetComponent<Player>() != null)
            {
                player.GetComponent<Player>().AdjustHealth(HEAL_AMOUNT);
            }
        }
    }
}
