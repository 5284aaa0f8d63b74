using UnityEngine;
/*
 *************************************************
 * WeaponAttachment::THESWIFT
 * Increase move speed
 *************************************************
 */
public class OfTheSwift : WeaponAttachment 
{
	//CONSTANTS
	private const float MOVEMENT_MODIFIER	= 10.0f;

	private static Texture2D s_spiritIcon;


	/// <summary>
	/// Prefix by default, but weapons that roll two attachments overwrite Fix. The icon is loaded
	/// once into the static field.
	/// </summary>
	public OfTheSwift()
	{
		m_type = AttachmentType.ATTACHMENT_TheSwift;
		m_fix = AttachmentFix.FIX_Pre;
		m_innerColor = new Color(1, 0, 1);
		m_outerColor = new Color(1, 1, 1);
		if( s_spiritIcon == null )
		{
			s_spiritIcon = Resources.Load<Texture2D>( "SpiritIcons/spirit_swift" );
		}
		m_spiritIcon = s_spiritIcon;
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetPrefix()
	{ 
		// The prefix and suffix return the same text. MOVEMENT_MODIFIER of 10 is twice the value
		// used by OfTheWolf.
		return Localize.String("迅捷");
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetSuffix()
	{ 
		return Localize.String("迅捷");
	}
	
	/// <summary>
	/// Description of attachment
	/// </summary>
	public override string GetDescription()
	{
		return Localize.String("奔跑速度提升");
	}

	public override string GetShortDescription()
	{
		return Localize.String("速度提升");
	}

	/// <summary>
	/// The run speed boost amount
	/// </summary>
	public override float MovementModifier()	{ return MOVEMENT_MODIFIER; }
}
