using UnityEngine;

//******************
//*
//* Aspects
//* A data object for representing a players aspect along with
//* common utility functions that might be needed such as init, destroy or
//* specialized stats checking.

public abstract class Aspect
{
	public enum AspectDefinitionType
	{
		DEFINITION_Invalid = 0,
		
		DEFINITION_Weapon,
		DEFINITION_Player,
		DEFINITION_Spell,
		
		DEFINITION_Max
	}
	
	/// <summary>
	/// Members after Invalid take sequential values, so inserting an entry shifts the value of
	/// every later member.
	/// </summary>
	public enum AspectType : int
	{
		ASPECT_Invalid = 0,

		ASPECT_Agni,
		ASPECT_Zephyrus,
		ASPECT_Skadi,
		ASPECT_Itzli,
		ASPECT_Loki,
		ASPECT_Serket,
		ASPECT_Hermes,
		ASPECT_Kamoho,  
		ASPECT_Kali,
		ASPECT_Fortuna,
		ASPECT_Tiamat,
		ASPECT_Lyssa,
		ASPECT_GranBwa,
		ASPECT_Raijin,
		ASPECT_Hachiman,
		ASPECT_Shamash,
		ASPECT_Shiva,
		ASPECT_Osiris,
		ASPECT_Tlaloc,
		ASPECT_Balor,
		
		ASPECT_Lugh,
		ASPECT_Max,
	}
	
	public enum AspectElementType
	{
		ELEMENT_None = 0,
		
		ELEMENT_Fire,
		ELEMENT_Wind,
		ELEMENT_Ice,
		ELEMENT_Earth,
		ELEMENT_Chaos,
		
		ELEMENT_Max
	}
	
	/// <summary>
	/// The base constructor sets these defaults. Subclass constructors run afterwards and overwrite
	/// type, element and icon.
	/// </summary>
	protected AspectType m_type;
	protected AspectElementType m_elementType;
	protected Texture2D m_icon;
	
	protected const string ASPECT_ICON_PATH = "AspectIcons/aspect_";
	
	public Aspect()
	{
		m_type = AspectType.ASPECT_Invalid;
		m_elementType = AspectElementType.ELEMENT_None;
		// Fallback icon for aspects that do not load their own.
		m_icon = Resources.Load(ASPECT_ICON_PATH + "default") as Texture2D;
	}
	
	//******************
	//
	//* Commonly used helper functions
	
	//******************
	//*
	//* GetHitChanceIncrease
	
	protected float GetHitChanceIncrease(Character a_character)
	{
		// Sums additive hit-chance bonuses. Attachments and consumed spirits count only while
		// spirit buffs are enabled, and the weapon's own boost always counts. Example: 0.05 + 0.1
		// + 0.05 gives 0.2. A null character gives 0. EquippedMeleeWeapon must be set.
		float hitIncrease = 0.0f;
		
		if (a_character != null)
		{
			if (a_character.SpiritBuffsEnabled)
			{
				foreach (WeaponAttachment attachment in a_character.EquippedMeleeWeapon.Attachments)
				{
					hitIncrease += attachment.OnHitIncrease();
				}
				foreach (Spirit spirit in a_character.ConsumedSpirits)
				{
					hitIncrease += spirit.Attachment.OnHitIncrease();
				}
			}
			
			// If the player buffed the weapon itself, then we need to factor that change in now.
			hitIncrease += a_character.EquippedMeleeWeapon.GetOnHitBoost(a_character);
		}
		
		return hitIncrease;
	}
	
	//******************
	//*
	//* GetDamageIncrease
	
	protected float GetDamageIncrease(Character a_character)
	{
		// This is a multiplier, not a bonus. It starts at 1 and each attachment or spirit adds its
		// share, so buffs of 0.1 and 0.2 give 1.3. A null character or disabled spirit buffs give
		// exactly 1. The weapon's own on-hit boost is not part of this value.
		float damageMultipiler = 1.0f;
		
		if (a_character != null && a_character.SpiritBuffsEnabled)
		{
			foreach (WeaponAttachment attachment in a_character.EquippedMeleeWeapon.Attachments)
			{
				damageMultipiler += attachment.AspectDamageBuff();
			}
			foreach (Spirit spirit in a_character.ConsumedSpirits)
			{
				damageMultipiler += spirit.Attachment.AspectDamageBuff();
			}
		}
		
		return damageMultipiler;
	}
	
	//******************
	//
	//* Spell specific functions
	
	//******************
	//*
	//* SpellCast
	//* Called when a spell is initialized. Use this to add a special effect such as particles.
	//* a_spellProjectle - the spell projectile
	public virtual void SpellCast(SpellMovement a_spellProjectle)
	{
	}
	
	//******************
	//*
	//* SpellHit
	//* Called when the spell hits something and creates a hit effect from the owner, use this to modify the hit effect itself
	//* a_spell - the spell projectile
	//* a_hitObject - the object that the spell projectle has hit (either terrain or enemy)
	//* a_damage - damage reference for applying aspect damage-based buffs
	//* a_staggerDamage - stagger damage reference for applying aspect stagger-buffs
	//* a_launchDirection - the direction the character should be send flying
	public virtual void SpellHit(SpellMovement a_spell, GameObject a_hitObject, ref int a_damage, ref int a_staggerDamage, ref Vector3 a_launchDirection)
	{
	}
	
	/// <summary>
	/// The default hooks below leave an aspect with no effect. Subclasses override only the hooks
	/// they use.
	/// </summary>
	public virtual void SpellDestroyed(SpellMovement a_spell, Character a_character)
	{
	}
	
	public virtual bool MirrorSpell()
	{
		return(false);
	}
	
	public virtual bool Pierces()
	{
		return(false);
	}
	
	public virtual bool Bounces()
	{
		return(false);
	}
	
	public virtual float IncreasedLifetime()
	{
		return(0.0f);
	}
	
	public virtual bool Launches()
	{
		return(false);
	}
	
	public virtual bool PiercesTerrain()
	{
		return(false);
	}
	
	public virtual Spell GetCustomSpell()
	{
		return(null);
	}
	
	public virtual float MagnetAngle()
	{
		return 0.0f;
	}
	
	//******************
	//
	//* Weapon specific functions
	
	public virtual void WeaponSwung(Character a_character)
	{
	}
	
	public virtual void WeaponHit(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
	}
	
	public virtual void WeaponHitOnLaunch(Character a_hitCharacter)
	{
	}

	public virtual void WeaponHitOnComboFinish(Character a_hitCharacter, Character a_owner)
	{
	}

	public virtual void WeaponHitDuringLaunch(Character a_launchedCharacter, Character a_hitCharacter)
	{
	}
	
	/// <summary>
	/// Returning false leaves a_type unchanged.
	/// </summary>
	public virtual bool WeaponReplaceHitParticle(ref AspectType a_type)
	{
		return(false);
	}
	
	public virtual void WeaponHitAfterDamage(Character a_hitCharacter, Character a_owner, int a_baseDamage, ref int a_damage)
	{
	}
	
	public virtual void ResetPlayer()
	{
	}
	
	// Won't be called if the player swaps out of an aspect and then into one
	// of the same type again. Only called if the player consumes an aspect
	public virtual void OnPlayerEquip(Character a_character)
	{
		
	}
	
	public virtual void OnPlayerUnEquip(Character a_character)
	{
		
	}
	
	public virtual void PlayerHit(Character a_hitCharacter)
	{
		
	}
	
	public virtual void OnDash(Character a_dashingCharacter, Character.ForwardDirection a_dashDirection)
	{
		
	}
	
	public virtual void OnDashHit(Character a_dashingCharacter, Character a_hitCharacter)
	{
		
	}
	
	/// <summary>
	/// This count is added on top of the base, and 0 means no change.
	/// </summary>
	public virtual int IncreasedJumps()
	{
		return(0);
	}
	
	public virtual bool SlowedSpellStanceDescent()
	{
		return(false);
	}
	
	public virtual bool ImmuneToSpikes()
	{
		return(false);
	}
	
	public virtual bool IncreasedDashLength()
	{
		return(false);
	}
	
	public virtual bool IncreasedDashSpeed()
	{
		return(false);
	}
	
	public virtual int IncreaseDashes()
	{
		return(0);
	}
	
	public virtual bool ShowLocationOfSpecialRooms()
	{
		return(false);
	}
	
	/// <summary>
	/// The default keeps a_total as passed and returns false.
	/// </summary>
	public virtual bool OnHealthPickup(Vector3 a_position, int a_baseAmount, ref int a_total)
	{
		return(false);
	}
	
	public virtual void DamageBuff(Character a_character, int a_baseDamage, ref int a_damage)
	{
		
	}
	
	public virtual bool DodgeAttack()
	{
		return(false);
	}
	
	public virtual void UpdateRoomCompletionCount(Character a_character)
	{
		
	}
	
	public virtual bool ReplaceDashWithComboFive()
	{
		return(false);
	}
	
	/// <summary>
	/// Called when the player kills an enemy. The other character may be enemy or the player depending on context.
	/// </summary>
	/// <param name="a_source">The cause of death. May be NULL if and enemy dies without the player's involvement.</param>
	/// <param name="a_deadCharacter">The character that died.</param>
	public virtual void OnEnemyDeath(Character a_source, Character a_deadCharacter)
	{
		
	}
	
	/// <summary>
	/// Fallback text returned when a subclass does not override it.
	/// </summary>
	public virtual string GetAspectNameInfo()
	{
		return("无名字信息");
	}
	
	public virtual string GetAspectWeaponInfo()
	{
		return("无武器信息");
	}
	
	public virtual string GetAspectSpellInfo()
	{
		return("无法术信息");
	}
	
	public virtual string GetAspectPlayerInfo()
	{
		return("无玩家信息");
	}
	
	public virtual string GetAspectFlavorInfo()
	{
		return("无偏好信息");
	}
	
	/// <summary>
	/// The type of this aspect
	/// </summary>
	public AspectType Type
	{
		get{return(m_type);}
	}
	
	/// <summary>
	/// The element this aspect is tied to
	/// </summary>
	public AspectElementType Element
	{
		get{return(m_elementType);}
	}
	
	/// <summary>
	/// The icon of this aspect
	/// </summary>
	public Texture2D Icon
	{
		get{return(m_icon);}
	}
}
