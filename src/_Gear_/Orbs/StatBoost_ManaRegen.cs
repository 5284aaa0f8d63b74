/*
 * Defines a mana-regen stat orb whose mana regen hook returns 1, with localized pickup text.
 */
using UnityEngine;

public class StatBoost_ManaRegen : StatBoost
{
    public StatBoost_ManaRegen()
    {
        m_boostType = BoostType.BOOST_ManaRegen;
    }


    public override int ManaRegenBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("法力恢复提升！");  // Increases Mana Regen!
    }
}
