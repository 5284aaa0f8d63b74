/*
 * Weapon suffix that enlarges each influence pickup by 40%, rounded up, by rewriting the ref
 * amount passed to OnInfluencePickup. The icon loads once into a static field shared by the
 * constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfTheGreedy : WeaponAttachment
{
	static Texture2D s_spiritIcon;
	
	const float INFUENCE_BOOST = 0.4f;
	
	public OfTheGreedy()
	{
		m_type = AttachmentType.ATTACHMENT_TheGreedy;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.7f, 0.54f, 0.0f, 1.0f);
		m_outerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);
		
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_greedy");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("贪婪");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("贪婪");
	}
	
	public override string GetDescription()
	{
		return Localize.String(string.Format("星币拾取物提供{0}%额外的星币", INFUENCE_BOOST * 100.0f));
	}

	public override string GetShortDescription()
	{
		return Localize.String("星币加成！");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_greedy");
		}
		
		return s_spiritIcon;
	}

	public override void OnInfluencePickup(ref int a_amount)
	{
		// Rounding up means any positive pickup gains at least 1. For example, 10 becomes 14, 3
		// becomes 3 + ceil(1.2) = 5, and 0 stays 0.
		a_amount = a_amount + Mathf.CeilToInt(a_amount * INFUENCE_BOOST);
	}
}
