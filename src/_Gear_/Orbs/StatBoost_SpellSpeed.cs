/*
 * Defines a spell-speed stat orb that returns 1 through the ranged speed hook, with localized
 * pickup text.
 */
using UnityEngine;

public class StatBoost_SpellSpeed : StatBoost
{
    public StatBoost_SpellSpeed()
    {
        m_boostType = BoostType.BOOST_SpellSpeed;
    }


    public override int RangedSpeedStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("施法速度提升！ "); // Increases Spell Speed!
    }
}
