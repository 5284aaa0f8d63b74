/*
 * Defines a spell that holds tuning for random projectile bursts: a spawn chance, a spawn
 * interval, a burst duration and a projectile prefab, all exposed read-only. Awake sets the spell
 * type and scroll texture and turns the chance into the percentage used in the description.
 */
using UnityEngine;
using System;

public class Spell_Turst : Spell
{
	private static Texture2D s_spellIcon;

	public float m_spawnChance = 0.05f;
	public float m_spawnRate = 0.1f;
	public float m_burstTime = 0.1f;

	private float m_spawnChanceInPercent;

	public GameObject m_spawnedProjectile;
	
	protected override void Awake()
	{
		base.Awake();
		m_spellType = Spell.SpellType.SPELL_Turst;

		// Derived only here, so later changes to m_spawnChance don't show. The default 0.05 gives
		// 5.
		m_spawnChanceInPercent = m_spawnChance * 100;
		m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_TurstT3_Scroll") as Texture2D;
	}
	
	public override string GetSpellFlavorText()
	{
		return Localize.String("迦多铎卡伽害怕的唯一法术…");
	}
	
	public override string GetSpellDescription()
	{
		// Joins localized fragments with the percentage, the inherited m_numProjectiles and the
		// spawn interval, in that order.
		return Localize.String("有") + m_spawnChanceInPercent + Localize.String("% 几率发射一阵投弹") + m_numProjectiles 
			+ Localize.String("投弹每隔") + m_spawnRate + Localize.String("秒");
	}

	public override string GetSpellName()
	{
		return Localize.String("夏克提齐射");
	}

	public override Texture2D GetSpellIcon()
	{
		if (m_spellIcon == null)
		{
			m_spellIcon = Resources.Load("SpellIcons/TurstT4_Portrait") as Texture2D;
		}
		return m_spellIcon;
	}
	
	public static Texture2D GetIcon()
	{
		if (s_spellIcon == null)
			s_spellIcon = Resources.Load("SpellIcons/TurstT4_Portrait") as Texture2D;
		
		return s_spellIcon;
	}

	public float SpawnChance { get { return m_spawnChance; } }
	public float SpawnRate { get { return m_spawnRate; } }
	public float BurstTime { get { return m_burstTime; } }
	public GameObject SpawnedProjectile { get { return m_spawnedProjectile; } }
}
