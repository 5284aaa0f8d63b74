/*
 * Sets up a weapon attachment whose BossDamageBoost override returns 0.15. The constructor assigns
 * the type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheSlayer : WeaponAttachment
{
	private const float DAMAGE_BOOST = .15f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheSlayer()
    {
        m_type = AttachmentType.ATTACHMENT_TheSlayer;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(.5f, 1, 0, 1);
		m_outerColor = new Color(0, 0, 0, 1);
		
		if (s_spiritIcon == null)
		{
		    // Resources.Load runs only while the static field is null, and the result is shared by
		    // every instance.
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_slayer");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("杀手"); }
    public override string GetSuffix() { return Localize.String("杀手"); }
	public override string GetDescription() { return Localize.String("对首领造成额外伤害"); }
	
	public override string GetShortDescription() { return Localize.String("对首领伤害提升"); }
	
	public override float BossDamageBoost() { return DAMAGE_BOOST; }
}
