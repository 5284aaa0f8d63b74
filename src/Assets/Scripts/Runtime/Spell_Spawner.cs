/*
 * Defines the fire-pillar spell's identity and presentation. Awake sets the Spawner type and the
 * fire-pillar scroll texture on the base material, and the getters return localized text and a
 * cached portrait.
 */
using UnityEngine;
using System;

public class Spell_Spawner : Spell
{
	private static Texture2D s_spellIcon;
	
    public GameObject SpawnObject;
    
    protected override void Awake()
    {
        base.Awake();
		m_spellType = Spell.SpellType.SPELL_Spawner;
		m_material.SetTexture("_MainTex", Resources.Load("SpellIcons/ScrollTextures/RANGE_FirePillar_Scroll") as Texture2D);
    }
    
    public override string GetSpellFlavorText()
    {
		return Localize.String("“一点魔力不会伤到任何人”难道不是一般人会说的么。");
    }
    
    public override string GetSpellDescription()
    {
		return Localize.String("召唤火墙，敌人经过时造成伤害");
    }

    public override string GetSpellName()
    {
        return Localize.String("火焰之柱");
    }

    public override Texture2D GetSpellIcon()
    {
		if (m_spellIcon == null)
		{
			m_spellIcon = Resources.Load("SpellIcons/FirePillar_Portrait") as Texture2D;
		}
		return m_spellIcon;
    }
	
	/// <summary>
	/// Static version of GetSpellIcon for callers without an instance. It caches in its own field.
	/// </summary>
	public static Texture2D GetIcon()
	{
		if (s_spellIcon == null)
			s_spellIcon = Resources.Load("SpellIcons/FirePillar_Portrait") as Texture2D;
		
		return s_spellIcon;
	}
}
