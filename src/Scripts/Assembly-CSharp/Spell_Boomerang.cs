/*
 * Defines a two-tier boomerang spell. On Awake it sets the spell type and swaps the scroll texture
 * by tier. Its text and icon getters pick tier-specific strings and portraits, and the icon is
 * cached after the first load. The boomerang time and turn count are exposed read-only.
 */
using System;
using UnityEngine;

public class Spell_Boomerang : Spell
{
	public float m_boomerangTime = 0.5f;

	public int m_boomerangTurns = 1;

	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_Boomerang;
		switch (this.m_tier)
		{
		case Spell.SpellTier.TIER_I:
			this.m_material.SetTexture("_MainTex", Resources.Load("SpellIcons/ScrollTextures/RANGE_BoomerangT1_Scroll") as Texture2D);
			break;
		case Spell.SpellTier.TIER_II:
			this.m_material.SetTexture("_MainTex", Resources.Load("SpellIcons/ScrollTextures/RANGE_BoomerangT2_Scroll") as Texture2D);
			break;
		}
	}

	public override string GetSpellFlavorText()
	{
		return Localize.String("“哈！它想我了！”著名的遗言");
	}

	public override string GetSpellDescription()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_I:
			return Localize.String("发动法术改变方向") + this.m_boomerangTurns + Localize.String("时间");
		case Spell.SpellTier.TIER_II:
			return Localize.String("发动法术改变方向") + this.m_boomerangTurns + Localize.String("次数");
		default:
			return "NO TIER III 回旋镖";
		}
	}

	public override string GetSpellName()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_I:
			return Localize.String("魔法手里剑");
		case Spell.SpellTier.TIER_II:
			return Localize.String("巨型魔法手里剑");
		default:
			return Localize.String("法术：回旋镖 X");
		}
	}

	public override Texture2D GetSpellIcon()
	{
		// Loads the portrait only on the first call; for a tier with no case the field stays null,
		// so null is returned each time.
		if (this.m_spellIcon == null)
		{
			switch (this.m_tier)
			{
			case Spell.SpellTier.TIER_I:
				this.m_spellIcon = (Resources.Load("SpellIcons/Boomerang_Portrait") as Texture2D);
				break;
			case Spell.SpellTier.TIER_II:
				this.m_spellIcon = (Resources.Load("SpellIcons/Boomerang2_Portrait") as Texture2D);
				break;
			}
		}
		return this.m_spellIcon;
	}

	public float BoomerangTime
	{
		get
		{
			return this.m_boomerangTime;
		}
	}

	public float BoomerangTurns
	{
		get
		{
			return (float)this.m_boomerangTurns;
		}
	}
}
