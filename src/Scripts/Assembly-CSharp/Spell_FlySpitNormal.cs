/*
 * Defines a fly-spit spell that reuses the bullet scroll texture and the bullet portraits per
 * tier, with fixed name, description and flavor text. The portrait is loaded on first request and
 * cached.
 */
using System;
using UnityEngine;

public class Spell_FlySpitNormal : Spell
{
	protected override void Awake()
	{
		base.Awake();
		this.m_spellType = Spell.SpellType.SPELL_FlySpitNormal;
		// Tiers beyond II keep the material's existing texture.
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
		return Localize.String("这是飞吐。你不该留着它。 ");
	}

	public override string GetSpellName()
	{
		return Localize.String("飞吐 ");
	}

	public override Texture2D GetSpellIcon()
	{
		// A tier with no case leaves the cached icon null, so each call tries again and returns
		// null.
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
