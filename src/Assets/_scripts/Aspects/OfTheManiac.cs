/*
 * Weapon suffix that adds melee damage in proportion to the health its holder is missing. The icon
 * is cached in a static field shared by the constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfTheManiac : WeaponAttachment
{
	static Texture2D s_spiritIcon;

	const float DAMAGE_BOOST = 0.025f;
	const int DAMAGE_INCREMENT = 25;

	public OfTheManiac()
	{
		m_type = AttachmentType.ATTACHMENT_TheManiac;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.434f, 0.066f, 0.422f, 1.0f);
		m_outerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);
		
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_maniac");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("疯子");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("疯子");
	}
	
	public override string GetDescription()
	{
		return Localize.String(string.Format("每损失一格生命，造成伤害提升{0}%", 10.0f));
	}
	
	public override string GetShortDescription()
	{
		return Localize.String("低生命=高伤害");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_maniac");
		}
		
		return s_spiritIcon;
	}
	
	public override int GetDamageBoost(Character a_source)
	{
		if(a_source != null)
		{
			int baseDamage = a_source.GetBaseMeleePower();
			// The fraction is 0.025 per 25 missing health. With max health 100, current health 50
			// and base melee power 40: 50 / 25 = 2, times 0.025 gives 0.05, and 40 times 0.05
			// rounds to 2. At full health the boost is 0.
			float percentDifference = DAMAGE_BOOST * ((a_source.GetTotalMaxHealth() - a_source.CurrentHealth) / DAMAGE_INCREMENT);
			
			return Mathf.RoundToInt(baseDamage * percentDifference);
		}
		
		return 0;
	}
}
