/*
 * Defines a spell that holds tuning for randomly fired projectile cones: a spawn chance, a spawn
 * interval, an offset angle and a projectile prefab. Other code reads these through the read-only
 * properties at the end. Awake sets the spell type and scroll texture and turns the chance into
 * the percentage shown in the description.
 */
using UnityEngine;
using System;

public class Spell_Totgun : Spell
{
	private static Texture2D s_spellIcon;

    public float m_spawnChance = 0.05f;
    public float m_spawnRate = 0.1f;
    public float m_offsetAngle = 10.0f;

    private float m_spawnChanceInPercent;

    public GameObject m_spawnedProjectile;
	
    protected override void Awake()
    {
        base.Awake();
		m_spellType = Spell.SpellType.SPELL_Totgun;

        // Computed only once, so changes to m_spawnChance after Awake don't reach the description.
        // The default 0.05 becomes 5.
        m_spawnChanceInPercent = m_spawnChance * 100;
		m_material.mainTexture = Resources.Load("SpellIcons/ScrollTextures/RANGE_TotgunT3_Scroll") as Texture2D;
    }
    
    public override string GetSpellFlavorText()
    {
		return Localize.String("...夏克提出现，短时间内天空因为魔法和死亡闪光。");
    }
    
    public override string GetSpellDescription()
    {
		// Joins localized fragments with the percentage, the base class's m_numProjectiles and the
		// interval. With the defaults it shows 5, then the projectile count, then 0.1.
		return Localize.String("有") + m_spawnChanceInPercent + Localize.String("%几率发射圆锥") + m_numProjectiles 
			+ Localize.String("投弹每隔") + m_spawnRate + Localize.String("秒");
    }

    public override string GetSpellName()
    {
        return Localize.String("夏克提弹幕");
    }

    public override Texture2D GetSpellIcon()
    {
		if (m_spellIcon == null)
		{
			m_spellIcon = Resources.Load("SpellIcons/TotgunT4_Portrait") as Texture2D;
		}
		return m_spellIcon;
    }
	
	public static Texture2D GetIcon()
	{
		if (s_spellIcon == null)
			s_spellIcon = Resources.Load("SpellIcons/TotgunT4_Portrait") as Texture2D;
		
		return s_spellIcon;
	}

    public float SpawnChance { get { return m_spawnChance; } }
    public float SpawnRate { get { return m_spawnRate; } }
    public float OffsetAngle { get { return m_offsetAngle; } }
    public GameObject SpawnedProjectile { get { return m_spawnedProjectile; } }
}
