/*
 * Describes the Burst spell at its three tiers. Awake sets the spell type and the scroll texture,
 * and the getters return tier-based name, description, flavour text and portrait icon. The icon is
 * loaded once per instance.
 */
using UnityEngine;
///<summary>
///远程爆发法术，向四周散射投弹
///</summary>
public class Spell_Burst : Spell
{
    /// <summary>
    /// Duration of time in which all burst projectiles expel from the emitter.
    /// </summary>
    public float m_burstTime = 0.1f;

    protected override void Awake()
    {
        // Runs first because m_material is written in the switch below.
        base.Awake();//优先执行父类的Awake方法
        m_spellType = SpellType.SPELL_Burst;//将此法术的类型赋值给所有法术的基类，以声明此法术的类别
        // All three tiers load the same scroll texture. Any other tier leaves the material's
        // texture as it was.
        switch (m_tier)//判断，此法术的级别
        {
            case SpellTier.TIER_I:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Burst_Scroll") as Texture2D;//此级别法术，调用此材质
                break;
            case SpellTier.TIER_II:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Burst_Scroll") as Texture2D;//此级别法术，调用此材质
                break;
            case SpellTier.TIER_III:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Burst_Scroll") as Texture2D;//此级别法术，调用此材质
                break;


        }

    }

    /// <summary>
    /// The flavour text is the same for every tier.
    /// </summary>
    public override string GetSpellFlavorText()
    {
        return Localize.String("许多兽兵死于这个法术，被无止境的投弹气流悬于空中。");
    }

    public override string GetSpellDescription()
    {
        switch (m_tier)
        {
            case SpellTier.TIER_I:
                return Localize.String("乱射大量") + m_numProjectiles + Localize.String("投弹");
            case SpellTier.TIER_II:
            case SpellTier.TIER_III:
                return Localize.String("乱射大量") + m_numProjectiles + Localize.String("投弹");
            default:
                return "错误：NO TIER III BURST";
        }
    }
    

    /// <summary>
    /// 获取法术名称。
    /// </summary>
    /// <returns></returns>
    public override string GetSpellName()
    {
        // Each tier has its own name. An unknown tier falls back to a placeholder name.
        switch (m_tier)
        {
            case SpellTier.TIER_I:
                return Localize.String("小型奥术齐射");//返回这个字符串
            case SpellTier.TIER_II:
                return Localize.String("奥术齐射");
            case SpellTier.TIER_III:
                return Localize.String("大型奥术齐射");
            default:
                return Localize.String("法术：爆发 X");
        }
    }

    ///<summary>
    ///获取法术图标
    ///</summary>
    public override Texture2D GetSpellIcon()
    {
        if (m_spellIcon == null)
        {
            switch (m_tier)
            {
                case SpellTier.TIER_I:
                    m_spellIcon = Resources.Load("SpellIcons/Burst_Portrait") as Texture2D;
                    break;
                case SpellTier.TIER_II:
                    m_spellIcon = Resources.Load("SpellIcons/Burst2_Portrait") as Texture2D;
                    break;
                case SpellTier.TIER_III:
                    m_spellIcon = Resources.Load("SpellIcons/Burst3_Portrait") as Texture2D;
                    break;
            }
        }
        return m_spellIcon;//返回图标
    }

    /// <summary>
    /// Read-only access to the inspector-set burst duration.
    /// </summary>
    public float BurstTime { get { return m_burstTime; } }
}
