/*
 * Sets up a weapon attachment that overrides two hooks, returning 5 from MovementModifier and 8
 * from JumpModifier. The constructor assigns the type, fix, colors and a cached spirit icon.
 */
using UnityEngine;

public class OfTheHare : WeaponAttachment
{
	private const float MOVEMENT_MODIFIER = 5;
	/// <summary>
	/// This is half the 16 that the dragoon attachment returns from the same hook.
	/// </summary>
	private const float JUMP_HEIGHT_BUFF = 8;
    private static Texture2D s_spiritIcon = null;
    
    public OfTheHare()
    {
        m_type = AttachmentType.ATTACHMENT_TheHare;
        m_fix = AttachmentFix.FIX_Suf;
        m_innerColor = new Color(0, 1, 1, 1);
		m_outerColor = new Color(0.0f, 0.0f, 0.0f, 1);
		
		// The texture is loaded once per class and reused by every later instance.
		if (s_spiritIcon == null)
		{
		    s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_hare");
		}
		
		m_spiritIcon = s_spiritIcon;
    }
    
    public override string GetPrefix() { return Localize.String("野兔"); }
    public override string GetSuffix() { return Localize.String("野兔"); }
	public override string GetDescription() { return Localize.String("跳跃高度和奔跑速度稍稍提升"); }
	
	public override string GetShortDescription() { return Localize.String("跳跃和奔跑提升"); }
	
	public override float MovementModifier() { return MOVEMENT_MODIFIER; }
	public override float JumpModifier() { return JUMP_HEIGHT_BUFF; }
}
