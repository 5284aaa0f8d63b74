/*
 * A weapon that always carries OfTheThief plus two random attachments, and whose damage boost
 * grows with the player's key count. GiveAttachment adds OfTheThief first and then runs the same
 * rejection loop used elsewhere for paired attachments, with TheThief also excluded so it cannot
 * show up a second time. The chosen pair is built through reflection, recorded in
 * PersistentManager and split at random into prefix and suffix. The icon is loaded lazily, into an
 * instance cache and a separate static cache.
 */
using UnityEngine;
using System;

public class KeySword : Weapon 
{
	//CONSTANTS
	private const int DAMAGE_BOOST_PER_KEY = 7;

	//PRIVATE VARIABLES
	private static Texture2D s_weaponIcon;

	/// <summary>
	/// Constructor
	/// </summary>
	public KeySword() : base() {}

	/// <summary>
	/// Adds nothing to base.Awake.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Gives the attachment.
	/// </summary>
	protected override void GiveAttachment()
	{
		//give the first mod
		m_attachments.Add((WeaponAttachment)Activator.CreateInstance(System.Type.GetType("OfTheThief")));

		// OfTheThief is already in m_attachments, so the loop below only has to find the other
		// two.
		WeaponAttachment.AttachmentType firstAttachment	= WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType secondAttachment = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attached = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();
		WeaponAttachment.AttachmentType[] availableAttachments = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		do
		{
			// UnityEngine.Random is written out in full because using System also brings
			// System.Random into scope.
			firstAttachment = availableAttachments[UnityEngine.Random.Range(0, availableAttachments.Length)];
			secondAttachment = availableAttachments[UnityEngine.Random.Range(0, availableAttachments.Length)];
			attached.First = firstAttachment;
			attached.Second = secondAttachment;
		} while	(firstAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_None || 
			secondAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_None || 
			firstAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_Max || 
			secondAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_Max || 
			firstAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_TheThief || 
			secondAttachment == WeaponAttachment.AttachmentType.ATTACHMENT_TheThief || 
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
			// Turns the enum name into a class name, for example ATTACHMENT_TheWolf becomes
			// OfTheWolf.
			Type t = System.Type.GetType("Of" + firstAttachment.ToString().Substring("ATTACHMENT_".Length));
			firstMod = (WeaponAttachment)Activator.CreateInstance(t);
			Type t2 = System.Type.GetType("Of" + secondAttachment.ToString().Substring("ATTACHMENT_".Length));
			secondMod = (WeaponAttachment)Activator.CreateInstance(t2);
			// Reached only when both attachments were created, so a failed pair stays unrecorded.
			PersistentManager.AddPairToTierThreeUsedAttachments(attached);
			
		}
		catch
		{
			Debug.LogError("尝试打造武器附件 Not Exist: " + firstAttachment);
		}
		
		// On failure the sword keeps only OfTheThief.
		if (firstMod != null && secondMod != null)
		{
			// An even chance of either order, and it overrides each attachment's default Fix.
			if (UnityEngine.Random.Range(0,2) == 0)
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
	
	/// <summary>
	/// Adds 7 damage per key held: 3 keys give 21, and 0 keys give 0.
	/// </summary>
	public override int GetWeaponDamageBoost()
	{
		return Player.CurrentKeys * 7;
	}
	/// <summary>
	/// Shows "+ 7" in front of the localized per-key text.
	/// </summary>
	public override string GetWeaponProficiency(Character a_character)	{ return "+ " + 7.ToString() + Localize.String("每个钥匙拥有伤害"); }
	public override string GetWeaponName()			{ return Localize.String("关键之刃"); }
	public override Color GetWeaponColor()			{ return new Color(1.0f, 0.541f, 0.0f); }
	/// <summary>
	/// Loaded on the first call and then cached per instance.
	/// </summary>
	public override Texture2D GetWeaponIcon()		
	{
		if (m_weaponIcon == null)
		{
			m_weaponIcon = Resources.Load("WeaponIcons/TheKey_Portrait_T4") as Texture2D;
		}
		return m_weaponIcon;
	}
	
	/// <summary>
	/// Static cache, so the icon can be read without a KeySword instance.
	/// </summary>
	public static Texture2D GetIcon()
	{
		if (s_weaponIcon == null)
		{
			s_weaponIcon = Resources.Load("WeaponIcons/TheKey_Portrait_T4") as Texture2D;
		}
		return s_weaponIcon;
	}
}
