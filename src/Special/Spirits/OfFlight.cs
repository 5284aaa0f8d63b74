/*
 * Weapon attachment that reports one additional jump through AdditionalJumps, with localized text
 * and a cached icon.
 */
using UnityEngine;

public class OfFlight : WeaponAttachment
{
    private const int ADDITIONAL_JUMPS = 1;

    private static Texture2D s_spiritIcon = null;
    
    public OfFlight()
    {
        m_type = AttachmentType.ATTACHMENT_Flight;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        m_outerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // The first instance loads the icon into the shared static; every later instance copies
        // that reference into m_spiritIcon instead of loading again, unless the earlier load
        // failed.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_flight");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("飞行");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("飞行");
    }
    
    public override string GetDescription()
    {
        return Localize.String("让你能在空中跳跃");
    }

    public override string GetShortDescription()
    {
        return Localize.String("二段跳");
    }

    public override int AdditionalJumps()
    {
        return ADDITIONAL_JUMPS;
    }
}
