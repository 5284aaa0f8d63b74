/*
 * Sets up a weapon attachment whose HoardingBoost override returns 0.0015. Its constructor assigns
 * the type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheHoarder : WeaponAttachment
{
	private const float DAMAGE_BOOST = .0015f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheHoarder()
    {
        m_type = AttachmentType.ATTACHMENT_TheHoarder;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1, 0, 0, 1);
		m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1);
		
		if (s_spiritIcon == null)
		{
		    // The texture is loaded once and then shared through the static field by every later
		    // instance.
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_hoarder");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    /// <summary>
    /// Prefix and suffix both localize the same key.
    /// </summary>
    public override string GetPrefix() { return Localize.String("贮藏者"); }
    public override string GetSuffix() { return Localize.String("贮藏者"); }
	public override string GetDescription() { return Localize.String("根据星币增加伤害"); }
	
	public override string GetShortDescription() { return Localize.String("星币=伤害"); }
	
	public override float HoardingBoost() { return DAMAGE_BOOST; }
}
