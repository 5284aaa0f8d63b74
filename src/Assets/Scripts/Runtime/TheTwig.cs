/*
 * Defines a spell-focused weapon that draws two attachments the same way as the other weapons here
 * and overrides the spell damage and cost hooks with fixed results. GetSpellDamageModifier returns
 * the base damage unchanged, and GetSpellCostReduction returns 1.0 for any character. Its icon
 * getters load the same portrait lazily, one into an instance field and one into a static field.
 */
using UnityEngine;
using System;

public class TheTwig : Weapon
{
    private const int SPELL_DAMAGE_MULTIPLIER = 2;

	private static Texture2D s_weaponIcon; 

	protected override void GiveAttachment()
	{
		WeaponAttachment.AttachmentType type1 = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType type2 = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attach = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();
		WeaponAttachment.AttachmentType[] values = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		// Keeps redrawing until both types are real values outside the Unlockable range, unlocked,
		// distinct and not an already-used pair. TheDwarf is allowed here, and there is no attempt
		// limit.
		do
		{
			do
			{
				do
				{
					type1 = values[UnityEngine.Random.Range(0, values.Length)];
					type2 = values[UnityEngine.Random.Range(0, values.Length)];
					attach.First = type1;
					attach.Second = type2;
				} while (type1 == WeaponAttachment.AttachmentType.ATTACHMENT_None || type2 == WeaponAttachment.AttachmentType.ATTACHMENT_None || type1 == WeaponAttachment.AttachmentType.ATTACHMENT_Max || type2 == WeaponAttachment.AttachmentType.ATTACHMENT_Max);
			} while ((type1 >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && 
			          type1 <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd) || 
			         (type2 >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && 
			          type2 <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd));
		} while (!PersistentManager.GetSpiritUnlocked(type1) || !PersistentManager.GetSpiritUnlocked(type2) ||
		         type1 == type2 || PersistentManager.WeaponTierThreeUsedAttachments.Contains(attach));

		// Fails if attachment doesnt exist
		WeaponAttachment attachment1 = null;
		WeaponAttachment attachment2 = null;
		try
		{
			// The class name is "Of" plus the enum suffix. If either class is missing, the catch
			// logs an error and nothing is added or recorded.
			Type myType = System.Type.GetType("Of" + type1.ToString().Substring("ATTACHMENT_".Length));
			attachment1 = (WeaponAttachment)Activator.CreateInstance(myType);
			Type myType2 = System.Type.GetType("Of" + type2.ToString().Substring("ATTACHMENT_".Length));
			attachment2 = (WeaponAttachment)Activator.CreateInstance(myType2);
			PersistentManager.AddPairToTierThreeUsedAttachments(attach);
		}
		catch
		{
			Debug.LogError("尝试打造武器附件 Not Exist: " + type1);
		}

		if (attachment1 != null && attachment2 != null)
		{
			// 0 or 1 decides which attachment is the prefix; the other always becomes the suffix.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				attachment1.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
				attachment2.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
			}
			else
			{
				attachment1.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
				attachment2.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
			}
			
			m_attachments.Add(attachment1);
			m_attachments.Add(attachment2);
		}
	}

	public override string GetWeaponProficiency(Character a_character)
	{
		return Localize.String("双倍法术伤害") + "\n" + Localize.String("法术消耗降为0");
	}

	public override string GetWeaponName()
	{
		return Localize.String("权杖");
	}

	public override Color GetWeaponColor()
	{
		// Same colour as Masher and MasterSword: full red, 0.541 green, no blue and alpha 1.
		return new Color(1.0f, 0.541f, 0.0f);
	}

	public override Texture2D GetWeaponIcon()
	{
		if (m_weaponIcon == null)
		{
			m_weaponIcon = Resources.Load("WeaponIcons/TheTwig_Portrait_T4") as Texture2D;
		}
		return m_weaponIcon;
	}

    public override int GetSpellDamageModifier(int a_baseDamage)
    {
        // Multiplies by 1, so a base damage of 40 returns 40.
        return 1 * a_baseDamage;
    }

    public override float GetSpellCostReduction(Character a_character)
    {
        // A constant 1.0 that ignores a_character.
        return 1.0f;
    }

    public static Texture2D GetIcon()
	{
		if (s_weaponIcon == null)
			s_weaponIcon = Resources.Load("WeaponIcons/TheTwig_Portrait_T4") as Texture2D;
		
		return s_weaponIcon;
	}
}
