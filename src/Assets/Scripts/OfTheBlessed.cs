/*
 * Sets up a weapon attachment whose only gameplay override is OnHitIncrease, which returns a fixed
 * 0.1. The constructor fills the inherited type, fix, color and icon fields.
 */
using UnityEngine;

public class OfTheBlessed : WeaponAttachment
{
    private const float ON_HIT_CHANCE_INCREASE = .1f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheBlessed()
    {
        m_type = AttachmentType.ATTACHMENT_TheBlessed;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(1.0f, 0.0f, .5f, 1);
		m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1);
		
		// The icon is loaded once and cached in the static field for all later instances.
		// Resources.Load gives null for a missing asset, so in that case the load is retried on
		// each construction.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_blessed");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("祝福"); }
    public override string GetSuffix() { return Localize.String("祝福"); }
	public override string GetDescription() { return Localize.String("提高祝福的作用几率"); }
	
	public override string GetShortDescription() { return Localize.String("命中祝福触发几率提升"); }
	
	public override float OnHitIncrease() { return ON_HIT_CHANCE_INCREASE; }
}
