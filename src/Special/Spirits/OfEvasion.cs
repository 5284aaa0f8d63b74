/*
 * Weapon attachment that answers true to EvadeProjectiles; its long description adds that this
 * does not apply while casting.
 */
using UnityEngine;

public class OfEvasion : WeaponAttachment
{
    private static Texture2D s_spiritIcon = null;

    public OfEvasion()
    {
        m_type = AttachmentType.ATTACHMENT_Evasion;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0.0f, 1.0f, 0.5f, 1.0f);
        m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

        // The first instance loads the icon into the static and later instances reuse it; a failed
        // load leaves null, and the next constructor retries.
        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_evasion");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("闪避");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("闪避");
    }
    
    public override string GetDescription()
    {
        return Localize.String("法术姿态下闪避投弹（施法时不能闪避）");
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("法术姿态下闪避投弹");
    }

    public override bool EvadeProjectiles()
    {
        return true;
    }
}
