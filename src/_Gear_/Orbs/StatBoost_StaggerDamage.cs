/*
 * Defines a stagger stat orb of the BOOST_Stagger type whose stagger hook returns 1, with
 * localized pickup text.
 */
using UnityEngine;

public class StatBoost_StaggerDamage : StatBoost
{
    public StatBoost_StaggerDamage()
    {
        m_boostType = BoostType.BOOST_Stagger;
    }


    public override int StaggerStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("%动摇伤害！ "); // Increases Staggering Damage!
    }
}
