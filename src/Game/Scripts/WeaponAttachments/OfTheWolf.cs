using UnityEngine;
/*
 *************************************************
 * WeaponAttachment::THEWOLF
 * 
 *************************************************
 */
public class OfTheWolf : WeaponAttachment 
{
	//CONSTANTS
	private const float MOVEMENT_MODIFIER	= 5.0f;
	/// <summary>
	/// Kept as an int because MagnetModifier returns int. The float movement boost is half of the
	/// one in OfTheSwift.
	/// </summary>
	private const int MAGNET_DISTANCE_BUFF	= 5;

	private static Texture2D s_spiritIcon;

	/// <summary>
	/// Suffix by default. The icon is loaded once into the static field and shared by all
	/// instances.
	/// </summary>
	public OfTheWolf()
	{
		m_type = AttachmentType.ATTACHMENT_TheWolf;
		m_fix = AttachmentFix.FIX_Suf;
		m_innerColor = new Color(1, 0.5f, 0);
		m_outerColor = new Color(0.3f, 0.3f, 0.3f);
		if( s_spiritIcon == null )
		{
			s_spiritIcon = Resources.Load<Texture2D>( "SpiritIcons/spirit_wolf" );
		}
		m_spiritIcon = s_spiritIcon;
	}

	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetPrefix()
	{ 
		return Localize.String("狼");
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetSuffix()
	{ 
		return Localize.String("狼");
	}
	
	/// <summary>
	/// Description of attachment
	/// </summary>
	public override string GetDescription()
	{
		return Localize.String("奔跑速度和闪烁距离稍稍提升");
	}

	public override string GetShortDescription()
	{
		return Localize.String("速度和闪烁提升");
	}

	/// <summary>
	/// The run speed boost amount
	/// </summary>
	public override float MovementModifier()	{ return MOVEMENT_MODIFIER; }
	/// <summary>
	/// This attachment gives both boosts at once: movement through MovementModifier and distance
	/// through MagnetModifier.
	/// </summary>
	public override int MagnetModifier()		{ return MAGNET_DISTANCE_BUFF; }
}
