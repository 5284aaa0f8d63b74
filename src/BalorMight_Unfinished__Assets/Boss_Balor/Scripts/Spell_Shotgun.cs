/*
 * Describes the Shotgun spell at its three tiers. Awake sets the spell type and the scroll
 * texture, and the getters return tier-based name, description, flavour text and portrait icon.
 * The icon is cached per instance. An offset angle is exposed for other code.
 */
using UnityEngine;
///<summary>
///远程散射法术，以圆锥形发射投弹
///</summary>
public class Spell_Shotgun : Spell
{
    /// <summary>
    /// Read-only to other code through OffsetAngle. It defaults to 10.
    /// </summary>
    public float m_offsetAngle = 10.0f;

    protected override void Awake()
    {
        // Runs first because m_material is written in the switch below.
        base.Awake();//优先执行父类的Awake方法
        m_spellType = SpellType.SPELL_Shotgun;//将此法术的类型赋值给所有法术的基类，以声明此法术的类别
        // All three tiers use the same scroll texture. Any other tier leaves the texture
        // unchanged.
        switch (m_tier)//判断，此法术的级别
        {
            case SpellTier.TIER_I:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Shotgun_Scroll") as Texture2D;//此级别法术，调用此材质
                break;
            case SpellTier.TIER_II:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Shotgun_Scroll") as Texture2D;//此级别法术，调用此材质
                break;
            case SpellTier.TIER_III:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Shotgun_Scroll") as Texture2D;//此级别法术，调用此材质
                break;

        }

    }

    public override string GetSpellFlavorText()
    {
        return Localize.String("对付不能攻击的敌人的最好办法就是不管他。");
    }

    public override string GetSpellDescription()
    {
        // Every branch, including the default, returns the same text built from the projectile
        // count.
        switch (m_tier)
        {
            case SpellTier.TIER_I:
                return Localize.String("发射一个圆锥") + m_numProjectiles + Localize.String("投弹");
            case SpellTier.TIER_II:
            case SpellTier.TIER_III:
                return Localize.String("发射一个圆锥") + m_numProjectiles + Localize.String("投弹");
            default:
                return Localize.String("发射一个圆锥") + m_numProjectiles + Localize.String("投弹");
        }
    }

    /// <summary>
    /// 获取法术名称。
    /// </summary>
    /// <returns></returns>
    public override string GetSpellName()
    {


        // Each tier has its own name. Any other tier falls back to a placeholder name.
        switch (m_tier)
        {
            case SpellTier.TIER_I:
                return Localize.String("小型墙");//返回这个字符串
            case SpellTier.TIER_II:
                return Localize.String("Barrage");
            case SpellTier.TIER_III:
                return Localize.String("巨型墙");
            default:
                return Localize.String("法术：传递 X");
        }
    }

    ///<summary>
    ///获取法术图标
    ///</summary>
    public override Texture2D GetSpellIcon()
    {
        // Loaded once and then cached. An unknown tier leaves it null, and the load is retried on
        // each call.
        if (m_spellIcon == null)
        {
            switch (m_tier)
            {
                case SpellTier.TIER_I:
                    m_spellIcon = Resources.Load("SpellIcons/Shotgun_Portrait") as Texture2D;
                    break;
                case SpellTier.TIER_II:
                    m_spellIcon = Resources.Load("SpellIcons/Shotgun2_Portrait") as Texture2D;
                    break;
                case SpellTier.TIER_III:
                    m_spellIcon = Resources.Load("SpellIcons/Shotgun3_Portrait") as Texture2D;
                    break;
            }
        }
        return m_spellIcon;//返回图标
    }




    /// <summary>
    /// Read-only view of m_offsetAngle.
    /// </summary>
    public float OffsetAngle { get { return m_offsetAngle; } }
}
