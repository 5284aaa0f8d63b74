/*
 * Defines the milk orb, which raises several stats at once: 1 max health and 3 each to max mana,
 * melee power, ranged power and stagger. All of these come from one pickup of the BOOST_Milk type.
 */
using UnityEngine;

public class StatBoost_Milk : StatBoost
{
    public StatBoost_Milk()
    {
        m_boostType = BoostType.BOOST_Milk;
    }


    public override int MaxHealthStatBoost()
    {
        return 1;
    }

    public override int MaxManaStatBoost()
    {
        return 3;
    }

    public override int MeleePowerStatBoost()
    {
        return 3;
    }

    public override int RangedPowerStatBoost()
    {
        return 3;
    }

    public override int StaggerStatBoost()
    {
        return 3;
    }


    public static string GetItemText()
    {
        return Localize.String("牛奶！所有属性提升！ "); // MILK! Increases All Stats!
    }
}
