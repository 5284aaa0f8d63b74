/*
 * Weapon suffix that reports 0.25 through StaggerBonusDamage, which its description presents as
 * extra damage against staggered enemies. Its icon loads once into a static field shared by the
 * constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfTheIrreverent : WeaponAttachment
{
	static Texture2D s_spiritIcon;
	
	const float DAMAGE_BUFF = 0.25f;
	
	public OfTheIrreverent()
	{
		m_type = AttachmentType.ATTACHMENT_TheIrreverent;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.195f, 0.266f, 0.625f, 1.0f);
		m_outerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);
		
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_irreverent");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("无礼");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("无礼");
	}
	
	public override string GetDescription()
	{
		// 0.25 times 100 fills the template as 25, so the text follows the constant.
		return string.Format(Localize.String("对动摇的敌人造成{0}%额外伤害"), DAMAGE_BUFF * 100.0f);
	}

	public override string GetShortDescription()
	{
		return Localize.String("对动摇的敌人伤害提升");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_irreverent");
		}
		
		return s_spiritIcon;
	}
	
	public override float StaggerBonusDamage()
	{
		return DAMAGE_BUFF;
	}
}
