/*
 * Defines a three-tier spell. Awake sets the type and gives all three tiers one shared scroll
 * texture. Names and portraits vary by tier, while the flavor and description text stay the same
 * throughout. The stop time is a public setting with a default of 0.3.
 */
using System;
using UnityEngine;

public class Spell_Stopper : Spell
{
	public float m_stopTime = 0.3f;

	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_Stopper;
		switch (this.m_tier)
		{
		case Spell.SpellTier.TIER_I:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Mine_Scroll") as Texture2D);
			break;
		case Spell.SpellTier.TIER_II:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Mine_Scroll") as Texture2D);
			break;
		case Spell.SpellTier.TIER_III:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Mine_Scroll") as Texture2D);
			break;
		}
	}

	public override string GetSpellFlavorText()
	{
		return Localize.String("小心一点。");
	}

	public override string GetSpellDescription()
	{
		// Every tier, and the default, returns the same description, so the switch does not change
		// the result.
		switch (this.m_tier)
		{
		case Spell.SpellTier.TIER_I:
		case Spell.SpellTier.TIER_II:
		case Spell.SpellTier.TIER_III:
			return Localize.String("释放停滞位置的法术，敌人接触造成伤害。");
		default:
			return Localize.String("释放停滞位置的法术，敌人接触造成伤害。");
		}
	}

	public override string GetSpellName()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_I:
			return Localize.String("小型星际地雷");
		case Spell.SpellTier.TIER_II:
			return Localize.String("精神地雷");
		case Spell.SpellTier.TIER_III:
			return Localize.String("巨型星际地雷");
		default:
			return Localize.String("星际地雷 X");
		}
	}

	public override Texture2D GetSpellIcon()
	{
		if (this.m_spellIcon == null)
		{
			switch (this.m_tier)
			{
			case Spell.SpellTier.TIER_I:
				this.m_spellIcon = (Resources.Load("SpellIcons/Mine1_Portrait") as Texture2D);
				break;
			case Spell.SpellTier.TIER_II:
				this.m_spellIcon = (Resources.Load("SpellIcons/Mine2_Portrait") as Texture2D);
				break;
			case Spell.SpellTier.TIER_III:
				this.m_spellIcon = (Resources.Load("SpellIcons/Mine3_Portrait") as Texture2D);
				break;
			}
		}
		return this.m_spellIcon;
	}
}
