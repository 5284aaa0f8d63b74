/*
 * On the first visit only, unlocks the secret-room achievement, drops an influence pickup at every
 * spawn point and shows a greeting.
 */
using UnityEngine;

public class SecretMoneyRoom : RoomEvent
{
    public Transform[] m_itemSpawnPoints;
    string m_greetingMessage = Localize.String("???");
	
    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_FIND_SECRET_ROOM);
            PopulateRoomItems();
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
        }
    }

    void PopulateRoomItems()
    {
        for (int i = 0; i < m_itemSpawnPoints.Length; i++)
        {
            // Integer Random.Range excludes 6, so each pickup holds between 1 and 5.
            int amount = Random.Range(1, 6);
            Pickup soul = LootManager.GetInfluence(m_itemSpawnPoints[i].position, amount);
            soul.ShouldFindIdealPosition = false;
        }
    }
}
