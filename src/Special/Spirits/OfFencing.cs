/*
 * Weapon attachment that reports a parry window change of 0.2 through ParryWindowModifier, with
 * localized text and a cached icon.
 */
using UnityEngine;

public class OfFencing : WeaponAttachment
{
    private const float PARRY_WINDOW_ADJUSTMENT = 0.2f;
    
    private static Texture2D s_spiritIcon = null;
    
    public OfFencing()
    {
        m_type = AttachmentType.ATTACHMENT_Fencing;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0.5f, 0.0f, 1.0f, 1.0f);
        m_outerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // The static holds the icon after the first successful load, so later instances skip
        // Resources.Load.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_fencing");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    /// <summary>
    /// Unlike the other spirits here, its prefix and suffix texts differ.
    /// </summary>
    public override string GetPrefix()
    {
        return Localize.String("击剑者");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("击剑");
    }
    
    public override string GetDescription()
    {
        return Localize.String("招架时机变长");
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("招架时机变长");
    }

    public override float ParryWindowModifier()
    {
        return PARRY_WINDOW_ADJUSTMENT;
    }
}
