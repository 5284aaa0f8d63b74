/*
 * Defines a melee-speed stat orb whose melee speed hook returns 2, with localized pickup text.
 */
using UnityEngine;

public class StatBoost_MeleeSpeed : StatBoost
{
    public StatBoost_MeleeSpeed()
    {
        m_boostType = BoostType.BOOST_MeleeSpeed;
    }


    public override int MeleeSpeedStatBoost()
    {
        return 2;
    }


    public static string GetItemText()
    {
        return Localize.String("近战速度提升！ "); // Increases Melee Speed!
    }
}
