/*
 * Defines a spell-power stat orb that returns 1 through the ranged power hook, with localized
 * pickup text.
 */
using UnityEngine;

public class StatBoost_SpellPower : StatBoost
{
    public StatBoost_SpellPower()
    {
        m_boostType = BoostType.BOOST_SpellPower;
    }


    public override int RangedPowerStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("%法术伤害！ ");  // Increases Spell Power!
    }
}
