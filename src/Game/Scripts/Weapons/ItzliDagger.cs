/*
 * A weapon that gets two random, unlocked and distinct attachments, and that adds armored health
 * with a particle and sound each time AdjustHealth is called. GiveAttachment keeps rerolling until
 * a pair passes every filter, builds each attachment by class name through reflection, records the
 * pair in PersistentManager so the same pair is rejected in later rolls, and then makes one
 * attachment the prefix and the other the suffix at random. The icon is loaded lazily, into an
 * instance field for GetWeaponIcon and into a static field for GetIcon.
 */
using UnityEngine;

public class ItzliDagger : Weapon 
{
	/// <summary>
	/// Armored health added by each AdjustHealth call.
	/// </summary>
	private const int ARMORED_HEALTH_GAIN = 25;

	private static Texture2D s_weaponIcon;

	public ItzliDagger() : base() {}

	protected override void GiveAttachment()
	{
		WeaponAttachment.AttachmentType firstAttachment	= WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType secondAttachment = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attached = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();
		// GetValues returns every defined value, including the None, Max and unlockable range
		// markers, which the loop condition rejects.
		WeaponAttachment.AttachmentType[] availableAttachments = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		// Each pass draws both values independently, and the loop ends only when both are real and
		// unlocked attachments, lie outside the unlockable range, differ from each other, and form
		// a pair that has not been used before.
		do
		{
			// With int arguments Random.Range leaves out the maximum, so the index runs from 0 to
			// Length − 1.
			firstAttachment = availableAttachments[Random.Range(0, availableAttachments.Length)];
			secondAttachment = availableAttachments[Random.Range(0, availableAttachments.Length)];
			attached.First = firstAttachment;
			attached.Second = secondAttachment;
		} while	(firstAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_None || 
			secondAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_None || 
			firstAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_Max || 
			secondAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_Max || 
			(firstAttachment >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && firstAttachment <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd) || 
			(secondAttachment >= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart && secondAttachment <= WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableEnd) || 
			!PersistentManager.GetSpiritUnlocked(firstAttachment) || 
			!PersistentManager.GetSpiritUnlocked(secondAttachment) || 
			firstAttachment == secondAttachment ||
			PersistentManager.WeaponTierThreeUsedAttachments.Contains(attached));
		
		WeaponAttachment firstMod = null;
		WeaponAttachment secondMod = null;
		
		try
		{
			// Builds the class name from the enum name: ATTACHMENT_TheSwift becomes TheSwift,
			// which becomes OfTheSwift.
			System.Type t = System.Type.GetType("Of" + firstAttachment.ToString().Substring("ATTACHMENT_".Length));
			firstMod = (WeaponAttachment)System.Activator.CreateInstance(t);
			System.Type t2 = System.Type.GetType("Of" + secondAttachment.ToString().Substring("ATTACHMENT_".Length));
			secondMod = (WeaponAttachment)System.Activator.CreateInstance(t2);
			// The pair is recorded only after both instances exist, so if either creation throws,
			// the pair is not recorded.
			PersistentManager.AddPairToTierThreeUsedAttachments(attached);
			
		}
		catch
		{
			Debug.LogError("尝试打造武器附件 Not Exist: " + firstAttachment);
		}
		
		// If creation failed, this call adds no attachments.
		if (firstMod != null && secondMod != null)
		{
			// Random.Range(0,2) returns 0 or 1, so each ordering has an even chance, and it
			// replaces the Fix set in the attachment constructors.
			if (Random.Range(0,2) == 0)
			{
				firstMod.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
				secondMod.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
			}
			else
			{
				firstMod.Fix = WeaponAttachment.AttachmentFix.FIX_Suf;
				secondMod.Fix = WeaponAttachment.AttachmentFix.FIX_Pre;
			}
			
			m_attachments.Add(firstMod);
			m_attachments.Add(secondMod);
		}
	}

	public override string GetWeaponProficiency(Character a_character) { return "+ " + Localize.String("消灭房间所有敌人获得护甲生命值"); }
	public override string GetWeaponName()			{ return Localize.String("伊兹丽手刃"); }
	public override Color GetWeaponColor()			{ return new Color(1.0f, 0.541f, 0.0f); }
	public override Texture2D GetWeaponIcon()		
	{
		if (m_weaponIcon == null)
		{
			m_weaponIcon = Resources.Load("WeaponIcons/AztecDagger_Portrait_T4") as Texture2D;
		}
		return m_weaponIcon;
	}

	public override void AdjustHealth(Character a_character)
	{
		if (a_character != null)
		{
			a_character.AdjustArmoredHealth(ARMORED_HEALTH_GAIN);
			ParticleManager.SpawnItzliImmuneParticle(a_character.collider.bounds.center, a_character.gameObject, true);
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
		}
	}

	/// <summary>
	/// Static, so the icon can be loaded without a weapon instance; its cache is separate from
	/// m_weaponIcon.
	/// </summary>
	public static Texture2D GetIcon()
	{
		if (s_weaponIcon == null)
		{
			s_weaponIcon = Resources.Load("WeaponIcons/AztecDagger_Portrait_T4") as Texture2D;
		}
		return s_weaponIcon;
	}
}
