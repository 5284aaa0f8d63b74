using UnityEngine;
/*
 *************************************************
 * WeaponAttachment::THESTRONGARM
 * Knocked pots deal more damage
 *************************************************
 */

public class OfTheStrongArm : WeaponAttachment 
{
	//CONSTANTS
	private const float DAMAGE_BOOST = 2.0f;

	private static Texture2D s_spiritIcon;

	/// <summary>
	/// Suffix by default. The icon is loaded once and shared by all instances through the static
	/// field.
	/// </summary>
	public OfTheStrongArm()
	{
		m_type = AttachmentType.ATTACHMENT_TheStrongArm;
		m_fix = AttachmentFix.FIX_Suf;
		m_innerColor = new Color(0, 0, 1);
		m_outerColor = new Color(0, 0, 0);
		if( s_spiritIcon == null )
		{
			s_spiritIcon = Resources.Load<Texture2D>( "SpiritIcons/spirit_strongArm" );
		}
		m_spiritIcon = s_spiritIcon;
	}

	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetPrefix()
	{ 
		// The prefix and suffix getters return the same localized text, so the name part is the
		// same in either slot.
		return Localize.String("有力的臂膀");
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetSuffix()
	{ 
		return Localize.String("有力的臂膀");
	}
	
	/// <summary>
	/// Description of attachment
	/// </summary>
	public override string GetDescription()
	{
		return Localize.String("击飞的罐子伤害提升至3倍");
	}

	public override string GetShortDescription()
	{
		return Localize.String("罐子伤害提升");
	}

	/// <summary>
	/// The damage boost amount
	/// </summary>
	public override float PotDamageBoost()	{ return DAMAGE_BOOST; }
}
