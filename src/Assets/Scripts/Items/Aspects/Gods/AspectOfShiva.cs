/*
 * Gives a character Shiva effects through the Aspect hooks. Equipping starts a Shiva damage effect
 * on the character and unequipping removes it. Weapon crits use two calls in order:
 * WeaponReplaceHitParticle rolls and sets m_weaponUseCrit, then WeaponHit reads the flag and
 * clears it, so a crit lasts one hit. GetCustomSpell may swap the cast for a Shiva spell.
 */
using UnityEngine;

public class AspectOfShiva : Aspect
{
	// Icon for this aspect
	private static Texture2D s_aspectIcon;

	// Private Global Variables
	private float m_playerDamageRate;
	private int m_playerDamageAmount;
	private float m_weaponCritChance;
	private bool m_weaponUseCrit;
	private float m_spellChanceToSpawnShiva;
	/// <summary>
	/// Static despite the m_ prefix: it is shared by all instances and loaded only while null.
	/// </summary>
	private static GameObject m_spellProjectile;

	// Constructor
	public AspectOfShiva()
	{
		// Set the name and type
		m_type = AspectType.ASPECT_Shiva;
		
		// Set this aspects icon
		if (s_aspectIcon != null)
		{
			m_icon = s_aspectIcon;
		}
		else
		{
			m_icon = Resources.Load("AspectIcons/aspect_shiva") as Texture2D;
			s_aspectIcon = m_icon;
		}
		
		// Set the global variables
		m_playerDamageRate = 0.1f;
		m_playerDamageAmount = 10;
		m_weaponCritChance = 0.25f;
		m_weaponUseCrit = false;
		m_spellChanceToSpawnShiva = 0.1f;

		// Set the projectile
		if (m_spellProjectile == null)
		{
			m_spellProjectile = Resources.Load("CustomSpells/Spell_Shiva") as GameObject;
		}
	}

	//---------------------------------------------------------------------------------
	// PLAYER EFFECTS
	//---------------------------------------------------------------------------------
	public override void OnPlayerEquip(Character a_character)
	{
		// Give Shiva power
		if (a_character != null)
		{
			// The amount is 10 times GetDamageIncrease, rounded up. For example, an increase of
			// 1.25 gives CeilToInt(12.5)=13, applied at a rate of 0.1.
			a_character.GiveShivaPlayerEffect(m_playerDamageRate, Mathf.CeilToInt(m_playerDamageAmount * GetDamageIncrease(a_character)), 0f, false);
		}
	}
	
	public override void OnPlayerUnEquip(Character a_character)
	{
		// Remove the player effect
		if (a_character != null)
		{
			a_character.RemoveShivaPlayerEffect(true, null);
		}
	}

	//---------------------------------------------------------------------------------
	// WEAPON EFFECTS
	//---------------------------------------------------------------------------------
	public override bool WeaponReplaceHitParticle(ref AspectType a_type)
	{
		// Roll for the chance
		if (Random.Range(0f, 1f) <= m_weaponCritChance)
		{
			// WeaponHit reads this flag. On a pass of the 25% roll, a_type is set to Shiva so the
			// hit uses this aspect's particle.
			m_weaponUseCrit = true;
			a_type = m_type;
			return true;
		}

		return false;
	}
	
	public override void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseAmount, ref int a_damage)
	{
		// Increase the damage
		if (a_hitCharacter != null && a_owner != null)
		{
			if (FactionManager.IsEnemy(a_owner, a_hitCharacter) && m_weaponUseCrit)
			{
				// Adds the base amount, scaled and rounded up. With base 30 and increase 1, 30
				// more damage is added.
				a_damage += Mathf.CeilToInt(a_baseAmount * GetDamageIncrease(a_owner));
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShivaDoubleDamage);
			}
		}

		// Cleared even when the hit is skipped, so a crit rolled for a friendly or null target
		// does not carry over.
		m_weaponUseCrit = false;
	}

	//---------------------------------------------------------------------------------
	// SPELL EFFECTS
	//---------------------------------------------------------------------------------
	public override Spell GetCustomSpell()
	{
		// Roll the effect
		if (Random.Range(0f, 1f) <= m_spellChanceToSpawnShiva)
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShivaDoubleDamage);
			// On the 10% roll, returns a fresh instantiated copy of the prefab's Spell_Shiva.
			// Otherwise the base class decides.
			return GameObject.Instantiate(m_spellProjectile.GetComponent<Spell_Shiva>()) as Spell_Shiva;
		}

		return base.GetCustomSpell();
	}

	//---------------------------------------------------------------------------------
	// INFORMATION
	//---------------------------------------------------------------------------------
	public override string GetAspectNameInfo()
	{
		return Localize.String("湿婆的祝福");
	}
	
	public override string GetAspectWeaponInfo()
	{
		return Localize.String("攻击有几率造成双倍伤害");
	}
	
	public override string GetAspectSpellInfo()
	{
		return Localize.String("法术有几率造成巨量伤害");
	}
	
	public override string GetAspectPlayerInfo()
	{
		return Localize.String("赐予玩家毁灭光环");
	}
	
	public override string GetAspectFlavorInfo()
	{
		return Localize.String("\"湿婆的第三只眼睁开之时，所见之处将永远化为灰烬。\"");
	}

	// Static Helper Getter
	public static Texture2D GetAspectIcon()
	{
		if (s_aspectIcon == null)
		{
			s_aspectIcon = Resources.Load("AspectIcons/aspect_shiva") as Texture2D;
		}
		
		return s_aspectIcon;
	}
}
