using UnityEngine;
using System;

/// <summary>
/// Living spit used by the worm.
/// </summary>
public class Spell_LivingSpit : Spell
{
	/// <summary>
	/// The portrait icon of the spell.
	/// </summary>
	private static Texture2D s_spellIcon;

	/// <summary>
	/// Init.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_spellType = SpellType.SPELL_LivingSpit;

		// Resources.Load returns null if this path is not under a Resources folder.
		m_material.SetTexture("_MainTex", Resources.Load("SpellIcons/ScrollTextures/RANGE_LivingSpit_Scroll") as Texture2D);
	}

	public GameObject SpawnObject;
	
	/// <summary>
	/// Get flavor text.
	/// </summary>
	/// <returns>The spell flavor_ text.</returns>
	public override string GetSpellFlavorText()
	{
		return Localize.String("对一个巨大的食肉的蠕虫来说，人对它的胃来说也不太糟糕。");
	}
	
	/// <summary>
	/// Get the description.
	/// </summary>
	/// <returns>The spell description.</returns>
	public override string GetSpellDescription()
	{
		return Localize.String("召唤动态纸团伤害敌人。");
	}
	
	/// <summary>
	/// GEt the name.
	/// </summary>
	/// <returns>The spell name.</returns>
	public override string GetSpellName()
	{
		return Localize.String("生存唾液");
	}

	public override Texture2D GetSpellIcon()
	{
		// Per-instance cache; GetIcon keeps a separate static cache of the same texture for
		// callers without an instance.
		if (m_spellIcon == null)
		{
			m_spellIcon = Resources.Load("SpellIcons/LivingSpit_Portrait") as Texture2D;
		}
		return m_spellIcon;
	}

	/// <summary>
	/// Gets the icon.
	/// </summary>
	/// <returns>The icon.</returns>
	public static Texture2D GetIcon()
	{
		if (s_spellIcon == null)
		{
			s_spellIcon = Resources.Load("SpellIcons/LivingSpit_Portrait")as Texture2D;
		}
		return s_spellIcon;
	}
}
