/*
 * Weapon attachment that reports a magnet distance buff of 15 through MagnetModifier, with
 * localized text and a cached icon.
 */
using UnityEngine;

public class OfMagnetism : WeaponAttachment
{
    /// <summary>
    /// An int, so callers get a whole-number bonus of 15.
    /// </summary>
    private const int MAGNET_DISTANCE_BUFF = 15;
    
    private static Texture2D s_spiritIcon = null;
    
    public OfMagnetism()
    {
        m_type = AttachmentType.ATTACHMENT_Magnetism;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        m_outerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Shared by all instances after the first successful load; a failed load is retried by the
        // next constructor.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_magnetism");
        }
        m_spiritIcon = s_spiritIcon;
    }

    public override string GetPrefix()
    {
        return Localize.String("磁力");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("磁力");
    }
    
    public override string GetDescription()
    {
        return Localize.String("闪烁攻击范围提升");
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("闪烁范围提升");
    }
    
    public override int MagnetModifier()
    {
        return MAGNET_DISTANCE_BUFF;
    }
}
