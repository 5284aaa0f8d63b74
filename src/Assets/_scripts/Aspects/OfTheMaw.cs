/*
 * Weapon suffix that gives weapon and spell hits on enemies a 5% chance to drop a dancing
 * slimeball at the target. The slimeball's DamageZone deals 3 damage credited to the attacker. The
 * slimeball prefab and the icon load once into static fields on first construction (the icon also
 * through GetIcon), and both hit handlers run the same spawn code.
 */
using UnityEngine;
using System;

public class OfTheMaw : WeaponAttachment
{
	private static Texture2D s_spiritIcon;

	const float CHANCE_TO_SPAWN = 0.05f;
	const int DAMAGE = 3;
	
	/// <summary>
	/// Filled only by the constructor, so an instance must exist before either hit handler
	/// instantiates it.
	/// </summary>
	static GameObject s_slimeball = null;

	public OfTheMaw()
	{
		m_type = AttachmentType.ATTACHMENT_TheMaw;
		m_fix = AttachmentFix.FIX_Suf;
		
		m_innerColor = new Color(0.0f, 1.0f, 1.0f, 1.0f);
		m_outerColor = new Color(0.35f, 0.0f, 0.4f, 1.0f);
		
		if(s_slimeball == null)
		{
			s_slimeball = Resources.Load<GameObject>("CustomSpells/DancingSlimeball");
		}

		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_maw");
		}
		
		m_spiritIcon = s_spiritIcon;
	}
	
	public override string GetPrefix()
	{
		return Localize.String("咽喉");
	}
	
	public override string GetSuffix()
	{
		return Localize.String("咽喉");
	}
	
	public override string GetDescription()
	{
		return Localize.String("武器或法术命中时有几率召唤跳舞的球形史莱姆");
	}
	
	public override string GetShortDescription()
	{
		return Localize.String("命中时召唤球形史莱姆");
	}
	
	public static Texture2D GetIcon()
	{
		if(s_spiritIcon == null)
		{
			s_spiritIcon = Resources.Load<Texture2D>("SpiritIcons/spirit_maw");
		}
		
		return s_spiritIcon;
	}
	
	public override void OnWeaponHit(Character a_source, Character a_hitCharacter)
	{
		// Uses strict less-than, so a roll of exactly 0.05 fails. The slimeball appears at the
		// centre of the target's collider bounds, and its child DamageZone receives the damage and
		// source.
		if(a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && UnityEngine.Random.Range(0.0f, 1.0f) < CHANCE_TO_SPAWN)
		{
			DamageZone damager = (GameObject.Instantiate(s_slimeball, a_hitCharacter.collider.bounds.center, Quaternion.identity) as GameObject).GetComponentInChildren<DamageZone>();
			damager.Damage = DAMAGE;
			damager.Source = a_source;
		}
	}
	
	/// <summary>
	/// Same check and spawn as OnWeaponHit, driven by spell hits instead.
	/// </summary>
	public override void OnSpellHit(Character a_source, Character a_hitCharacter)
	{
		if(a_source != null && a_hitCharacter != null && FactionManager.IsEnemy(a_source, a_hitCharacter) && UnityEngine.Random.Range(0.0f, 1.0f) < CHANCE_TO_SPAWN)
		{
			DamageZone damager = (GameObject.Instantiate(s_slimeball, a_hitCharacter.collider.bounds.center, Quaternion.identity) as GameObject).GetComponentInChildren<DamageZone>();
			damager.Damage = DAMAGE;
			damager.Source = a_source;
		}
	}
}
