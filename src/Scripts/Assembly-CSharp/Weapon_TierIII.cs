/*
 * Configures top-tier weapons. On Awake each weapon type rolls its own recovery time, damage and
 * stagger damage, and two types also get a random _Color. Every instance then gets four random
 * shader colors before the base Awake runs. GiveAttachment draws two distinct, unlocked attachment
 * types whose pair was not used before, builds them by reflection and makes one the prefix and one
 * the suffix, which GetWeaponName wraps around the base name. The remaining overrides return
 * per-type proficiency bonuses, higher for the matching character and Hanuman, otherwise zero or a
 * small negative value.
 */
using System;
using UnityEngine;

public class Weapon_TierIII : Weapon
{
	protected override void Awake()
	{
		switch (this.m_weaponType)
		{
		case Weapon.WeaponType.TYPE_Razor:
			// Recovery time is rolled as a float and cut, not rounded, to two decimals: 0.1873
			// becomes 18.73, truncates to 18, then 0.18. Damage and stagger use the int overload,
			// which excludes the upper bound, so Range(75, 86) yields 75 to 85.
			this.m_mandatoryRecoveryTime = ((float)System.Math.Truncate((double)UnityEngine.Random.Range(0.15f, 0.19f) * 100.0) / 100f);
			this.m_damage = UnityEngine.Random.Range(75, 86);
			this.m_staggerDamage = UnityEngine.Random.Range(25, 30);
			this.m_maxComboSwings = 4;
			break;
		case Weapon.WeaponType.TYPE_NotchedSword:
			this.m_mandatoryRecoveryTime = ((float)System.Math.Truncate((double)UnityEngine.Random.Range(0.21f, 0.26f) * 100.0) / 100f);
			this.m_damage = UnityEngine.Random.Range(85, 96);
			this.m_staggerDamage = UnityEngine.Random.Range(30, 35);
			this.m_maxComboSwings = 4;
			break;
		case Weapon.WeaponType.TYPE_HeavyAxe:
			this.m_mandatoryRecoveryTime = ((float)System.Math.Truncate((double)UnityEngine.Random.Range(0.35f, 0.4f) * 100.0) / 100f);
			this.m_damage = UnityEngine.Random.Range(140, 161);
			this.m_staggerDamage = UnityEngine.Random.Range(25, 30);
			this.m_maxComboSwings = 4;
			break;
		case Weapon.WeaponType.TYPE_Mace:
			this.m_mandatoryRecoveryTime = ((float)System.Math.Truncate((double)UnityEngine.Random.Range(0.17f, 0.22f) * 100.0) / 100f);
			this.m_damage = UnityEngine.Random.Range(70, 81);
			this.m_staggerDamage = UnityEngine.Random.Range(40, 51);
			this.m_maxComboSwings = 4;
			break;
		case Weapon.WeaponType.TYPE_Finger:
			// Finger uses a fixed recovery time and stagger damage instead of rolls and, like
			// Gada, also gets a random main color.
			this.m_mandatoryRecoveryTime = 0.27f;
			this.m_damage = UnityEngine.Random.Range(85, 96);
			this.m_staggerDamage = 25;
			this.m_maxComboSwings = 4;
			base.renderer.material.SetColor("_Color", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));
			break;
		case Weapon.WeaponType.TYPE_CurvedBlade:
			this.m_mandatoryRecoveryTime = ((float)System.Math.Truncate((double)UnityEngine.Random.Range(0.3f, 0.34f) * 100.0) / 100f);
			this.m_damage = UnityEngine.Random.Range(110, 131);
			this.m_staggerDamage = UnityEngine.Random.Range(30, 35);
			this.m_maxComboSwings = 4;
			break;
		case Weapon.WeaponType.TYPE_Gada:
			this.m_mandatoryRecoveryTime = ((float)System.Math.Truncate((double)UnityEngine.Random.Range(0.27f, 0.32f) * 100.0) / 100f);
			this.m_damage = UnityEngine.Random.Range(110, 121);
			this.m_staggerDamage = UnityEngine.Random.Range(20, 25);
			this.m_maxComboSwings = 4;
			base.renderer.material.SetColor("_Color", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));
			break;
		}
		// These four colors are rolled for every instance whatever its type, with each channel
		// drawn from 0 to 1.
		base.renderer.material.SetColor("_PrimaryColor", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));
		base.renderer.material.SetColor("_SecondColor", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));
		base.renderer.material.SetColor("_OutlineColor", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));
		base.renderer.material.SetColor("_EmisColor", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f)));
		// Called last, after every stat and color is set, so anything the base Awake reads from
		// these fields sees the rolled values.
		base.Awake();
	}

	public override string GetWeaponName()
	{
		// With no list or only one attachment, the plain base name is returned.
		if (this.m_attachments != null && this.m_attachments.Count > 1)
		{
			// The attachment marked prefix goes in front and the other supplies the suffix; if the
			// first is not marked prefix, the second is taken as the prefix.
			if (this.m_attachments[0].Fix.Equals(WeaponAttachment.AttachmentFix.FIX_Pre))
			{
				return this.m_attachments[0].GetPrefix() + base.GetWeaponName() + this.m_attachments[1].GetSuffix();
			}
			return this.m_attachments[1].GetPrefix() + base.GetWeaponName() + this.m_attachments[0].GetSuffix();
		}
		else
		{
			return base.GetWeaponName();
		}
	}

	protected override void GiveAttachment()
	{
		// Picks two attachment types by repeated random draws until a pair passes every check,
		// then instantiates them and orders them.
		WeaponAttachment.AttachmentType attachmentType = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType attachmentType2 = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> pair = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();
		WeaponAttachment.AttachmentType[] array = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		// The innermost loop rejects the None and Max markers. The middle loop rejects a first
		// type inside the unlockable range. The outer loop rejects a second type inside that
		// range, either type not unlocked, two equal types, or a pair already recorded as used.
		do
		{
			do
			{
				do
				{
					attachmentType = array[UnityEngine.Random.Range(0, array.Length)];
					attachmentType2 = array[UnityEngine.Random.Range(0, array.Length)];
					pair.First = attachmentType;
					pair.Second = attachmentType2;
				}
				while (attachmentType == WeaponAttachment.AttachmentType.ATTACHMENT_None || attachmentType2 == WeaponAttachment.AttachmentType.ATTACHMENT_None || attachmentType == WeaponAttachment.AttachmentType.ATTACHMENT_Max || attachmentType2 == WeaponAttachment.AttachmentType.ATTACHMENT_Max);
			}
			while (attachmentType >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && attachmentType <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd);
		}
		while (attachmentType2 >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && attachmentType2 <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd || !PersistentManager.GetSpiritUnlocked(attachmentType) || !PersistentManager.GetSpiritUnlocked(attachmentType2) || attachmentType == attachmentType2 || PersistentManager.WeaponTierThreeUsedAttachments.Contains(pair));
		WeaponAttachment weaponAttachment = null;
		WeaponAttachment weaponAttachment2 = null;
		try
		{
			// The class name is "Of" plus the enum name without its ATTACHMENT_ prefix, so
			// ATTACHMENT_X maps to OfX. A name that resolves to no type, or a type that is not a
			// WeaponAttachment, throws and is caught below.
			Type type = System.Type.GetType("Of" + attachmentType.ToString().Substring("ATTACHMENT_".Length));
			weaponAttachment = (WeaponAttachment)Activator.CreateInstance(type);
			Type type2 = System.Type.GetType("Of" + attachmentType2.ToString().Substring("ATTACHMENT_".Length));
			weaponAttachment2 = (WeaponAttachment)Activator.CreateInstance(type2);
			// The pair is recorded as used only after both instances were created.
			PersistentManager.AddPairToTierThreeUsedAttachments(pair);
		}
		catch
		{
			Debug.LogError("尝试打造武器附件 Not Exist: " + attachmentType);
		}
		// Attachments are added only in pairs; if either creation failed, neither is added.
		if (weaponAttachment != null && weaponAttachment2 != null)
		{
			// Range(0, 2) returns 0 or 1, so each attachment is equally likely to become the
			// prefix.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				weaponAttachment.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
				weaponAttachment2.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
			}
			else
			{
				weaponAttachment.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
				weaponAttachment2.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
			}
			this.m_attachments.Add(weaponAttachment);
			this.m_attachments.Add(weaponAttachment2);
		}
	}

	public override Texture2D GetWeaponIcon()
	{
		// The portrait is loaded once per instance and cached; a weapon type with no case leaves
		// it null, and each call returns null.
		if (this.m_weaponIcon == null)
		{
			switch (this.m_weaponType)
			{
			case Weapon.WeaponType.TYPE_CurvedBlade:
				this.m_weaponIcon = (Resources.Load("WeaponIcons/Chulainn_Portrait_T3") as Texture2D);
				break;
			case Weapon.WeaponType.TYPE_Mace:
				this.m_weaponIcon = (Resources.Load("WeaponIcons/Ghat_Portrait_T3") as Texture2D);
				break;
			case Weapon.WeaponType.TYPE_Gada:
				this.m_weaponIcon = (Resources.Load("WeaponIcons/Hanuman_Portrait_T3") as Texture2D);
				break;
			case Weapon.WeaponType.TYPE_Razor:
				this.m_weaponIcon = (Resources.Load("WeaponIcons/Memnon_Portrait_T3") as Texture2D);
				break;
			case Weapon.WeaponType.TYPE_Finger:
				this.m_weaponIcon = (Resources.Load("WeaponIcons/Midas_Portrait_T3") as Texture2D);
				break;
			case Weapon.WeaponType.TYPE_NotchedSword:
				this.m_weaponIcon = (Resources.Load("WeaponIcons/Theseus_Portrait_T3") as Texture2D);
				break;
			case Weapon.WeaponType.TYPE_HeavyAxe:
				this.m_weaponIcon = (Resources.Load("WeaponIcons/Gilgamesh_Portrait_T3") as Texture2D);
				break;
			}
		}
		return this.m_weaponIcon;
	}
	
	public override Color GetWeaponColor()
	{
		return new Color(0.584f, 0.11f, 0.655f);
	}
	
	public override float GetOnHitBoost(Character a_character)
	{
		// Applies when ForceProficency is true or a non-null character holds a Razor; if forced
		// with a null character, the type checks fail and the general value is used.
		if (this.ForceProficency(a_character) || (this.m_weaponType == Weapon.WeaponType.TYPE_Razor && a_character != null))
		{
			// Memnon or Hanuman get 0.08 plus the spirit buff, others 0.06 plus it; for example, a
			// buff of 0.02 gives Memnon 0.10.
			if (a_character is Memnon || a_character is Hanuman)
			{
				return 0.08f + this.GetSpiritProficiencyBuff(a_character);
			}
			return 0.06f + this.GetSpiritProficiencyBuff(a_character);
		}
		else
		{
			return 0f;
		}
	}

	public override float GetCritChance(Character a_character)
	{
		// Same gate as the other bonuses, keyed to HeavyAxe, with the higher value going to
		// Gilgamesh and Hanuman.
		if (this.ForceProficency(a_character) || (this.m_weaponType == Weapon.WeaponType.TYPE_HeavyAxe && a_character != null))
		{
			if (a_character is Gilgamesh || a_character is Hanuman)
			{
				return HEAVY_WEAPON_SWING_TIME + this.GetSpiritProficiencyBuff(a_character);
			}
			return 0.07f + this.GetSpiritProficiencyBuff(a_character);
		}
		else
		{
			// Without proficiency this returns -0.01 rather than 0, as GetChanceToAutoParry does.
			return -0.01f;
		}
	}

	public override float GetSpellCostReduction(Character a_character)
	{
		// Mace gate; Ghat and Hanuman receive 0.3 plus the buff.
		if (this.ForceProficency(a_character) || (this.m_weaponType == Weapon.WeaponType.TYPE_Mace && a_character != null))
		{
			if (a_character is Ghat || a_character is Hanuman)
			{
				return 0.3f + this.GetSpiritProficiencyBuff(a_character);
			}
			return NOTCHED_SWORD_DOT_RATE + this.GetSpiritProficiencyBuff(a_character);
		}
		else
		{
			return 0f;
		}
	}

	public override float GetChanceToAutoParry(Character a_character)
	{
		// CurvedBlade gate; Chulainn and Hanuman receive 0.15 plus the buff.
		if (this.ForceProficency(a_character) || (this.m_weaponType == Weapon.WeaponType.TYPE_CurvedBlade && a_character != null))
		{
			if (a_character is Chulainn || a_character is Hanuman)
			{
				return 0.15f + this.GetSpiritProficiencyBuff(a_character);
			}
			return HEAVY_WEAPON_SWING_TIME + this.GetSpiritProficiencyBuff(a_character);
		}
		else
		{
			return -0.01f;
		}
	}

	public override float GetChanceToDropLoot(Character a_character)
	{
		// Finger gate; Midas and Hanuman get 0.6 plus the buff, other characters 0.4 plus it.
		if (this.ForceProficency(a_character) || (this.m_weaponType == Weapon.WeaponType.TYPE_Finger && a_character != null))
		{
			if (a_character is Midas || a_character is Hanuman)
			{
				return 0.6f + this.GetSpiritProficiencyBuff(a_character);
			}
			return 0.4f + this.GetSpiritProficiencyBuff(a_character);
		}
		else
		{
			return 0f;
		}
	}
	
	public override int GetMagnetRangeBoost(Character a_character)
	{
		// Gada gate; only Hanuman gets the higher base. The sum is rounded up, so a buff of 0.3
		// turns 10 into 11, while a buff of 0 keeps 10.
		if (this.ForceProficency(a_character) || (this.m_weaponType == Weapon.WeaponType.TYPE_Gada && a_character != null))
		{
			if (a_character is Hanuman)
			{
				return Mathf.CeilToInt(15f + this.GetSpiritProficiencyBuff(a_character));
			}
			return Mathf.CeilToInt(10f + this.GetSpiritProficiencyBuff(a_character));
		}
		else
		{
			return 0;
		}
	}

	protected override int GetDOTDamage(Character a_character)
	{
		// NotchedSword gate; Theseus and Hanuman start from 3, others from 2. The sum is rounded
		// up, so 2 plus a buff of 0.5 gives 3.
		if (this.ForceProficency(a_character) || (this.m_weaponType == Weapon.WeaponType.TYPE_NotchedSword && a_character != null))
		{
			if (a_character is Theseus || a_character is Hanuman)
			{
				return Mathf.CeilToInt(3f + this.GetSpiritProficiencyBuff(a_character));
			}
			return Mathf.CeilToInt(2f + this.GetSpiritProficiencyBuff(a_character));
		}
		else
		{
			return 0;
		}
	}
}
