using UnityEngine;
/*
 *************************************************
 * WeaponAttachment::WRATH
 * 
 *************************************************
 */
public class OfWrath : WeaponAttachment 
{
	//CONSTANTS
	private const float DAMAGE_BUFF			= 0.2f;

	private static Texture2D s_spiritIcon;

	/// <summary>
	/// Suffix by default. The only effect is AspectDamageBuff returning 0.2. How that value scales
	/// damage is up to its callers.
	/// </summary>
	public OfWrath()
	{
		m_type = AttachmentType.ATTACHMENT_Wrath;
		m_fix = AttachmentFix.FIX_Suf;
		m_innerColor = new Color(0, 0, 0);
		m_outerColor = new Color(0.3f, 0.3f, 0.3f);
		if( s_spiritIcon == null )
		{
			s_spiritIcon = Resources.Load<Texture2D>( "SpiritIcons/spirit_wrath" );
		}
		m_spiritIcon = s_spiritIcon;
	}

	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetPrefix()
	{ 
		return Localize.String("愤怒");
	}
	
	/// <summary>
	/// Name to combine into weapon name
	/// </summary>
	public override string GetSuffix()
	{ 
		return Localize.String("愤怒");
	}
	
	/// <summary>
	/// Description of attachment
	/// </summary>
	public override string GetDescription()
	{
		return Localize.String("来自祝福的伤害提升");
	}

	public override string GetShortDescription()
	{
		return Localize.String("祝福伤害加成");
	}
	
	/// <summary>
	/// The damage boost amount
	/// </summary>
	public override float AspectDamageBuff()	{ return DAMAGE_BUFF; }
}
