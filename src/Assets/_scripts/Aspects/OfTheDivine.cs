/*
 * Weapon suffix whose only behaviour is answering true from GiveWeaponProficiency. Its icon loads
 * once into a static field used by both the constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfTheDivine : WeaponAttachment
{
	static Texture2D s_spiritIcon;
	
	public OfTheDivine()
	{
		m_type = AttachmentType.ATTACHMENT_TheDivine;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		m_outerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);
		
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_divine");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("神圣");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("神圣");
	}
	
	public override string GetDescription()
	{
		return Localize.String("获得所有标准武器的专精");
	}

	public override string GetShortDescription()
	{
		return Localize.String("获得所有标准武器的专精");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_divine");
		}
		
		return s_spiritIcon;
	}

	/// <summary>
	/// Constant true; the instance holds no state that could change the answer.
	/// </summary>
	public override bool GiveWeaponProficiency()
	{
		return true;
	}
}
