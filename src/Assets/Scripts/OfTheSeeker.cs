/*
 * Sets up a weapon attachment whose SpellMagnetAngle override returns 15. Its constructor sets
 * black inner and outer colors plus a cached spirit icon.
 */
using UnityEngine;

public class OfTheSeeker : WeaponAttachment
{
	private const float HOMING_ANGLE_BUFF = 15;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheSeeker()
    {
        m_type = AttachmentType.ATTACHMENT_TheSeeker;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, 0, 0, 1);
		m_outerColor = new Color(0, 0, 0, 1);
		
		// The texture is loaded only when the static cache is still null, so later instances share
		// one texture.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_seeker");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("追踪者"); }
    public override string GetSuffix() { return Localize.String("追踪者"); }
	public override string GetDescription() { return Localize.String("法术追踪能力提升"); }
	
	public override string GetShortDescription() { return Localize.String("法术追踪"); }
	
	public override float SpellMagnetAngle() { return HOMING_ANGLE_BUFF; }
}
