using UnityEngine;
///<summary>
///远程爆发回旋法术，向四周散射会改变方向的投弹
///</summary>
public class Spell_Bursterang : Spell
{

    /// <summary>
    /// [Tier I & Tier II]:
    /// Duration of time in which all bursterang projectiles expel from the emitter.
    /// </summary>
    public float m_burstTime = 0.1f;

    /// <summary>
    /// [Tier II & Tier III]:
    /// Duration of time taken for each bursterang to change direction towards the player.
    /// </summary>
    public float m_boomerangTime = 0.5f;

    /// <summary>
    /// [Tier III]:
    /// Number of times a bursterang projectile changes direction.
    /// </summary>
    public int m_boomerangTurns = 1;

    protected override void Awake()
    {
        base.Awake();//优先执行父类的Awake方法
        m_spellType = SpellType.SPELL_Bursterang;//将此法术的类型赋值给所有法术的基类，以声明此法术的类别
        switch (m_tier)//判断，此法术的级别
        {

            case SpellTier.TIER_II:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Bursterang_Scroll") as Texture2D;//此级别法术，调用此材质
                break;
            case SpellTier.TIER_III:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_BursterangT3_Scroll") as Texture2D;//此级别法术，调用此材质
                break;

        }

    }

    public override string GetSpellFlavorText()
    {
        return Localize.String("不知道他们什么时候开始、结束的，也不知道他们去哪里，或者他们从哪里来。绝不部分人没时间想这些问题。");
    }

    /// <summary>
    /// Tiers II and III differ only in the trailing word. Any other tier falls through to the tier
    /// III wording.
    /// </summary>
    public override string GetSpellDescription()
    {
        switch (m_tier)//判断，此法术的级别
        {
            case SpellTier.TIER_II:
                return Localize.String("乱射大量") + m_numProjectiles + Localize.String("法术改变方向") + m_boomerangTurns + Localize.String("时间");
            case SpellTier.TIER_III:
                return Localize.String("乱射大量") + m_numProjectiles + Localize.String("法术改变方向") + m_boomerangTurns + Localize.String("次数");
        }

        return Localize.String("乱射大量") + m_numProjectiles + Localize.String("法术改变方向") + m_boomerangTurns + Localize.String("次数");
    }

    /// <summary>
    /// 获取法术名称。
    /// </summary>
    /// <returns></returns>
    public override string GetSpellName()
    {
        switch (m_tier)
        {
            case SpellTier.TIER_II:
                return Localize.String("手里剑齐射");//返回这个字符串
            case SpellTier.TIER_III:
                return Localize.String("法术：手里剑齐射");
        }
        return Localize.String("法术：爆发回旋镖 X");
    }

    ///<summary>
    ///获取法术图标
    ///</summary>
    public override Texture2D GetSpellIcon()
    {
        if (m_spellIcon == null)//判断此法术图标是否存在
        {
            switch (m_tier)//判断，此法术的级别
            {
                case SpellTier.TIER_II:
                    m_spellIcon = Resources.Load("SpellIcons/Bursterang_Portrait") as Texture2D;
                    break;
                case SpellTier.TIER_III:
                    m_spellIcon = Resources.Load("SpellIcons/BursterangT3_Portrait") as Texture2D;
                    break;
            }
        }
        return m_spellIcon;//返回图标
    }

    /// <summary>
    /// Read-only access to the inspector burst time, which defaults to 0.1 s.
    /// </summary>
    public float BurstTime { get { return m_burstTime; } }

    public float BoomerangTime { get { return m_boomerangTime; } }

    /// <summary>
    /// The int field is widened to float, so the default of 1 turn reads as 1.0.
    /// </summary>
    public float BoomerangTurns { get { return m_boomerangTurns; } }
}
