/*
 * Sets up a weapon attachment marked FIX_Pre whose AdditionalDashes override returns 1. The
 * constructor also sets colors and reuses a class-wide spirit icon.
 */
using UnityEngine;

public class OfTheHarpy : WeaponAttachment
{
	/// <summary>
	/// This is an integer count, so the hook cannot report fractional dashes.
	/// </summary>
	private const int ADDITIONAL_DASHES = 1;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheHarpy()
    {
        m_type = AttachmentType.ATTACHMENT_TheHarpy;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(1f, .5f, 0f, 1);
		m_outerColor = new Color(1f, 1f, 1f, 1);
		
		// Resources.Load is skipped when an earlier instance has already cached the texture.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_harpy");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("鹰身女妖"); }
    public override string GetSuffix() { return Localize.String("鹰身女妖"); }
	public override string GetDescription() { return Localize.String("给你一次额外的空中冲刺"); }
	
	public override string GetShortDescription() { return Localize.String("额外空中冲刺"); }
	
	public override int AdditionalDashes() { return ADDITIONAL_DASHES; }
}
