/*
 * Sets up a weapon attachment marked FIX_Pre that returns 2 from DashSpeedModifier and 0.65 from
 * DashTimeModifier. The constructor sets its colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheNimble : WeaponAttachment
{
	private const float SPEED_MODIFIER = 2;
	private const float TIME_MODIFIER = .65f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheNimble()
    {
        m_type = AttachmentType.ATTACHMENT_TheNimble;
        m_fix = AttachmentFix.FIX_Pre;
        m_innerColor = new Color(1, 1, 0, 1);
		m_outerColor = new Color(1f, 1f, 1f, 1);
		
		if (s_spiritIcon == null)
		{
		    // Resources.Load runs only while the static cache is null.
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_nimble");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    /// <summary>
    /// Prefix and suffix share one localization key.
    /// </summary>
    public override string GetPrefix() { return Localize.String("敏捷"); }
    public override string GetSuffix() { return Localize.String("敏捷"); }
	public override string GetDescription() { return Localize.String("冲刺后获得速度爆发"); }
	
	public override string GetShortDescription() { return Localize.String("冲刺后速度提升"); }
	
	public override float DashSpeedModifier() { return SPEED_MODIFIER; }
	public override float DashTimeModifier() { return TIME_MODIFIER; }
}
