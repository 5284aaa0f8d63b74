/*
 * Weapon attachment that reports a mana regeneration modifier of 0.5 through ManaRegenModifier,
 * with localized text and a cached icon.
 */
using UnityEngine;

public class OfFocus : WeaponAttachment
{
    /// <summary>
    /// Returned unchanged; how it scales regeneration is decided by the caller.
    /// </summary>
    private const float MANA_REGEN_MODIFIER = 0.5f;

    private static Texture2D s_spiritIcon = null;
    
    public OfFocus()
    {
        m_type = AttachmentType.ATTACHMENT_Focus;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(0.0f, 0.0f, 1.0f, 1.0f);
        m_outerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Loaded once and shared through the static; a missing resource leaves null and is retried
        // by the next constructor.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_focus");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("专注");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("专注");
    }
    
    public override string GetDescription()
    {
        return Localize.String("法力回复提升");
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("法力回复提升");
    }

    public override float ManaRegenModifier()
    {
        return MANA_REGEN_MODIFIER;
    }
}
