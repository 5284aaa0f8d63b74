/*
 * Defines a max-mana stat orb whose max-mana hook returns 1, with localized pickup text.
 */
using UnityEngine;

public class StatBoost_Mana : StatBoost
{
    public StatBoost_Mana()
    {
        m_boostType = BoostType.BOOST_MaxMana;
    }


    public override int MaxManaStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("恢复最大法力！");  // Increases Max Mana!
    }
}
