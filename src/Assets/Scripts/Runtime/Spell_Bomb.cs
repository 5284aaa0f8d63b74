/*
 * Defines the bomb spell's identity and presentation. Awake sets its spell type and puts the bomb
 * scroll texture on the base material, and the getters return localized text and a lazily loaded
 * portrait.
 */
using UnityEngine;
using System;

public class Spell_Bomb : Spell
{
	private static Texture2D s_spellIcon;
	
    protected override void Awake()
    {
        base.Awake();
		m_spellType = Spell.SpellType.SPELL_Bomb;
		m_material.SetTexture("_MainTex", Resources.Load("SpellIcons/ScrollTextures/RANGE_Bomb_Scroll") as Texture2D);
    }

    public override string GetSpellFlavorText()
    {
		return Localize.String("当法术碰上更传统的破坏手段，你最终的结果就像这样。");
    }

    public override string GetSpellDescription()
    {
		return Localize.String("召唤足够强大的炸弹…请小心");
    }

    public override string GetSpellName()
    {
        return Localize.String("火药桶");
    }

    /// <summary>
    /// This getter and the static GetIcon cache the same resource in separate fields. A failed load
    /// is tried again on the next call.
    /// </summary>
    public override Texture2D GetSpellIcon()
    {
		if (m_spellIcon == null)
		{
			m_spellIcon = Resources.Load("SpellIcons/Bomb_Portrait") as Texture2D;
		}
		return m_spellIcon;
    }
	
	public static Texture2D GetIcon()
	{
		if (s_spellIcon == null)
			s_spellIcon = Resources.Load("SpellIcons/Bomb_Portrait") as Texture2D;
		
		return s_spellIcon;
	}
}
