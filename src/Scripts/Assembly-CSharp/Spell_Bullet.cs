using System;
using UnityEngine;

public class Spell_Bullet : Spell
{
	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_Bullet;
		// Both tiers load the same scroll texture; other tiers keep the material's existing
		// texture.
		switch (this.m_tier)
		{
		case Spell.SpellTier.TIER_I:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Bullet_Scroll") as Texture2D);
			break;
		case Spell.SpellTier.TIER_II:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Bullet_Scroll") as Texture2D);
			break;
		}
	}

	public override string GetSpellFlavorText()
	{
		return Localize.String("最先学习的简单、优雅、致命的法术之一");
	}

	public override string GetSpellDescription()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_I:
			return Localize.String("简单的、快速移动法术");
		case Spell.SpellTier.TIER_II:
			return Localize.String("简单的、快速移动法术");
		default:
			return Localize.String("简单的、快速移动法术");
		}
	}

	public override string GetSpellName()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_I:
			return Localize.String("灵魂碎片");
		case Spell.SpellTier.TIER_II:
			return Localize.String("大灵魂碎片");
		default:
			return Localize.String("法术：碎片 X");
		}
	}

	public override Texture2D GetSpellIcon()
	{
		// Caches the loaded portrait in m_spellIcon; tiers beyond II match no case, so the icon
		// stays null and each call tries again.
		if (this.m_spellIcon == null)
		{
			switch (this.m_tier)
			{
			case Spell.SpellTier.TIER_I:
				this.m_spellIcon = (Resources.Load("SpellIcons/Bullet_Portrait") as Texture2D);
				break;
			case Spell.SpellTier.TIER_II:
				this.m_spellIcon = (Resources.Load("SpellIcons/bullet2_Portrait") as Texture2D);
				break;
			}
		}
		return this.m_spellIcon;
	}
}
