/*
 * Weapon attachment that reports a value of 0.35 through ChanceToTurnArmored, with localized text
 * and a cached icon; neither description shows the number.
 */
using UnityEngine;

public class OfTheBlacksmith : WeaponAttachment
{
    /// <summary>
    /// Returned unchanged; how it is rolled against is decided by the caller.
    /// </summary>
    private const float CHANCE_TO_TURN = 0.35f;
    
    private static Texture2D s_spiritIcon = null;

    public OfTheBlacksmith()
    {
        m_type = AttachmentType.ATTACHMENT_TheBlacksmith;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        m_outerColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);

        // Loaded once into the static and shared by all instances; a missing resource leaves it
        // null and is retried later.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_blacksmith");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("铁匠");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("铁匠");
    }
    
    public override string GetDescription()
    {
        return Localize.String("心形拾取物有几率变成护甲心脏");
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("心脏 = 护甲心脏?");
    }
    
    public override float ChanceToTurnArmored()
    {
        return CHANCE_TO_TURN;
    }
}
