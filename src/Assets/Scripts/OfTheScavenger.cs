/*
 * Sets up a weapon attachment whose PotDropRateBuff returns 0.15. The constructor assigns the
 * type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheScavenger : WeaponAttachment
{
	private const float INCREASED_CHANCE = .15f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheScavenger()
    {
        m_type = AttachmentType.ATTACHMENT_TheScavenger;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(.5f, 1, 0, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		if (s_spiritIcon == null)
		{
		    // The load path uses spirit_scavanger. The asset must carry exactly that name, or
		    // Resources.Load returns null and the next construction tries again.
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_scavanger");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("清道夫"); }
    public override string GetSuffix() { return Localize.String("清道夫"); }
	public override string GetDescription() { return Localize.String("罐子掉落道具几率提升"); }
	
	public override string GetShortDescription() { return Localize.String("看到罐子就砸！"); }
	
	public override float PotDropRateBuff() { return INCREASED_CHANCE; }
}
