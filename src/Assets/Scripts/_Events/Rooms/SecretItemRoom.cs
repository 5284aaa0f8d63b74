/*
 * On the first visit only, unlocks the secret-room achievement, rolls a room type and spawns one
 * reward at m_itemSpawnPoint, then shows a greeting.
 */
using UnityEngine;

public class SecretItemRoom : RoomEvent
{

    int m_roomType = 0;
    string m_greetingMessage = Localize.String("这看起来…很强大。");
    public Transform m_itemSpawnPoint;
    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_FIND_SECRET_ROOM);
            // Integer Random.Range excludes the upper bound, so this yields 0 or 1 with equal
            // chance.
            m_roomType = Random.Range(0, 2);
            PopulateRoomItems();
        }
    }

    void PopulateRoomItems()
    {
        // Type 0 splits again fifty-fifty between a unique weapon and a unique spell; type 1
        // spawns milk and replaces the greeting with its own line.
        if (m_roomType == 0)
        {
            if (DravalixMath.FiftyFifty())
            {
                Pickup weapon = LootManager.GetUniqueWeapon(m_itemSpawnPoint.position, false, false);
            }
            else
            {
                Pickup sphere = LootManager.GetUniqueSpell(m_itemSpawnPoint.position, false, false);
            }
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
        }
        else
        {
            Pickup milk = LootManager.GetMilk(m_itemSpawnPoint.position, false, false);
            m_greetingMessage = Localize.String("那是…麦克吗?!?!?");
            m_gameManager.GUI.SendMessageText(m_greetingMessage, true);
        }

    }
}
