/*
 * Defines a weapon whose damage bonus grows with the count reported by a child spikes component,
 * and which changes the background music while it is held. Awake must run first to find the spikes
 * child, because equipping, unequipping and the damage boost all use it. Equipping moves the
 * spikes to the Default layer and starts a metal track. Unequipping moves them to the Loot layer
 * and picks a track for the current room and level theme. GiveAttachment draws two distinct,
 * unlocked, unused attachment types by rejection sampling and builds them by reflection.
 */
using UnityEngine;
using System;

public class Masher : Weapon
{
	/// <summary>
	/// Damage added for each attached corpse. With 3 attached, GetWeaponDamageBoost returns 150,
	/// and the proficiency text shows the same number.
	/// </summary>
	private const int DAMAGE_BOOST_PER_CORPSE = 50;
	private MasherSpikes m_spikeChild;
	
	private static Texture2D s_weaponIcon; 

	protected override void Awake()
	{
		base.Awake();
		// Needs a child named exactly "1Spikes" that carries MasherSpikes. If the child is absent,
		// FindChild yields null and this line throws.
		m_spikeChild = transform.FindChild("1Spikes").GetComponent<MasherSpikes>();
    }

	public override void EquipWeapon(Character a_character, bool a_updatePersistentList = true)
	{
		base.EquipWeapon(a_character, a_updatePersistentList);
		// The layer change goes with the spikes' own Equip call, and UnequipWeapon reverses both
		// by returning the spikes to the Loot layer.
		m_spikeChild.gameObject.layer = Layer.Default;
		m_spikeChild.Equip();
		SoundManager.PlayBGMAudio(SoundType.SOUND_MasherMetal, true, true);
	}

	public override void UnequipWeapon()
	{
		base.UnequipWeapon();
		m_spikeChild.gameObject.layer = Layer.Loot;
		m_spikeChild.Unequip();

		// The level is looked up through the object tagged GameManager on every unequip. The
		// override flag is cleared before any track is played.
		var levelManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level; SoundManager.BGMOverrideActive = false;
		// Shop rooms take precedence over the level theme.
		if (levelManager.CurrentModule.IsShopRoom) {
			SoundManager.PlayBGMAudio(SoundType.SOUND_Shop, true);
		} else {
			switch (levelManager.LevelTheme) {
			case LevelManager.LevelType.LEVEL_Spring:
				// The test reduces to "not a boss room, or RoomChangeAllowed() is true", so only a
				// boss room that still blocks room changes gets the boss track. Each theme below
				// repeats this test.
				if (!levelManager.CurrentModule.IsBossRoom || (levelManager.CurrentModule.IsBossRoom && levelManager.CurrentModule.RoomChangeAllowed()))
				{
					SoundManager.PlayBGMAudio(SoundType.SOUND_Spring, true);
				} else {
					SoundManager.PlayBGMAudio(SoundType.SOUND_SpringBoss, true);
				}
				break;

			case LevelManager.LevelType.LEVEL_Summer:
				if (!levelManager.CurrentModule.IsBossRoom || (levelManager.CurrentModule.IsBossRoom && levelManager.CurrentModule.RoomChangeAllowed()))
				{
					SoundManager.PlayBGMAudio(SoundType.SOUND_Summer, true);
				} else {
					SoundManager.PlayBGMAudio(SoundType.SOUND_SummerBoss, true);
				}
				break;
			
			case LevelManager.LevelType.LEVEL_Fall:
				if (!levelManager.CurrentModule.IsBossRoom || (levelManager.CurrentModule.IsBossRoom && levelManager.CurrentModule.RoomChangeAllowed()))
				{
					SoundManager.PlayBGMAudio(SoundType.SOUND_Fall, true);
				} else {
					SoundManager.PlayBGMAudio(SoundType.SOUND_FallBoss, true);
				}
				break;
			
			case LevelManager.LevelType.LEVEL_Winter:
				if (!levelManager.CurrentModule.IsBossRoom || (levelManager.CurrentModule.IsBossRoom && levelManager.CurrentModule.RoomChangeAllowed()))
				{
					SoundManager.PlayBGMAudio(SoundType.SOUND_Winter, true);
				} else {
					SoundManager.PlayBGMAudio(SoundType.SOUND_WinterBoss, true);
				}
				break;
				
			case LevelManager.LevelType.LEVEL_Astral:
				if (!levelManager.CurrentModule.IsBossRoom || (levelManager.CurrentModule.IsBossRoom && levelManager.CurrentModule.RoomChangeAllowed()))
				{
					SoundManager.PlayBGMAudio(SoundType.SOUND_Astral, true);
				} else {
					SoundManager.PlayBGMAudio(SoundType.SOUND_AstralBoss, true);
				}
				break;
				
			// A theme with no case here gets no music at all.
			default:
				SoundManager.StopBGMAudio();
				break;
			}
		}
	}
	
	protected override void GiveAttachment()
	{
		WeaponAttachment.AttachmentType type1 = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		WeaponAttachment.AttachmentType type2 = WeaponAttachment.AttachmentType.ATTACHMENT_None;
		Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> attach = new Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>();
		// Holds every enum value, including the None and Max sentinels that the loops reject.
		WeaponAttachment.AttachmentType[] values = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)) as WeaponAttachment.AttachmentType[];
		// Rejection sampling. The inner loop drops sentinels, and the middle loop drops values in
		// the inclusive Unlockable range. This outer loop drops TheDwarf, locked spirits,
		// identical types and pairs already recorded as used. A failed outer test restarts from a
		// fresh draw, and there is no limit on attempts.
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
		} while (type1 == WeaponAttachment.AttachmentType.ATTACHMENT_TheDwarf || type2 == WeaponAttachment.AttachmentType.ATTACHMENT_TheDwarf || 
		         !PersistentManager.GetSpiritUnlocked(type1) || !PersistentManager.GetSpiritUnlocked(type2) ||
		         type1 == type2 || PersistentManager.WeaponTierThreeUsedAttachments.Contains(attach));

		// Fails if attachment doesnt exist
		WeaponAttachment attachment1 = null;
		WeaponAttachment attachment2 = null;
		try
		{
			// The class name is "Of" plus the enum name without its prefix, so ATTACHMENT_TheDwarf
			// maps to OfTheDwarf. A name that doesn't resolve gives a null Type, and
			// CreateInstance then throws into the catch.
			Type myType = System.Type.GetType("Of" + type1.ToString().Substring("ATTACHMENT_".Length));
			attachment1 = (WeaponAttachment)Activator.CreateInstance(myType);
			Type myType2 = System.Type.GetType("Of" + type2.ToString().Substring("ATTACHMENT_".Length));
			attachment2 = (WeaponAttachment)Activator.CreateInstance(myType2);
			// The pair is recorded as used only after both instances exist, so a failed build
			// leaves it eligible.
			PersistentManager.AddPairToTierThreeUsedAttachments(attach);
		}
		catch
		{
			Debug.LogError("尝试打造武器附件 Not Exist: " + type1);
		}

		if (attachment1 != null && attachment2 != null)
		{
			// Range(0, 2) returns 0 or 1, so either attachment can be the prefix with equal odds,
			// and the two always take opposite positions.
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

	public override int GetWeaponDamageBoost()
	{
		return m_spikeChild.AttachedCount() * DAMAGE_BOOST_PER_CORPSE;
	}

	public override string GetWeaponProficiency(Character a_character)
	{
		return "+ " + DAMAGE_BOOST_PER_CORPSE.ToString() + Localize.String("消灭每个附在武器上的尸体") + "\n" + Localize.String("金属音乐");
	}

	public override string GetWeaponName()
	{
		return Localize.String("捣碎器");
	}

	public override Color GetWeaponColor()
	{
		return new Color(1.0f, 0.541f, 0.0f);
	}

	public override Texture2D GetWeaponIcon()
	{
		// The icon is cached on the instance. A failed load leaves the field null, and the next
		// call tries again.
		if (m_weaponIcon == null)
		{
			m_weaponIcon = Resources.Load("WeaponIcons/TheMasher_Portrait_T4") as Texture2D;
		}
		return m_weaponIcon;
	}

	/// <summary>
	/// Static version for callers without an instance. It loads the same resource but caches it in
	/// its own field.
	/// </summary>
	public static Texture2D GetIcon()
	{
		if (s_weaponIcon == null)
			s_weaponIcon = Resources.Load("WeaponIcons/TheMasher_Portrait_T4") as Texture2D;
		
		return s_weaponIcon;
	}
}
