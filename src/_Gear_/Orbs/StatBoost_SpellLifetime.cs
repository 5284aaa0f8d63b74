/*
 * Defines a spell-lifetime stat orb whose spell lifetime hook returns 1, with localized pickup
 * text.
 */
using UnityEngine;

public class StatBoost_SpellLifetime : StatBoost
{
    public StatBoost_SpellLifetime()
    {
        m_boostType = BoostType.BOOST_SpellLifetime;
    }


    public override int SpellLifetimeStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("法术范围提升！ "); // Increases Spell Area!
    }
}
