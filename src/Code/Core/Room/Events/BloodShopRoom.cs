/*
 * Runs the blood shop. On a first visit it places a weapon, a spell, a spirit and an aspect at
 * named child spawn points. On later visits it restores only the count of items bought, which
 * UnInitialize returns for saving. Every entry shows a random greeting, and setting NumItemsBought
 * to four or more unlocks an achievement.
 */
using UnityEngine;

public class BloodShopRoom : RoomEvent
{
    private int m_numItemsBought;

    private static string[] s_greetings = { Localize.String("想牺牲下吗？ "),
                                             Localize.String("杀戮就是我的事"),
                                             Localize.String("受虐狂的器皿"),
                                             Localize.String("代价是鲜血"),
                                             Localize.String("一分耕耘，一分收获") };
    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        if (!a_previouslyVisited)
        {
            PopulateShop();
        }
        else
        {
            if (a_savedData != null)
            {
                // The saved value is the count returned by UnInitialize on the earlier visit.
                m_numItemsBought = (int)a_savedData;
            }
        }

        // Integer Random.Range excludes its upper bound, so any of the five greetings can be
        // chosen.
        GameManager.GUI.SendMessageText(s_greetings[UnityEngine.Random.Range(0, s_greetings.Length)], true);
    }

    public override object UnInitialize()
    {
        return m_numItemsBought;
    }

    private void PopulateShop()
    {
        LootManager.GetWeapon((m_gameManager.LevelNum) + 2, transform.FindChild("SpawnPoint_Bonus").position, false, true);
        Pickup spellPickup = LootManager.GetShopSpell((m_gameManager.LevelNum) + 2, transform.FindChild("SpawnPoint_Health").position, false, true);
        LootManager.GetSpirit(transform.FindChild("SpawnPoint_Spirit").position, false, true);
        LootManager.GetAspect(transform.FindChild("SpawnPoint_Spell").position, false, true);
        // With Ghat as the astral boss the spell costs no blood, but only when the pickup really
        // is a spell.
        if (StoryManager.GetAstralBoss() == BossType.BOSS_Ghat && spellPickup is Pickup_Spell)
        {
            spellPickup.m_bloodPrice = 0;
        }
        m_numItemsBought = 0;
    }

    public int NumItemsBought
    {
        get { return m_numItemsBought; }
        set
        {
            m_numItemsBought = value;
            // PopulateShop places four items, so buying all of them unlocks the achievement.
            if (m_numItemsBought >= 4)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BUYOUT_BLOOD_SHOP);
        }
    }
}
