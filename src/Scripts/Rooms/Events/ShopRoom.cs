/*
 * Stocks a shop room with one utility item, a full heart, a spirit and a spell on the first visit,
 * and greets the player with a random localized line on every entry.
 */
using UnityEngine;

public class ShopRoom : RoomEvent
{
    static string[] s_greetings = { Localize.String("在这里，陌生人。"), Localize.String("看见什么特别的了吗？"), Localize.String("倦人的商品"), Localize.String("也许我能帮忙"), Localize.String("我也许有你感兴趣的东西") };

    public override void Initialize( Module a_module, bool a_previouslyVisited, object a_savedData )
    {
		base.Initialize( a_module, a_previouslyVisited, a_savedData );
		
        // Stock is spawned only on the first visit, so a revisit does not add duplicate items.
        if (!a_previouslyVisited)
        {
            PopulateShop();
        }

        m_gameManager.GUI.SendMessageText(s_greetings[Random.Range(0, s_greetings.Length)], true);
    }
	
	void PopulateShop()
	{
        LootManager.GetShopUtilityItem(transform.FindChild("SpawnPoint_Bonus").position, true, false);
        LootManager.GetFullHeart(transform.FindChild("SpawnPoint_Health").position, true, false);
        LootManager.GetSpirit(transform.FindChild("SpawnPoint_Spirit").position, true, false);
        Pickup myPickup = LootManager.GetShopSpell(m_gameManager.LevelNum, transform.FindChild("SpawnPoint_Spell").position, true, false);
        // The spell slot is made free only when the astral boss is Ghat and the drawn pickup
        // really is a spell.
        if (StoryManager.GetAstralBoss() == BossType.BOSS_Ghat && myPickup is Pickup_Spell)
        {
            myPickup.m_price = 0;
        }
	}
}
