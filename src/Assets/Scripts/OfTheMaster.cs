/*
 * Sets up a weapon attachment that overrides only the text getters. Apart from its type, fix,
 * colors and cached icon, this class adds no hook overrides.
 */
using UnityEngine;

public class OfTheMaster : WeaponAttachment
{
    private static Texture2D s_spiritIcon = null;
    
    public OfTheMaster()
    {
        m_type = AttachmentType.ATTACHMENT_TheMaster;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, .5f, 1, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		// The texture is loaded once and kept in the static field.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_master");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("大师"); }
    public override string GetSuffix() { return Localize.String("大师"); }
	public override string GetDescription() { return Localize.String("武器专精效果提升"); }
	
	public override string GetShortDescription() { return Localize.String("武器技能提升"); }
}
