/*
 * Sets up a weapon attachment whose ManaRestoration override returns a fixed 10. The constructor
 * fills the inherited type, fix, colors and spirit icon.
 */
using UnityEngine;

public class OfTheConduit : WeaponAttachment
{
	private const int MANA_RESTORATION = 10;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheConduit()
    {
        m_type = AttachmentType.ATTACHMENT_TheConduit;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(.5f, 0, 1, 1);
		m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1);
		
		// The texture is loaded once per class, and each later instance copies the cached
		// reference into m_spiritIcon.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_conduit");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("传导"); }
    public override string GetSuffix() { return Localize.String("传导"); }
	public override string GetDescription() { return Localize.String("近战攻击恢复法力"); }
	
	public override string GetShortDescription() { return Localize.String("近战攻击恢复法力"); }
	
	public override int ManaRestoration() { return MANA_RESTORATION; }
}
