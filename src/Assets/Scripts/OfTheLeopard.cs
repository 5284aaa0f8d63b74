/*
 * Sets up a weapon attachment that returns 8 from JumpModifier and 5 from MagnetModifier. The
 * constructor fills the type, fix, colors and a class-wide cached spirit icon.
 */
using UnityEngine;

public class OfTheLeopard : WeaponAttachment
{
	private const float JUMP_HEIGHT_BUFF = 8;
	/// <summary>
	/// This is declared int because MagnetModifier returns int, while the jump buff is a float.
	/// </summary>
	private const int MAGNET_DISTANCE_BUFF = 5;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheLeopard()
    {
        m_type = AttachmentType.ATTACHMENT_TheLeopard;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, 1, 1, 1);
		m_outerColor = new Color(.3f, .3f, .3f, 1);
		
		// Only the first construction, or one that follows a null load, calls Resources.Load.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_leopard");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("猎豹"); }
    public override string GetSuffix() { return Localize.String("猎豹"); }
	public override string GetDescription() { return Localize.String("闪烁和跳跃高度稍稍提升"); }
	
	public override string GetShortDescription() { return Localize.String("跳跃和闪烁提升"); }
	
	public override float JumpModifier() { return JUMP_HEIGHT_BUFF; }
	public override int MagnetModifier() { return MAGNET_DISTANCE_BUFF; }
}
