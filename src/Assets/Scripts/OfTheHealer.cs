/*
 * Sets up a weapon attachment whose HeartRateBuff override returns 0.2. The constructor fills the
 * type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheHealer : WeaponAttachment
{
	private const float HEART_RATE_INCREASE = .2f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheHealer()
    {
        m_type = AttachmentType.ATTACHMENT_TheHealer;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, 1, .5f, 1);
		m_outerColor = new Color(0.3f, 0.3f, 0.3f, 1);
		
		// A static cache keeps one loaded texture for every instance of this class, and it is
		// reloaded only while null.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_healer");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("治疗者"); }
    public override string GetSuffix() { return Localize.String("治疗者"); }
	public override string GetDescription() { return Localize.String("罐子和箱子掉落生命拾取物几率提升"); }
	
	public override string GetShortDescription() { return Localize.String("生命掉落提升"); }
	
	public override float HeartRateBuff() { return HEART_RATE_INCREASE; }
}
