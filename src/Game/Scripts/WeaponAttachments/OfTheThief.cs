using UnityEngine;
/*
 *************************************************
 * WeaponAttachment::THETHIEF
 * Lockpicking: keys are not used up
 *************************************************
 */
public class OfTheThief : WeaponAttachment 
{
	private static Texture2D s_spiritIcon;

	/// <summary>
	/// Prefix by default. KeySword always adds this attachment first and leaves it out of its
	/// random rolls.
	/// </summary>
	public OfTheThief()
	{
		m_type = AttachmentType.ATTACHMENT_TheThief;
		m_fix = AttachmentFix.FIX_Pre;
		m_innerColor = new Color(1, 1, 0);
		m_outerColor = new Color(0, 0, 0);
		if( s_spiritIcon == null )
		{
			s_spiritIcon = Resources.Load<Texture2D>( "SpiritIcons/spirit_thief" );
		}
		m_spiritIcon = s_spiritIcon;
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetPrefix()
	{ 
		return Localize.String("盗窃");
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetSuffix()
	{ 
		return Localize.String("盗窃");
	}
	
	/// <summary>
	/// Description of attachment
	/// </summary>
	public override string GetDescription()
	{
		return Localize.String("让你能撬锁");
	}

	public override string GetShortDescription()
	{
		return Localize.String("lockpicking");
	}

	/// <summary>
	/// Infinite Keys
	/// </summary>
	public override bool InfiniteKeys()
	{
		// Always true: with this attachment, keys are not used up.
		return true;
	}
}
