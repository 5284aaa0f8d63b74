/*
 * Defines a knockback-force stat orb whose knockback hook returns 1, with localized pickup text.
 */
using UnityEngine;

public class StatBoost_KnockbackForce : StatBoost
{
    public StatBoost_KnockbackForce()
    {
        m_boostType = BoostType.BOOST_KnockbackForce;
    }


    public override int KnockbackForceStatBoost()
    {
        return 1;
    }


    public static string GetItemText()
    {
        return Localize.String("攻击提升！"); // Increases Attack!
    }
}
