/*
 * Sets up a weapon attachment whose MeleeSpeedBuff returns 0.02, a value it also writes into its
 * description text.
 */
using UnityEngine;

public class OfTheNinja : WeaponAttachment
{
	private const float INCREASED_MELEE_SWING_SPEED = .02f;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheNinja()
    {
        m_type = AttachmentType.ATTACHMENT_TheNinja;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(.5f, 0, 1, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_ninja");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("忍者"); }
    public override string GetSuffix() { return Localize.String("忍者"); }
	/// <summary>
	/// The constant is concatenated into the text before Localize.String sees it. The key therefore
	/// changes if the constant changes, and float-to-string conversion follows the current culture.
	/// </summary>
	public override string GetDescription() { return Localize.String("近战挥舞时间减少" + INCREASED_MELEE_SWING_SPEED + "秒"); }
	
	public override string GetShortDescription() { return Localize.String("攻击速度提升"); }
	
	public override float MeleeSpeedBuff() { return INCREASED_MELEE_SWING_SPEED; }
}
