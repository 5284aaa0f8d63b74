/*
 * Sets up a weapon attachment that reports a jump modifier of 16 through JumpModifier. The
 * constructor assigns the type, fix, inner and outer colors and a class-wide cached spirit icon.
 */
using UnityEngine;

public class OfTheDragoon : WeaponAttachment
{
	private const float JUMP_HEIGHT_BUFF = 16;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheDragoon()
    {
        m_type = AttachmentType.ATTACHMENT_TheDragoon;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(.5f, 1, 0, 1);
		m_outerColor = new Color(1f, 1f, 1f, 1);
		
		// A null cache, whether on first use or after a failed earlier load, triggers a
		// Resources.Load.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_dragoon");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("龙骑兵"); }
    public override string GetSuffix() { return Localize.String("龙骑兵"); }
	public override string GetDescription() { return Localize.String("增加跳跃高度"); }
	
	public override string GetShortDescription() { return Localize.String("跳跃高度提升"); }
	
	public override float JumpModifier() { return JUMP_HEIGHT_BUFF; }
}
