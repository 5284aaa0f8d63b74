/*
 * Sets up a weapon attachment that overrides RevealMap to return true, and supplies its type, fix,
 * colors and cached spirit icon through the constructor.
 */
using UnityEngine;

public class OfTheCartographer : WeaponAttachment
{
    private static Texture2D s_spiritIcon = null;
    
    public OfTheCartographer()
    {
        m_type = AttachmentType.ATTACHMENT_TheCartographer;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, 1, 0, 1);
		m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1);
		
		// This is a static cache, so the texture is loaded only when no earlier instance has
		// stored it.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_cartographer");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    /// <summary>
    /// Prefix and suffix pass the same key to Localize.String.
    /// </summary>
    public override string GetPrefix() { return Localize.String("制图师"); }
    public override string GetSuffix() { return Localize.String("制图师"); }
	public override string GetDescription() { return Localize.String("点亮地图"); }
	
	public override string GetShortDescription() { return Localize.String("点亮地图"); }
	
	public override bool RevealMap() { return true; }
}
