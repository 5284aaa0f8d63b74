/*
 * Sets up a weapon attachment whose GrantsArmoredHeart override returns true as a flag for other
 * code to check. The constructor fills the type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheSavior : WeaponAttachment
{
    private static Texture2D s_spiritIcon = null;
    
    public OfTheSavior()
    {
        m_type = AttachmentType.ATTACHMENT_TheSavior;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1, 1, 1, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		// The static field holds one texture for every instance.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_savior");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("救星"); }
    public override string GetSuffix() { return Localize.String("救星"); }
	public override string GetDescription() { return Localize.String("受到伤害后生命值小于1格时，你将获得一格护甲。"); }
	
	public override string GetShortDescription() { return Localize.String("守护天使"); }
	
	public override bool GrantsArmoredHeart() { return true; }
}
