/*
 * Defines a weapon that fires a projectile on each swing and gains flat damage for every pot
 * broken while it exists. Awake resets a pot counter, PotBroken increments it, and
 * GetWeaponDamageBoost reads it. WeaponSwung loads the link-blade spell prefab once into a static
 * field shared by all instances. It then spawns that prefab's projectile at m_castPoint, aimed by
 * the character's facing. Attachment rolling matches Masher's, except that TheDwarf is not
 * excluded.
 */
using UnityEngine;
using System;

public class MasterSword : Weapon
{
	/// <summary>
	/// One damage per pot, so after 12 pots the boost is 12.
	/// </summary>
	private const int DAMAGE_BOOST_PER_POT = 1;
    /// <summary>
    /// Spawn point for swing projectiles. It must be set, because WeaponSwung reads its position on
    /// every swing.
    /// </summary>
    public Transform m_castPoint;

	private int m_totalPotsBroken;
	
	private static Texture2D s_weaponIcon; 
	/// <summary>
	/// Shared prefab cache, filled on the first swing of any instance.
	/// </summary>
	private static GameObject s_linkSpell;

    protected override void Awake()
    {
        base.Awake();

        m_totalPotsBroken = 0;
    }

	protected override void GiveAttachment()
	{
		WeaponAttachment.AttachmentType type1 = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType type2 = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attach = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();
		WeaponAttachment.AttachmentType[] values = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		// Uses the same three-stage rejection as Masher, but TheDwarf can be drawn. It keeps
		// redrawing, with no attempt limit, until the pair is unlocked, distinct and unused.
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
			// Builds class names from "Of" plus the enum suffix. A missing class throws, and the
			// pair is then not recorded as used.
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
			// 0 makes attachment1 the prefix and 1 makes it the suffix; attachment2 always takes
			// the other position.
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

    public override void WeaponSwung(Character a_character)
    {
        if (s_linkSpell == null)
        {
            s_linkSpell = Resources.Load("CustomSpells/Spell_Linkblade") as GameObject;
        }

        // The projectile prefab comes from the Spell_Linkblade component on the loaded asset. If
        // the load fails, s_linkSpell is null and this line throws.
        GameObject ball = Instantiate(s_linkSpell.GetComponent<Spell_Linkblade>().Projectile, m_castPoint.position, Quaternion.identity) as GameObject;

        Vector3 direction = Vector3.zero;
        // Any facing other than Right counts as left. Right uses Vector3.right and a -90 degree z
        // rotation, and left uses Vector3.left and +90.
        if (a_character.Forward == Character.ForwardDirection.FORWARD_Right)
        {
            direction = Vector3.right;
            ball.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
        else
        {
            direction = Vector3.left;
            ball.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }

        // Without SpellMovement the projectile is still spawned, but it gets no owner or
        // direction.
        if (ball.GetComponent<SpellMovement>() != null)
        {
            ball.GetComponent<SpellMovement>().InitializeProjectile(a_character, Spell.SpellType.Spell_Linkblade, direction, s_linkSpell.GetComponent<Spell_Linkblade>().Projectile, null, null);
        }
    }

	public override int GetWeaponDamageBoost()
	{
		return DAMAGE_BOOST_PER_POT * m_totalPotsBroken;
	}

	public override string GetWeaponProficiency(Character a_character)
	{
		return "+ " + DAMAGE_BOOST_PER_POT.ToString() + Localize.String("打破罐子增加伤害") + "\n" + Localize.String("挥舞时发射一枚投弹");
	}

	public override string GetWeaponName()
	{
		return Localize.String("链式刀");
	}

	public override Color GetWeaponColor()
	{
		return new Color(1.0f, 0.541f, 0.0f);
	}

	public override Texture2D GetWeaponIcon()
	{
		if (m_weaponIcon == null)
		{
			m_weaponIcon = Resources.Load("WeaponIcons/LaserSword_Portrait_T4") as Texture2D;
		}
		return m_weaponIcon;
	}

    /// <summary>
    /// The count only ever grows here. It goes back to zero only in Awake.
    /// </summary>
    public override void PotBroken()
    {
        m_totalPotsBroken++;
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HachimanMeleeUp);
    }
	
	/// <summary>
	/// Static icon getter with its own cache, loading the same portrait as GetWeaponIcon.
	/// </summary>
	public static Texture2D GetIcon()
	{
		if (s_weaponIcon == null)
			s_weaponIcon = Resources.Load("WeaponIcons/LaserSword_Portrait_T4") as Texture2D;
		
		return s_weaponIcon;
	}
}
