/*
 * Weapon attachment that reports a luck increase of 1 through LuckIncrease, with localized text
 * and a cached icon; neither description gives the number.
 */
using UnityEngine;

public class OfLuck : WeaponAttachment
{
    private const int LUCK_AMOUNT = 1;
    
    private static Texture2D s_spiritIcon = null;
    
    public OfLuck()
    {
        m_type = AttachmentType.ATTACHMENT_Luck;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);
        m_outerColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Loaded by the first instance and reused by every later one; if it fails, it stays null
        // until a later constructor loads it.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_luck");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("幸运");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("幸运");
    }
    
    public override string GetDescription()
    {
        return Localize.String("你感觉运气很好");
    }

    public override string GetShortDescription()
    {
        return Localize.String("你感觉运气很好");
    }

    public override int LuckIncrease()
    {
        return LUCK_AMOUNT;
    }
}
