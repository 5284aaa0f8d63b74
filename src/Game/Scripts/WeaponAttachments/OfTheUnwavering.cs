using UnityEngine;
/*
 *************************************************
 * WeaponAttachment::THEUNWAVERING
 * 
 *************************************************
 */
public class OfTheUnwavering : WeaponAttachment 
{
	private static Texture2D s_spiritIcon;

	/// <summary>
	/// Suffix by default. The icon is loaded once into the static field and shared by all
	/// instances.
	/// </summary>
	public OfTheUnwavering()
	{
		m_type = AttachmentType.ATTACHMENT_TheUnwavering;
		m_fix = AttachmentFix.FIX_Suf;
		m_innerColor = new Color(1, 0, 1);
		m_outerColor = new Color(0, 0, 0);
		if( s_spiritIcon == null )
		{
			s_spiritIcon = Resources.Load<Texture2D>( "SpiritIcons/spirit_unwavering" );
		}
		m_spiritIcon = s_spiritIcon;
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetPrefix()
	{ 
		return Localize.String("坚定");
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetSuffix()
	{ 
		return Localize.String("坚定");
	}
	
	/// <summary>
	/// Description of attachment
	/// </summary>
	public override string GetDescription()
	{
		return Localize.String("你受到攻击时不会被击退");
	}

	public override string GetShortDescription()
	{
		return Localize.String("不会被击退");
	}

	/// <summary>
	/// Always true. This flag is the attachment's only effect beyond its name, colours and icon.
	/// </summary>
	public override bool RemoveInvulnerableFlinch()
	{
		return true;
	}

}
