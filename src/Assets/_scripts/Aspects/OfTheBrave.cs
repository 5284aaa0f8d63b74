/*
 * Weapon suffix with no logic of its own: it reports 0.05 through OnHitIncrease and 0.1 through
 * AspectDamageBuff to whatever queries it. Its icon loads once into a static field shared by the
 * constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfTheBrave : WeaponAttachment
{
	static Texture2D s_spiritIcon;

	const float ON_HIT_CHANCE_INCREASE = 0.05f;
	const float DAMAGE_BUFF = 0.1f;
	
	public OfTheBrave()
	{
		m_type = AttachmentType.ATTACHMENT_TheBrave;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);
		m_outerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);

		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_brave");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("勇敢");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("勇敢");
	}
	
	public override string GetDescription()
	{
		return Localize.String("提高祝福的作用几率和来自祝福的伤害");
	}

	public override string GetShortDescription()
	{
		return Localize.String("命中祝福触发几率提升，伤害提升");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_brave");
		}
		
		return s_spiritIcon;
	}

	/// <summary>
	/// Returns the same constant on every call, and the instance keeps no state. How the value is
	/// combined with proc chances is left to the caller.
	/// </summary>
	public override float OnHitIncrease()
	{
		return ON_HIT_CHANCE_INCREASE;
	}

	public override float AspectDamageBuff()
	{
		return DAMAGE_BUFF;
	}
}
