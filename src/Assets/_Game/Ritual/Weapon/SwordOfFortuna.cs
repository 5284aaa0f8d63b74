/*
 * Defines a weapon that rolls two distinct attachments and adds a fixed luck boost and an
 * event-room chance modifier. GiveAttachment draws pairs of attachment types at random until both
 * are allowed, differ from each other and are not yet in the persistent tier-three used list. It
 * then builds each attachment by reflection and records the pair so later rolls skip it. The
 * remaining overrides return constant text, color and stat values, plus an icon that is loaded on
 * first request and cached.
 */
using UnityEngine;
using System;

// A weapon that has a higher luck chance and a higher chance for event rooms
public class SwordOfFortuna : Weapon
{
	/// <summary>
	/// Returned by GetLuckBoost and also printed in the proficiency text, so the shown bonus and
	/// the applied bonus stay in step.
	/// </summary>
	private const int LUCK_INCREASE = 1;
	private const float INCREASED_CHANCE_FOR_EVENT_ROOMS = 0.50f;

	private static Texture2D s_weaponIcon;

	protected override void GiveAttachment()
	{
		WeaponAttachment.AttachmentType eAttachmentTypeBefore = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType eAttachmentTypeAfter = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		// The same pair object is refilled on each draw and checked against the used list, then
		// stored once both attachments are built.
		Pair<WeaponAttachment.AttachmentType,WeaponAttachment.AttachmentType> eAttachmentPair = new Pair<WeaponAttachment.AttachmentType,WeaponAttachment.AttachmentType>();
		
		WeaponAttachment.AttachmentType[] allAttachmentValues = (WeaponAttachment.AttachmentType[])Enum.GetValues(typeof(WeaponAttachment.AttachmentType));
		// Both types start at None, so the loop always draws at least once and repeats until both
		// are real entries outside the unlockable range, both pass GetSpiritUnlocked, they differ,
		// and the pair is not already recorded.
		while (eAttachmentTypeBefore == WeaponAttachment.AttachmentType.ATTACHMENT_None || // None
		       eAttachmentTypeAfter == WeaponAttachment.AttachmentType.ATTACHMENT_None ||
		       eAttachmentTypeBefore == WeaponAttachment.AttachmentType.ATTACHMENT_Max || // Max
		       eAttachmentTypeAfter == WeaponAttachment.AttachmentType.ATTACHMENT_Max || 
		       (eAttachmentTypeBefore >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && eAttachmentTypeBefore <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd) || // prevent giving spirit or tier III attachments thru T3
		       (eAttachmentTypeAfter >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && eAttachmentTypeAfter <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd) || // prevent giving spirit or tier III attachments thru T3
		       !PersistentManager.GetSpiritUnlocked(eAttachmentTypeBefore) || 
		       !PersistentManager.GetSpiritUnlocked(eAttachmentTypeAfter) || 
		       eAttachmentTypeBefore == eAttachmentTypeAfter ||
		       PersistentManager.WeaponTierThreeUsedAttachments.Contains(eAttachmentPair))
		{
			eAttachmentTypeBefore = allAttachmentValues[UnityEngine.Random.Range(0, allAttachmentValues.Length)];
			eAttachmentTypeAfter = allAttachmentValues[UnityEngine.Random.Range(0, allAttachmentValues.Length)];
			
			eAttachmentPair.First = eAttachmentTypeBefore;
			eAttachmentPair.Second = eAttachmentTypeAfter;
		}
		
		WeaponAttachment attachmentPre = null;
		WeaponAttachment attachmentSuf = null;
		try
		{
			// The class name is the enum name with its ATTACHMENT_ prefix removed and Of put in
			// front, so ATTACHMENT_Name maps to a type called OfName; if no such type exists,
			// creating it throws and control goes to the catch.
			Type typeBefore = System.Type.GetType("Of"+eAttachmentTypeBefore.ToString().Substring("ATTACHMENT_".Length));
			attachmentPre = (WeaponAttachment) Activator.CreateInstance(typeBefore);
			Type typeAfter = System.Type.GetType("Of" + eAttachmentTypeAfter.ToString().Substring("ATTACHMENT_".Length));
			attachmentSuf = (WeaponAttachment) Activator.CreateInstance(typeAfter);
			
			// Reached only when both instances were created, so a failed build leaves the pair
			// free for later rolls.
			PersistentManager.AddPairToTierThreeUsedAttachments(eAttachmentPair);
		}
		catch
		{
			Debug.LogError("尝试打造武器附件 Not Exist: " + eAttachmentTypeBefore);
		}
		
		// Force one to be prefix and one to be suffix if both are valid
		if (attachmentPre != null && attachmentSuf != null)
		{
			// Range(0, 2) returns 0 or 1, so each of the two attachments has an even chance of
			// becoming the prefix.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				attachmentPre.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
				attachmentSuf.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
			}
			else
			{
				attachmentPre.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
				attachmentSuf.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
			}
			
			m_attachments.Add(attachmentPre);
			m_attachments.Add(attachmentSuf);
		}
	}

	//+ 1 Luck
	//+ Increases the chance Event Rooms spawn
	public override string GetWeaponProficiency(Character a_character)
	{
		// Builds two lines: the luck bonus with its amount, then the event chance text, which
		// carries no number.
		string proficiency = "+ " + LUCK_INCREASE.ToString() + Localize.String("运气");
		proficiency += "\n" + "+ " + Localize.String("增加事件几率");
		
		return proficiency;
	}

	public override string GetWeaponName()
	{
		return Localize.String("命运之刃");
	}

	public override Color GetWeaponColor()
	{
		// RGB = R<255> G<138> B<0>
		return new Color(1f, 0.541f, 0f);
	}

	public override Texture2D GetWeaponIcon()
	{
		// Loaded once per instance and reused; GetIcon below keeps a separate static cache of the
		// same resource for callers that have no instance.
		if(m_weaponIcon == null)
		{
			m_weaponIcon = Resources.Load("WeaponIcons/SwordOfFortuna_Portrait_T4") as Texture2D;
		}

		return m_weaponIcon;
	}

	public override int GetLuckBoost()
	{
		return LUCK_INCREASE;
	}

	public override float EventRoomChanceModifier()
	{
		return INCREASED_CHANCE_FOR_EVENT_ROOMS;
	}

	public static Texture2D GetIcon()
	{
		if(s_weaponIcon == null)
		{
			s_weaponIcon = Resources.Load("WeaponIcons/SwordOfFortuna_Portrait_T4") as Texture2D;
		}

		return s_weaponIcon;
	}

}
