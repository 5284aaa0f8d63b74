/*
 * Weapon attachment that reports a gravity change of -60 through GravityModifier, alongside its
 * localized text and cached icon.
 */
using UnityEngine;

public class OfFeathers : WeaponAttachment
{
    /// <summary>
    /// Returned unchanged; how it is combined with gravity is decided by the caller.
    /// </summary>
    private const float GRAVITY_ADJUSTMENT = -60.0f;

    private static Texture2D s_spiritIcon = null;
    
    public OfFeathers()
    {
        m_type = AttachmentType.ATTACHMENT_Feathers;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1.0f, 0.0f, 0.5f, 1.0f);
        m_outerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Loaded once per type and shared by all instances; it stays null and is retried if the
        // resource is missing.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_feathers");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("羽毛");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("羽毛");
    }
    
    public override string GetDescription()
    {
        return Localize.String("降低玩家的重力");
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("重力下降");
    }

    public override float GravityModifier()
    {
        return GRAVITY_ADJUSTMENT;
    }
}
