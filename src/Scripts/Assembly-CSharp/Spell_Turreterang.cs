/*
 * Defines a turret-boomerang spell for tiers II and III. Awake sets the type, stores the spawn
 * chance as a percentage and picks a tier texture. The getters build names, a description and a
 * cached portrait per tier. Chance, rate, boomerang time, turn count and the spawned projectile
 * are exposed read-only.
 */
using System;
using UnityEngine;

public class Spell_Turreterang : Spell
{
	/// <summary>
	/// Set once in Awake from m_spawnChance; the default 0.05 gives 5.
	/// </summary>
	private float m_spawnChanceInPercent;

	public UnityEngine.GameObject m_spawnedProjectile;

	public float m_spawnChance = 0.05f;

	public float m_spawnRate = 0.1f;

	public float m_boomerangTime = 0.5f;

	public int m_boomerangTurns = 1;

	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_Turreterang;
		this.m_spawnChanceInPercent = this.m_spawnChance * 100f;
		switch (this.m_tier)
		{
		case Spell.SpellTier.TIER_II:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_Turreterang_Scroll") as Texture2D);
			break;
		case Spell.SpellTier.TIER_III:
			this.m_material.mainTexture = (Resources.Load("SpellIcons/ScrollTextures/RANGE_TurreterangT3_Scroll") as Texture2D);
			break;
		}
	}

	public override string GetSpellFlavorText()
	{
		return Localize.String("只有最有天赋的魔法使用者有能力传授魔法。这真是超凡的能力。");
	}

	public override string GetSpellDescription()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_II:
			// Combines the percent, rate and turn count, but does not show the boomerang time. All
			// branches produce the same text.
			return Localize.String("有") + this.m_spawnChanceInPercent + Localize.String("%几率发射随机投弹") + this.m_spawnRate + Localize.String("更换方向秒数") + this.m_boomerangTurns + Localize.String("次数");
		case Spell.SpellTier.TIER_III:
			return Localize.String("有") + this.m_spawnChanceInPercent + Localize.String("%几率发射随机投弹") + this.m_spawnRate + Localize.String("更换方向秒数") + this.m_boomerangTurns + Localize.String("次数");
		default:
			return Localize.String("有") + this.m_spawnChanceInPercent + Localize.String("%几率发射随机投弹") + this.m_spawnRate + Localize.String("更换方向秒数") + this.m_boomerangTurns + Localize.String("次数");
		}
	}

	public override string GetSpellName()
	{
		Spell.SpellTier tier = this.m_tier;
		switch (tier)
		{
		case Spell.SpellTier.TIER_II:
			return Localize.String("战轮手里剑");
		case Spell.SpellTier.TIER_III:
			return Localize.String("巨大战轮手里剑");
		default:
			return Localize.String("法术：混乱回旋镖 X");
		}
	}

	public override Texture2D GetSpellIcon()
	{
		if (this.m_spellIcon == null)
		{
			switch (this.m_tier)
			{
			case Spell.SpellTier.TIER_II:
				this.m_spellIcon = (Resources.Load("SpellIcons/Turreterang_Portrait") as Texture2D);
				break;
			case Spell.SpellTier.TIER_III:
				this.m_spellIcon = (Resources.Load("SpellIcons/TurreterangT3_Portrait") as Texture2D);
				break;
			}
		}
		return this.m_spellIcon;
	}

	public float SpawnChance
	{
		get
		{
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
			// The int turn count is widened implicitly to float.
			return this.m_boomerangTurns;
		}
	}

	public GameObject SpawnedProjectile
	{
		get
		{
			return this.m_spawnedProjectile;
		}
	}
}
