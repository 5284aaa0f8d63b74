/*
 * Stocks a half-price shop on the first visit and greets the player with a random line on every
 * visit.
 */
using UnityEngine;

public class SecretShopRoom : RoomEvent
{

	/// <summary>
	/// Random.Range(0, s_greetings.Length) picks one of these six lines with equal chance, because
	/// the upper bound is exclusive.
	/// </summary>
	static string[] s_greetings = {
		Localize.String("我找到了这个，你来买。"),
		Localize.String("你想买这些东西?"),
		Localize.String("我保证你会喜欢这些东西的。"),
		Localize.String("我做了个特别的交易。很划算。"),
		Localize.String("拜托你买吧，我还要养家糊口。"),
		Localize.String("别担心我在哪里找到这些…")
	};
	
    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_FIND_SECRET_ROOM);
            PopulateShop();
        }

        GameManager.GUI.SendMessageText(s_greetings[Random.Range(0, s_greetings.Length)], true);
    }

    private void PopulateShop()
    {
        // Each item's position comes from a named child transform, and its price is halved and
        // rounded down, so 75 becomes FloorToInt(37.5) = 37.
        Pickup up = LootManager.GetShopUtilityItem(transform.FindChild("SpawnPoint_Bonus").position, true, false);
        up.m_price = Mathf.FloorToInt(up.m_price / 2.0f);

        up = LootManager.GetFullHeart(transform.FindChild("SpawnPoint_Health").position, true, false);
        up.m_price = Mathf.FloorToInt(up.m_price / 2.0f);

        up = LootManager.GetSpirit(transform.FindChild("SpawnPoint_Spirit").position, true, false);
        up.m_price = Mathf.FloorToInt(up.m_price / 2.0f);

        up = LootManager.GetShopSpell(m_gameManager.LevelNum, transform.FindChild("SpawnPoint_Spell").position, true, false);
        // The spell is free when the astral boss is Ghat, and the halving that follows keeps it at
        // 0.
        if (StoryManager.GetAstralBoss() == BossType.BOSS_Ghat && up is Pickup_Spell)
        {
            up.m_price = 0;
        }

        up.m_price = Mathf.FloorToInt(up.m_price / 2.0f);
    }
}
