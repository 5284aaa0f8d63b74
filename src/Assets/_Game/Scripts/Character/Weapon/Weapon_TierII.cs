/*
 * Sets up a tier-two weapon. Awake rolls its recovery time, damage, stagger damage and combo
 * length from ranges chosen by weapon type, gives its material random colors, and then calls the
 * base Awake. GiveAttachment adds one randomly chosen attachment, drawn from types not yet in the
 * persistent tier-two used list, and marks that type as used; GetWeaponName then places that
 * attachment's prefix or suffix around the base name. Each proficiency override applies to one
 * weapon type, or to any type when ForceProficency returns true. Each gives a larger value for
 * certain character types, and adds the spirit proficiency buff.
 */
using UnityEngine;
using System;

public class Weapon_TierII : Weapon {

	protected override void Awake()
	{
		// Giving Weapons Negative Multiplier
		switch (m_weaponType) 
		{
			case WeaponType.TYPE_Razor:
			        // Truncating after scaling by 100 keeps two decimals: a roll of 0.2237 becomes
			        // 22.37, then 22, then 0.22, so the result stays within 0.20 to 0.24.
			        m_mandatoryRecoveryTime = (float)Math.Truncate(UnityEngine.Random.Range(0.20f, 0.24f)*100d)/100;
					// Integer Random.Range excludes its maximum, so damage here is 60 to 70 and
					// the stagger roll is 25 to 29.
					m_damage = UnityEngine.Random.Range(60, 71);
					m_staggerDamage = UnityEngine.Random.Range(25, 30);
					m_maxComboSwings = 4;
					break;
			case WeaponType.TYPE_NotchedSword:
			        m_mandatoryRecoveryTime = (float)Math.Truncate(UnityEngine.Random.Range(0.25f, 0.29f)*100d)/100;
					m_damage = UnityEngine.Random.Range(70, 81);
					m_staggerDamage = UnityEngine.Random.Range(30, 35);
					m_maxComboSwings = 4;
					break;
			case WeaponType.TYPE_HeavyAxe:
			        m_mandatoryRecoveryTime = (float)Math.Truncate(UnityEngine.Random.Range(0.35f, 0.40f)*100d)/100;
					m_damage = UnityEngine.Random.Range(100, 121);
					m_staggerDamage = UnityEngine.Random.Range(25, 30);
					m_maxComboSwings = 4;
					break;
			case WeaponType.TYPE_Mace:
			        m_mandatoryRecoveryTime = (float)Math.Truncate(UnityEngine.Random.Range(0.20f, 0.24f)*100d)/100;
					m_damage = UnityEngine.Random.Range(55, 66);
					m_staggerDamage = UnityEngine.Random.Range(35, 41);
					m_maxComboSwings = 4;
					break;
			case WeaponType.TYPE_Finger:
			        // This type gets a fixed recovery time and fixed stagger damage, and it is one
			        // of two types that also get a random _Color.
			        m_mandatoryRecoveryTime = 0.27f;
					m_damage = UnityEngine.Random.Range(65, 76);
					m_staggerDamage = 25;
					m_maxComboSwings = 4;
					renderer.material.SetColor("_Color", new Color(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f)));
					break;
			case WeaponType.TYPE_CurvedBlade:
			        m_mandatoryRecoveryTime = (float)Math.Truncate(UnityEngine.Random.Range(0.30f, 0.34f)*100d)/100;
					m_damage = UnityEngine.Random.Range(80, 101);
					m_staggerDamage = UnityEngine.Random.Range(30, 35);
					m_maxComboSwings = 4;
					break;
			case WeaponType.TYPE_Gada:
			        m_mandatoryRecoveryTime = (float)Math.Truncate(UnityEngine.Random.Range(0.27f, 0.32f)*100d)/100;
					m_damage = UnityEngine.Random.Range(80, 91);
					m_staggerDamage = UnityEngine.Random.Range(20, 25);
					m_maxComboSwings = 4;
					renderer.material.SetColor("_Color", new Color(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f)));
					break;
		}
		
		// Giving materials random colors for our prototype version
		renderer.material.SetColor("_PrimaryColor", new Color(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f)));
		renderer.material.SetColor("_SecondColor", new Color(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f)));
		renderer.material.SetColor("_OutlineColor", new Color(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f)));
		renderer.material.SetColor("_EmisColor", new Color(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0f,1f)));
		
		// Called after the rolls, so the base Awake runs with these stats already set.
		base.Awake();
	}

	public override string GetWeaponName()
	{
		// Only the first attachment affects the name; with no attachments, the base name is
		// returned unchanged.
		if((m_attachments != null)
		    && (m_attachments.Count > 0))
		{
			if(m_attachments[0].Fix.Equals(WeaponAttachment.AttachmentFix.FIX_Pre))
			{
				return m_attachments[0].GetPrefix() + base.GetWeaponName();
			}
			else
			{
				return base.GetWeaponName() + m_attachments[0].GetSuffix();
			}
		}
		
		return base.GetWeaponName();
	}

	protected override void GiveAttachment()
	{
		WeaponAttachment.AttachmentType eAttachmentType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType[] allAttachmentValues = (WeaponAttachment.AttachmentType[])Enum.GetValues(typeof(WeaponAttachment.AttachmentType));
		// Starting from None forces at least one draw; drawing repeats until the type is a real
		// entry outside the unlockable range, passes GetSpiritUnlocked, and has not already been
		// handed out at this tier.
		while (eAttachmentType == WeaponAttachment.AttachmentType.ATTACHMENT_None || // None
		       eAttachmentType == WeaponAttachment.AttachmentType.ATTACHMENT_Max || // Max
		       (eAttachmentType >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && eAttachmentType <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd) || // prevent giving spirit or tier III attachments thru T2
		       !PersistentManager.GetSpiritUnlocked(eAttachmentType) ||
		       PersistentManager.WeaponTierTwoUsedAttachments.Contains(eAttachmentType))
		{
			eAttachmentType = allAttachmentValues[UnityEngine.Random.Range(0, allAttachmentValues.Length)];
		}
		
		WeaponAttachment attachment = null;
		try
		{
			// Strips the ATTACHMENT_ prefix and adds Of, so ATTACHMENT_Name creates an instance of
			// OfName; if no such class exists, the code throws and the catch logs the type.
			Type type = System.Type.GetType("Of"+eAttachmentType.ToString().Substring("ATTACHMENT_".Length));
			attachment = (WeaponAttachment) Activator.CreateInstance(type);
			// Recorded only after the instance is created, so a type with no matching class is not
			// marked as used.
			PersistentManager.AddTypeToTierTwoUsedAttachments(eAttachmentType);
		}
		catch
		{
			Debug.LogError("尝试打造武器附件 Not Exist: " + eAttachmentType);
		}
		
		if (attachment != null)
		{
			// Range(0, 2) yields 0 or 1, giving an even chance of prefix or suffix.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				attachment.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
			}
			else
			{
				attachment.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
			}
			
			m_attachments.Add(attachment);
		}
	}

	/// <summary>
	/// Loaded once per instance by weapon type; a type with no case leaves the icon null, so the
	/// load is tried again on each call.
	/// </summary>
	public override Texture2D GetWeaponIcon()
	{
		if(m_weaponIcon == null)
		{
			switch(m_weaponType)
			{
			case WeaponType.TYPE_CurvedBlade:
				m_weaponIcon = Resources.Load("WeaponIcons/Chulainn_Portrait_T2") as Texture2D;
				break;
				
			case WeaponType.TYPE_Mace:
				m_weaponIcon = Resources.Load("WeaponIcons/Ghat_Portrait_T2") as Texture2D;
				break;
				
			case WeaponType.TYPE_Gada:
				m_weaponIcon = Resources.Load("WeaponIcons/Hanuman_Portrait_T2") as Texture2D;
				break;
				
			case WeaponType.TYPE_Razor:
				m_weaponIcon = Resources.Load("WeaponIcons/Memnon_Portrait_T2") as Texture2D;
				break;
				
			case WeaponType.TYPE_Finger:
				m_weaponIcon = Resources.Load("WeaponIcons/Midas_Portrait_T2") as Texture2D;
				break;
				
			case WeaponType.TYPE_NotchedSword:
				m_weaponIcon = Resources.Load("WeaponIcons/Theseus_Portrait_T2") as Texture2D;
				break;
				
			case WeaponType.TYPE_HeavyAxe:
				m_weaponIcon = Resources.Load("WeaponIcons/Gilgamesh_Portrait_T2") as Texture2D;
				break;
				
			default:
				break;
			}
		}
		
		return m_weaponIcon;
	}

	public override Color GetWeaponColor()
	{
		return new Color(0.224f, 0.714f, 0.898f);
	}

	public override float GetOnHitBoost( Character a_character )
	{
		// && binds tighter than ||, so this holds when ForceProficency returns true, or when the
		// weapon is a razor and the character is non-null.
		if (ForceProficency(a_character) || 
		    (m_weaponType == WeaponType.TYPE_Razor) && (a_character != null))
		{
			// The named character types get the higher base, and the spirit buff is added to
			// either base.
			if (a_character is Memnon || a_character is Hanuman)
			{
				return 0.05f + GetSpiritProficiencyBuff(a_character);
			}
			else
			{
				return 0.03f + GetSpiritProficiencyBuff(a_character);
			}
		}

		// No boost
		return 0.0f;
	}

	/// <summary>
	/// Unlike the zero fallback of most of these methods, this returns -0.01 when neither
	/// proficiency condition holds.
	/// </summary>
	public override float GetCritChance( Character a_character )
	{
		if (ForceProficency(a_character) || 
		    (m_weaponType == WeaponType.TYPE_HeavyAxe) && (a_character != null))
		{
			if (a_character is Gilgamesh || a_character is Hanuman)
			{
				return 0.07f + GetSpiritProficiencyBuff(a_character);
			}
			else
			{
				return 0.04f + GetSpiritProficiencyBuff(a_character);
			}
		}

		// No boost
		return -0.01f;
	}

	public override float GetSpellCostReduction( Character a_character )
	{
		if (ForceProficency(a_character) || 
		    (m_weaponType == WeaponType.TYPE_Mace) && (a_character != null))
		{
			if (a_character is Ghat || a_character is Hanuman)
			{
				return Weapon.NOTCHED_SWORD_DOT_RATE + GetSpiritProficiencyBuff(a_character);
			}
			else
			{
				return Weapon.HEAVY_WEAPON_SWING_TIME + GetSpiritProficiencyBuff(a_character);
			}
		}

		// No reduction
		return 0.0f;
	}

	/// <summary>
	/// Like GetCritChance, this returns -0.01 rather than zero when the proficiency condition
	/// fails.
	/// </summary>
	public override float GetChanceToAutoParry( Character a_character )
	{
		if (ForceProficency(a_character) || 
		    (m_weaponType == WeaponType.TYPE_CurvedBlade) && (a_character != null))
		{
			if (a_character is Chulainn || a_character is Hanuman)
			{
				return Weapon.HEAVY_WEAPON_SWING_TIME + GetSpiritProficiencyBuff(a_character);
			}
			else
			{
				return 0.05f + GetSpiritProficiencyBuff(a_character);
			}
		}

		// No boost
		return -0.01f;
	}

	public override float GetChanceToDropLoot( Character a_character )
	{
		if (ForceProficency(a_character) || 
		    (m_weaponType == WeaponType.TYPE_Finger) && (a_character != null))
		{
			if (a_character is Midas || a_character is Hanuman)
			{
				return 0.4f + GetSpiritProficiencyBuff(a_character);
			}
			else
			{
				return Weapon.NOTCHED_SWORD_DOT_RATE + GetSpiritProficiencyBuff(a_character);
			}
		}

		// No boost
		return 0.0f;
	}

	/// <summary>
	/// The float sum is rounded up to an int, so a buff of 0.2 gives 11 for the favored type and 6
	/// for others.
	/// </summary>
	public override int GetMagnetRangeBoost( Character a_character )
	{
		if (ForceProficency(a_character) || 
		    (m_weaponType == WeaponType.TYPE_Gada) && (a_character != null))
		{
			if (a_character is Hanuman)
			{
				return Mathf.CeilToInt(10f + GetSpiritProficiencyBuff(a_character));
			}
			else
			{
				return Mathf.CeilToInt(5f + GetSpiritProficiencyBuff(a_character));
			}
		}

		// No boost
		return 0;
	}

	/// <summary>
	/// Rounds up the same way as the magnet boost: a base of 2 or 1 plus a buff of 0.2 gives 3 or
	/// 2.
	/// </summary>
	protected override int GetDOTDamage( Character a_character )
	{
		if (ForceProficency(a_character) || 
		    (m_weaponType == WeaponType.TYPE_NotchedSword) && (a_character != null))
		{
			if (a_character is Theseus || a_character is Hanuman)
			{
				return Mathf.CeilToInt(2f + GetSpiritProficiencyBuff(a_character));
			}
			else
			{
				return Mathf.CeilToInt(1f + GetSpiritProficiencyBuff(a_character));
			}
		}

		// No boost
		return 0;
	}
}
