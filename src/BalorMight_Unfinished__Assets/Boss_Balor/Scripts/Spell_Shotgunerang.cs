using UnityEngine;
///<summary>
///远程散射回旋法术，以圆锥形发射会改变方向的投弹
///</summary>
public class Spell_Shotgunerang : Spell
{
    /// <summary>
    /// [Tier II & Tier III]:
    /// How long it takes for each egg to change direction.
    /// </summary>
    public float m_boomerangTime = 0.5f;

    /// <summary>
    /// [Tier III]:
    /// How many times each egg changes direction.
    /// </summary>
    public int m_boomerangTurns = 1;

    /// <summary>
    /// Angle at which a projectile will be cast off from the angle towards
    /// which the shotgunerang will be cast. One projectile will be cast off at
    /// a positive angle, while another will be cast off at the corresponding negative
    /// angle.
    /// </summary>
    public float m_offsetAngle = 10.0f;

    protected override void Awake()
    {
        base.Awake();//优先执行父类的Awake方法
        m_spellType = SpellType.SPELL_Shotgunerang;//将此法术的类型赋值给所有法术的基类，以声明此法术的类别
        switch (m_tier)//判断，此法术的级别
        {

            case SpellTier.TIER_II:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_Shotgunerang_Scroll") as Texture2D;//此级别法术，调用此材质
                break;
            case SpellTier.TIER_III:
                m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_ShotgunerangT3_Scroll") as Texture2D;//此级别法术，调用此材质
                break;

        }

    }

    public override string GetSpellFlavorText()
    {
        return Localize.String("做法师跟做杂耍的差不多。飞轮很显然就是杂耍。");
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
                return Localize.String("发射一个圆锥") + m_numProjectiles + Localize.String("改变方向的投弹") + m_boomerangTurns + Localize.String("时间");
            case SpellTier.TIER_III:
                return Localize.String("发射一个圆锥") + m_numProjectiles + Localize.String("改变方向的投弹") + m_boomerangTurns + Localize.String("次数");
        }

        return Localize.String("发射一个圆锥") + m_numProjectiles + Localize.String("改变方向的投弹") + m_boomerangTurns + Localize.String("次数");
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
                return Localize.String("手里剑墙");//返回这个字符串
            case SpellTier.TIER_III:
                return Localize.String("巨型手里剑墙");
        }
        return Localize.String("法术：传递回旋镖 X");
    }

    ///<summary>
    ///获取法术图标
    ///</summary>
    public override Texture2D GetSpellIcon()
    {
        // Only tiers II and III load an icon. For other tiers the cache stays null, so every call
        // retries and returns null.
        if (m_spellIcon == null)//判断此法术图标是否存在
        {
            switch (m_tier)//判断，此法术的级别
            {
                case SpellTier.TIER_II:
                    m_spellIcon = Resources.Load("SpellIcons/Shotgunerang_Portrait") as Texture2D;
                    break;
                case SpellTier.TIER_III:
                    m_spellIcon = Resources.Load("SpellIcons/ShotgunerangT3_Portrait") as Texture2D;
                    break;
            }
        }
        return m_spellIcon;//返回图标
    }

    /// <summary>
    /// Read-only access to the turn time, which defaults to 0.5.
    /// </summary>
    public float BoomerangTime { get { return m_boomerangTime; } }

    /// <summary>
    /// The int field is widened to float, so the default of 1 turn reads as 1.0.
    /// </summary>
    public float BoomerangTurns { get { return m_boomerangTurns; } }

    /// <summary>
    /// With the default of 10, the two side projectiles leave at +10 and -10 from the aim
    /// direction.
    /// </summary>
    public float OffsetAngle { get { return m_offsetAngle; } }
}
