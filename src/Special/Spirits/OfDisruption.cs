/*
 * Weapon attachment whose only effect hook, PiercesShields, returns true; the other overrides
 * supply its localized name, its description and its icon.
 */
using UnityEngine;

public class OfDisruption : WeaponAttachment
{
    private static Texture2D s_spiritIcon = null;

    public OfDisruption()
    {
        m_type = AttachmentType.ATTACHMENT_Disruption;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0.0f, 0.5f, 1.0f, 1.0f);
        m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

        // Loaded by the first instance and shared with every later one through the static; if the
        // load fails, the next constructor tries again.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_disruption");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("破坏");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("破坏");
    }

    public override string GetDescription()
    {
        return Localize.String("法术无视护盾");
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("法术无视护盾");
    }
    
    public override bool PiercesShields()
    {
        return true;
    }
}
