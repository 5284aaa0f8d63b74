/*
 * Defines a melee-power stat orb whose melee power hook returns 1, with localized pickup text.
 */
using UnityEngine;

public class StatBoost_MeleePower : StatBoost
{
    public StatBoost_MeleePower()
    {
        m_boostType = BoostType.BOOST_MeleePower;
    }


    public override int MeleePowerStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("%近战伤害！ ");  // Increases Melee Power!
    }
}
