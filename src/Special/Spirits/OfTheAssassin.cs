/*
 * Weapon attachment that reports a damage boost of 1.0 for attacks from behind through
 * DamageBoostFromBehind, with localized text and a cached icon.
 */
using UnityEngine;

public class OfTheAssassin : WeaponAttachment
{
    private const float DAMAGE_BOOST = 1.0f;

    private static Texture2D s_spiritIcon = null;

    public OfTheAssassin()
    {
        m_type = AttachmentType.ATTACHMENT_TheAssassin;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1.0f, 0.0f, 1.0f, 1.0f);
        m_outerColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);

        if (s_spiritIcon == null)
        {
            s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_assassin");
        }
        m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix()
    {
        return Localize.String("刺客");
    }
    
    public override string GetSuffix()
    {
        return Localize.String("刺客");
    }
    
    public override string GetDescription()
    {
        // 100 × 1.0 gives 100, formatted into the text before localization, so the key already
        // contains the number.
        return Localize.String(string.Format("背后攻击敌人造成{0}%额外伤害", 100 * DAMAGE_BOOST));
    }
    
    public override string GetShortDescription()
    {
        // Looked up with an English key, unlike the other strings here.
        return Localize.String("Backstab!");
    }

    public override float DamageBoostFromBehind()
    {
        return DAMAGE_BOOST;
    }
}
