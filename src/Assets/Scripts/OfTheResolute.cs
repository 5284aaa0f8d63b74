/*
 * Sets up a weapon attachment marked FIX_Pre whose InvulnerableTimeModifier returns 1.0. The
 * constructor fills its colors and a class-wide cached spirit icon.
 */
using UnityEngine;

public class OfTheResolute : WeaponAttachment
{
	private const float INVULNERABLE_BUFF = 1.0f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheResolute()
    {
        m_type = AttachmentType.ATTACHMENT_TheResolute;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(0, .5f, 1, 1);
		m_outerColor = new Color(1f, 1f, 1f, 1);
		
		if (s_spiritIcon == null)
		{
		    // The texture is loaded once per class through the static cache.
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_resolute");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("坚决"); }
    public override string GetSuffix() { return Localize.String("坚决"); }
	public override string GetDescription() { return Localize.String("被击中后无敌时间延长"); }
	
	public override string GetShortDescription() { return Localize.String("无敌时间延长"); }
	
	public override float InvulnerableTimeModifier() { return INVULNERABLE_BUFF; }
}
