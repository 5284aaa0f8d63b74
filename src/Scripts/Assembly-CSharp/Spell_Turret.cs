/*
 * Defines a two-tier turret spell. Awake sets the type, converts the spawn-chance fraction to a
 * percentage for display and sets the scroll texture. The getters build tier-specific names, a
 * chance-and-rate description and a cached portrait. Spawn chance and rate are exposed raw through
 * read-only properties.
 */
using System;
using UnityEngine;

public class Spell_Turret : Spell
{
	/// <summary>
	/// Filled once in Awake, so later edits to m_spawnChance do not reach the description.
	/// </summary>
	private float m_spawnChanceInPercent;

	public float m_spawnChance = 0.05f;

	public float m_spawnRate = 0.1f;

	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_Turret;
		// For example, the default 0.05 becomes 5, which is shown as a percentage.
		this.m_spawnChanceInPercent = this.m_spawnChance * 100f;
		switch (this.m_tier)
		{
		case Spell.SpellTier.TIER_I:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Turret_Scroll") as Texture2D);
			break;
		case Spell.SpellTier.TIER_II:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Turret_Scroll") as Texture2D);
			break;
		}
	}

	public override string GetSpellFlavorText()
	{
		return Localize.String("魔法使用者施展法术时必须小心，否则就会失去职业。");
	}

	public override string GetSpellDescription()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_I:
			// Builds the text as lead-in, percent, chance text, rate, then seconds; the defaults
			// give 5 and 0.1. All three branches are identical.
			return Localize.String("有") + this.m_spawnChanceInPercent + Localize.String("%几率发射随机投弹") + this.m_spawnRate + Localize.String("秒");
		case Spell.SpellTier.TIER_II:
			return Localize.String("有") + this.m_spawnChanceInPercent + Localize.String("%几率发射随机投弹") + this.m_spawnRate + Localize.String("秒");
		default:
			return Localize.String("有") + this.m_spawnChanceInPercent + Localize.String("%几率发射随机投弹") + this.m_spawnRate + Localize.String("秒");
		}
	}

	public override string GetSpellName()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_I:
			return Localize.String("战轮");
		case Spell.SpellTier.TIER_II:
			return Localize.String("巨大战轮");
		default:
			return Localize.String("法术：混乱 X");
		}
	}

	public override Texture2D GetSpellIcon()
	{
		if (this.m_spellIcon == null)
		{
			switch (this.m_tier)
			{
			case Spell.SpellTier.TIER_I:
				this.m_spellIcon = (Resources.Load("SpellIcons/Turret_Portrait") as Texture2D);
				break;
			case Spell.SpellTier.TIER_II:
				this.m_spellIcon = (Resources.Load("SpellIcons/Turret2_Portrait") as Texture2D);
				break;
			}
		}
		return this.m_spellIcon;
	}

	public float SpawnChance
	{
		get
		{
			// Returns the raw fraction, not the percentage, for example 0.05.
			return this.m_spawnChance;
		}
	}

	public float SpawnRate
	{
		get
		{
			return this.m_spawnRate;
		}
	}
}
