/*
 * Weapon suffix that heals its holder by 200 and plays the whole-health pickup sound when
 * OnBossClear is called with a character. The icon loads once into a static field shared by the
 * constructor and GetIcon.
 */
using System;
using UnityEngine;

public class OfTheHeadstrong : WeaponAttachment
{
	static Texture2D s_spiritIcon;

	const int HEAL_AMOUNT = 200;
	
	public OfTheHeadstrong()
	{
		m_type = AttachmentType.ATTACHMENT_TheHeadstrong;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.247f, 0.275f, 0.098f, 1.0f);
		m_outerColor = new Color(0.746f, 0.218f, 0.094f, 1.0f);
		
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_headStrong");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("任性");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("任性");
	}
	
	public override string GetDescription()
	{
		return Localize.String(string.Format("击败首领后治疗{0}心生命", 2));
	}
	
	public override string GetShortDescription()
	{
		return Localize.String("击杀首领后治疗");
	}

	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_headStrong");
		}
		
		return s_spiritIcon;
	}
	
	public override void OnBossClear(Character a_character)
	{
		// A null character gets neither the heal nor the sound. HEAL_AMOUNT goes straight to
		// AdjustHealth with no scaling.
		if(a_character != null)
		{
			a_character.AdjustHealth(HEAL_AMOUNT);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);
		}
	}
}
