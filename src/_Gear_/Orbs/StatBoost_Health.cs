/*
 * Defines a max-health stat orb whose max-health hook returns 1; every other hook keeps the base
 * behavior.
 */
using UnityEngine;

public class StatBoost_Health : StatBoost
{
    public StatBoost_Health()
    {
        m_boostType = BoostType.BOOST_MaxHealth;
    }


    public override int MaxHealthStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("最大生命值提升！");  // Increases Max Health!
    }
}
