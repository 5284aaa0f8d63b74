/*
 * Maps each UnlockType value to its saved unlock flag, its display strings and its icons, as
 * extension methods on the enum. IsUnlocked reads flags and Unlock writes them through
 * PersistentManager. Each value is routed to one store: a per-character getter or setter, a player
 * store keyed by the UnlockType itself, or an aspect, spirit, weapon or spell store keyed by that
 * system's own enum. The text methods pass keys through Localize.String, and the texture methods
 * ask per-item classes for icons. The read and write switches must pair each value with the same
 * target key; most methods throw on an unlisted value, but Lock ignores it.
 */
using UnityEngine;

/// <summary>
/// Has no fields and holds no state; every result comes from a switch or range test on the enum
/// value and from calls into PersistentManager, Localize, UnlockManager and the item classes.
/// </summary>
public static class UnlockTypeExtensions
{
	/// <summary>
	/// Returns the saved flag for one unlockable by choosing the matching PersistentManager query.
	/// The key passed here must be the same one Unlock writes for the same value, or an unlock
	/// would never be reported.
	/// </summary>
	public static bool IsUnlocked(this UnlockType a_type)
	{
		switch(a_type)
		{
		// The seven base characters each have a dedicated getter rather than a keyed lookup, so
		// adding a character means adding a matching getter and setter pair as well as a case
		// here.
		case UnlockType.UNLOCK_Memnon:
			return PersistentManager.GetMemnonUnlocked();
			
		case UnlockType.UNLOCK_Theseus:
			return PersistentManager.GetTheseusUnlocked();
			
		case UnlockType.UNLOCK_Gilgamesh:
			return PersistentManager.GetGilgameshUnlocked();
			
		case UnlockType.UNLOCK_Chulainn:
			return PersistentManager.GetChulainnUnlocked();
			
		case UnlockType.UNLOCK_Ghat:
			return PersistentManager.GetGhatUnlocked();
			
		case UnlockType.UNLOCK_Midas:
			return PersistentManager.GetMidasUnlocked();

		case UnlockType.UNLOCK_Hanuman:
			return PersistentManager.GetHanumanUnlocked();
			
		// The four Player variants share one getter keyed by the UnlockType value itself. This
		// reads only the player entry, not the base character flag that Unlock sets alongside it.
		case UnlockType.UNLOCK_GilgameshPlayer:
		case UnlockType.UNLOCK_ChulainnPlayer:
		case UnlockType.UNLOCK_GhatPlayer:
		case UnlockType.UNLOCK_MidasPlayer:
			return PersistentManager.GetPlayerUnlocked(a_type);
			
		// Aspect unlocks are keyed by Aspect.AspectType, one enum member for each unlock value,
		// and Unlock uses the same mapping.
		case UnlockType.UNLOCK_Kamoho:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Kamoho);
			
		case UnlockType.UNLOCK_Shamash:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Shamash);
			
		case UnlockType.UNLOCK_Hachiman:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Hachiman);
			
		case UnlockType.UNLOCK_Tiamat:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Tiamat);
			
		case UnlockType.UNLOCK_Raijin:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Raijin);
			
		case UnlockType.UNLOCK_Serket:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Serket);
			
		case UnlockType.UNLOCK_GranBwa:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_GranBwa);
			
		case UnlockType.UNLOCK_Hermes:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Hermes);
			
		case UnlockType.UNLOCK_Lyssa:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Lyssa);
			
		case UnlockType.UNLOCK_Kali:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Kali);
			
		case UnlockType.UNLOCK_Shiva:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Shiva);
			
		case UnlockType.UNLOCK_Balor:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Balor);
			
		case UnlockType.UNLOCK_Osiris:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Osiris);
			
		case UnlockType.UNLOCK_Lugh:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Lugh);
			
		case UnlockType.UNLOCK_Tlaloc:
			return PersistentManager.GetAspectUnlocked(Aspect.AspectType.ASPECT_Tlaloc);
			
		// Spirit unlocks are keyed by WeaponAttachment.AttachmentType, and the attachment names do
		// not follow the unlock names. For example, UNLOCK_SpiritGhat maps to
		// ATTACHMENT_Brilliance and UNLOCK_SpiritMemnon maps to ATTACHMENT_TheBrave. Any change
		// must be mirrored in Unlock.
		case UnlockType.UNLOCK_SpiritMemnon:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheBrave);
			
		case UnlockType.UNLOCK_SpiritTheseus:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheHeadstrong);
			
		case UnlockType.UNLOCK_SpiritGilgamesh:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheIrreverent);
			
		case UnlockType.UNLOCK_SpiritChulainn:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheManiac);
			
		case UnlockType.UNLOCK_SpiritGhat:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_Brilliance);
			
		case UnlockType.UNLOCK_SpiritMidas:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheGreedy);
			
		case UnlockType.UNLOCK_SpiritHanuman:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheDivine);
			
		// The creature spirits from Grunty to Humbaba use the same spirit store as the character
		// spirits above, so an AttachmentType key must not be reused by two unlock values.
		case UnlockType.UNLOCK_Grunty:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_Grunty);
			
		case UnlockType.UNLOCK_TheMaw:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheMaw);
			
		case UnlockType.UNLOCK_TheBurrower:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheBurrower);
			
		case UnlockType.UNLOCK_TheSisters:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheSisters);
			
		case UnlockType.UNLOCK_TheAutomaton:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheAutomaton);
			
		case UnlockType.UNLOCK_TheAlchemist:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheAlchemist);
			
		case UnlockType.UNLOCK_TheHermit:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheHermit);
			
		case UnlockType.UNLOCK_Humbaba:
			return PersistentManager.GetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_Humbaba);
			
		// Unique weapons are keyed by Weapon.WeaponType; UNLOCK_HandOfHumbaba maps to
		// TYPE_UniqueHand, not to a name containing Humbaba.
		case UnlockType.UNLOCK_HandOfHumbaba:
			return PersistentManager.GetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueHand);
			
		case UnlockType.UNLOCK_CrystalMace:
			return PersistentManager.GetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueCrystalMace);
			
		case UnlockType.UNLOCK_AxeOfMightyHeroes:
			return PersistentManager.GetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueAxeOfMightyHeroes);
			
		case UnlockType.UNLOCK_TheTwig:
			return PersistentManager.GetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueTwig);
			
		case UnlockType.UNLOCK_TheMasher:
			return PersistentManager.GetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueMasher);
			
		case UnlockType.UNLOCK_TheLinkblade:
			return PersistentManager.GetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueLinkblade);

		case UnlockType.UNLOCK_Bomb:
			return PersistentManager.GetSpellUnlocked(Spell.SpellType.SPELL_Bomb);
			
		// FirePillar is stored under SPELL_Spawner, not a fire-named spell type; Unlock writes the
		// same key.
		case UnlockType.UNLOCK_FirePillar:
			return PersistentManager.GetSpellUnlocked(Spell.SpellType.SPELL_Spawner);
			
		case UnlockType.UNLOCK_LivingSpit:
			return PersistentManager.GetSpellUnlocked(Spell.SpellType.SPELL_LivingSpit);
			
		case UnlockType.UNLOCK_Totgun:
			return PersistentManager.GetSpellUnlocked(Spell.SpellType.SPELL_Totgun);
			
		case UnlockType.UNLOCK_Turst:
			return PersistentManager.GetSpellUnlocked(Spell.SpellType.SPELL_Turst);
			
		// Any value not listed above, including one newly added to UnlockType, throws instead of
		// being reported as locked, so every new value needs a case here.
		default:
			throw new System.Exception(a_type.ToString()+" has no unlock defined");
		}
	}
	
	/// <summary>
	/// Writes the flag that makes IsUnlocked report true for this value. There is no check for an
	/// existing unlock, so the setter is called again each time this runs.
	/// </summary>
	public static void Unlock(this UnlockType a_type)
	{
		switch(a_type)
		{
		// Base characters are set through their dedicated setters with true; Lock calls the same
		// setters with false.
		case UnlockType.UNLOCK_Memnon:				PersistentManager.SetMemnonUnlocked(true);				break;
		case UnlockType.UNLOCK_Theseus:				PersistentManager.SetTheseusUnlocked(true);				break;
		case UnlockType.UNLOCK_Gilgamesh:			PersistentManager.SetGilgameshUnlocked(true);			break;
		case UnlockType.UNLOCK_Chulainn:			PersistentManager.SetChulainnUnlocked(true);			break;
		case UnlockType.UNLOCK_Ghat:				PersistentManager.SetGhatUnlocked(true);				break;
		case UnlockType.UNLOCK_Midas:				PersistentManager.SetMidasUnlocked(true);				break;
		case UnlockType.UNLOCK_Hanuman:				PersistentManager.SetHanumanUnlocked(true);				break;
			
		// A Player unlock sets two entries: the base character flag and the player entry keyed by
		// this value. After UNLOCK_GilgameshPlayer.Unlock(), the UNLOCK_Gilgamesh flag has been
		// written as well, while IsUnlocked(UNLOCK_GilgameshPlayer) reads only the player entry.
		case UnlockType.UNLOCK_GilgameshPlayer:
			PersistentManager.SetGilgameshUnlocked(true);	PersistentManager.SetPlayerUnlocked(UnlockType.UNLOCK_GilgameshPlayer);
			break;
			
		case UnlockType.UNLOCK_ChulainnPlayer:
			PersistentManager.SetChulainnUnlocked(true);	PersistentManager.SetPlayerUnlocked(UnlockType.UNLOCK_ChulainnPlayer);
			break;
			
		case UnlockType.UNLOCK_GhatPlayer:
			PersistentManager.SetGhatUnlocked(true);		PersistentManager.SetPlayerUnlocked(UnlockType.UNLOCK_GhatPlayer);
			break;
			
		case UnlockType.UNLOCK_MidasPlayer:
			PersistentManager.SetMidasUnlocked(true);		PersistentManager.SetPlayerUnlocked(UnlockType.UNLOCK_MidasPlayer);
			break;
			
		// Each aspect case must use the same AspectType that IsUnlocked reads for it.
		case UnlockType.UNLOCK_Kamoho:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Kamoho);		break;
		case UnlockType.UNLOCK_Shamash:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Shamash);		break;
		case UnlockType.UNLOCK_Hachiman:			PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Hachiman);		break;
		case UnlockType.UNLOCK_Tiamat:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Tiamat);		break;
		case UnlockType.UNLOCK_Raijin:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Raijin);		break;
		case UnlockType.UNLOCK_Serket:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Serket);		break;
		case UnlockType.UNLOCK_GranBwa:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_GranBwa);		break;
		case UnlockType.UNLOCK_Hermes:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Hermes);		break;
		case UnlockType.UNLOCK_Lyssa:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Lyssa);		break;
		case UnlockType.UNLOCK_Kali:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Kali);		break;
		case UnlockType.UNLOCK_Shiva:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Shiva);		break;
		case UnlockType.UNLOCK_Balor:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Balor);		break;
		case UnlockType.UNLOCK_Osiris:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Osiris);		break;
		case UnlockType.UNLOCK_Lugh:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Lugh);		break;
		case UnlockType.UNLOCK_Tlaloc:				PersistentManager.SetAspectUnlocked(Aspect.AspectType.ASPECT_Tlaloc);		break;
			
		// The attachment keys here must match IsUnlocked exactly; a mismatch would save an unlock
		// under one key and read it from another.
		case UnlockType.UNLOCK_SpiritMemnon:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheBrave);			break;
		case UnlockType.UNLOCK_SpiritTheseus:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheHeadstrong);		break;
		case UnlockType.UNLOCK_SpiritGilgamesh:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheIrreverent);		break;
		case UnlockType.UNLOCK_SpiritChulainn:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheManiac);			break;
		case UnlockType.UNLOCK_SpiritGhat:			PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_Brilliance);			break;
		case UnlockType.UNLOCK_SpiritMidas:			PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheGreedy);			break;
		case UnlockType.UNLOCK_SpiritHanuman:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheDivine);			break;

		case UnlockType.UNLOCK_Grunty:			PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_Grunty);			break;
		case UnlockType.UNLOCK_TheMaw:			PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheMaw);			break;
		case UnlockType.UNLOCK_TheBurrower:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheBurrower);	break;
		case UnlockType.UNLOCK_TheSisters:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheSisters);		break;
		case UnlockType.UNLOCK_TheAutomaton:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheAutomaton);	break;
		case UnlockType.UNLOCK_TheAlchemist:		PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheAlchemist);	break;
		case UnlockType.UNLOCK_TheHermit:			PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_TheHermit);		break;
		case UnlockType.UNLOCK_Humbaba:			PersistentManager.SetSpiritUnlocked(WeaponAttachment.AttachmentType.ATTACHMENT_Humbaba);		break;
			
		// Weapon keys mirror the IsUnlocked weapon cases.
		case UnlockType.UNLOCK_HandOfHumbaba:		PersistentManager.SetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueHand);		break;
		case UnlockType.UNLOCK_CrystalMace:			PersistentManager.SetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueCrystalMace);		break;
		case UnlockType.UNLOCK_AxeOfMightyHeroes:	PersistentManager.SetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueAxeOfMightyHeroes);		break;
		case UnlockType.UNLOCK_TheTwig:				PersistentManager.SetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueTwig);		break;
		case UnlockType.UNLOCK_TheMasher:			PersistentManager.SetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueMasher);		break;
		case UnlockType.UNLOCK_TheLinkblade:		PersistentManager.SetWeaponUnlocked(Weapon.WeaponType.TYPE_UniqueLinkblade);		break;
			
		// Spell keys mirror the IsUnlocked spell cases, including FirePillar to SPELL_Spawner.
		case UnlockType.UNLOCK_Bomb:				PersistentManager.SetSpellUnlocked(Spell.SpellType.SPELL_Bomb);		break;
		case UnlockType.UNLOCK_FirePillar:			PersistentManager.SetSpellUnlocked(Spell.SpellType.SPELL_Spawner);		break;
		case UnlockType.UNLOCK_LivingSpit:			PersistentManager.SetSpellUnlocked(Spell.SpellType.SPELL_LivingSpit);		break;
		case UnlockType.UNLOCK_Totgun:				PersistentManager.SetSpellUnlocked(Spell.SpellType.SPELL_Totgun);		break;
		case UnlockType.UNLOCK_Turst:				PersistentManager.SetSpellUnlocked(Spell.SpellType.SPELL_Turst);		break;
			
		// Throws for any unlisted value, so no flag is written for an unknown type.
		default:
			throw new System.Exception(a_type.ToString()+" has no unlock defined");
		}
	}
	
	/// <summary>
	/// Clears only the seven base character flags. Any other value, including the Player variants,
	/// matches no case and returns with no effect and no exception, because this switch has no
	/// default. Lock(UNLOCK_Gilgamesh) therefore leaves any player entry written by
	/// Unlock(UNLOCK_GilgameshPlayer) in place.
	/// </summary>
	public static void Lock(this UnlockType a_type)
	{
		switch(a_type)
		{
		case UnlockType.UNLOCK_Memnon:				PersistentManager.SetMemnonUnlocked(false);				break;
		case UnlockType.UNLOCK_Theseus:				PersistentManager.SetTheseusUnlocked(false);				break;
		case UnlockType.UNLOCK_Gilgamesh:			PersistentManager.SetGilgameshUnlocked(false);			break;
		case UnlockType.UNLOCK_Chulainn:			PersistentManager.SetChulainnUnlocked(false);			break;
		case UnlockType.UNLOCK_Ghat:				PersistentManager.SetGhatUnlocked(false);				break;
		case UnlockType.UNLOCK_Midas:				PersistentManager.SetMidasUnlocked(false);				break;
		case UnlockType.UNLOCK_Hanuman:				PersistentManager.SetHanumanUnlocked(false);				break;
		}
	}
	
	
	/// <summary>
	/// Returns the localized display name for an unlockable, taking the key for each value from
	/// this switch.
	/// </summary>
	public static string GetUnlockString(this UnlockType a_type)
	{
		switch(a_type)
		{
		case UnlockType.UNLOCK_Memnon:				return Localize.String("门农");
		case UnlockType.UNLOCK_Theseus:				return Localize.String("提修斯");
		
		// A Player variant shares its base character's name key, so both values display the same
		// name.
		case UnlockType.UNLOCK_Gilgamesh:
		case UnlockType.UNLOCK_GilgameshPlayer:		
			return Localize.String("吉尔伽美什");			
		
		case UnlockType.UNLOCK_Chulainn:
		case UnlockType.UNLOCK_ChulainnPlayer:		
			return Localize.String("库夫林");
		
		case UnlockType.UNLOCK_Ghat:
		case UnlockType.UNLOCK_GhatPlayer:		
			return Localize.String("加特");
		
		case UnlockType.UNLOCK_Midas:
		case UnlockType.UNLOCK_MidasPlayer:		
			return Localize.String("迈达斯");
					
		case UnlockType.UNLOCK_Hanuman:				return Localize.String("哈努曼");
			
		// Each aspect has its own key, and all of these keys end in the same suffix.
		case UnlockType.UNLOCK_Kamoho:				return Localize.String("卡莫霍之祝福");
		case UnlockType.UNLOCK_Shamash:				return Localize.String("沙玛什之祝福");
		case UnlockType.UNLOCK_Hachiman:			return Localize.String("八幡神之祝福");
		case UnlockType.UNLOCK_Tiamat:				return Localize.String("提亚玛特之祝福");
		case UnlockType.UNLOCK_Raijin:				return Localize.String("雷神之祝福");
		case UnlockType.UNLOCK_Serket:				return Localize.String("塞尔凯特之祝福");
		case UnlockType.UNLOCK_GranBwa:				return Localize.String("格兰布瓦之祝福");
		case UnlockType.UNLOCK_Hermes:				return Localize.String("赫耳墨斯之祝福");
		case UnlockType.UNLOCK_Lyssa:				return Localize.String("疯狂女神之祝福");
		case UnlockType.UNLOCK_Kali:				return Localize.String("迦梨之祝福");
		case UnlockType.UNLOCK_Shiva:				return Localize.String("湿婆之祝福");
		case UnlockType.UNLOCK_Balor:				return Localize.String("巴罗尔之祝福");
		case UnlockType.UNLOCK_Osiris:				return Localize.String("俄赛里斯之祝福");
		case UnlockType.UNLOCK_Lugh:				return Localize.String("太阳神鲁格之祝福");
		case UnlockType.UNLOCK_Tlaloc:				return Localize.String("特拉洛克之祝福");
			
		// Spirit name keys are listed by unlock value, not by attachment type, so they follow the
		// unlock order used above.
		case UnlockType.UNLOCK_SpiritMemnon:		return Localize.String("勇者之灵魂");
		case UnlockType.UNLOCK_SpiritTheseus:		return Localize.String("倔强者之灵魂");
		case UnlockType.UNLOCK_SpiritGilgamesh:		return Localize.String("无礼者之灵魂");
		case UnlockType.UNLOCK_SpiritChulainn:		return Localize.String("疯癫者之灵魂");
		case UnlockType.UNLOCK_SpiritGhat:			return Localize.String("光辉者之灵魂");
		case UnlockType.UNLOCK_SpiritMidas:			return Localize.String("贪婪者之灵魂");
		case UnlockType.UNLOCK_SpiritHanuman:		return Localize.String("神圣者之灵魂");

		case UnlockType.UNLOCK_Grunty:			return Localize.String("小兽人之灵魂");
		case UnlockType.UNLOCK_TheMaw:			return Localize.String("深洞之灵魂");
		case UnlockType.UNLOCK_TheBurrower:		return Localize.String("探索者之灵魂");
		case UnlockType.UNLOCK_TheSisters:		return Localize.String("修女之灵魂");
		case UnlockType.UNLOCK_TheAutomaton:	return Localize.String("机器人之灵魂");
		case UnlockType.UNLOCK_TheAlchemist:	return Localize.String("炼金术士之灵魂");
		case UnlockType.UNLOCK_TheHermit:		return Localize.String("隐士之灵魂");
		case UnlockType.UNLOCK_Humbaba:			return Localize.String("洪巴巴之灵魂");
			
		// Weapon and spell name keys come after the spirits; every value that IsUnlocked accepts
		// has a name here.
		case UnlockType.UNLOCK_HandOfHumbaba:		return Localize.String("洪巴巴之手");
		case UnlockType.UNLOCK_CrystalMace:			return Localize.String("水晶钉锤");
		case UnlockType.UNLOCK_AxeOfMightyHeroes:	return Localize.String("威猛英雄之斧");
		case UnlockType.UNLOCK_TheTwig:				return Localize.String("权杖");
		case UnlockType.UNLOCK_TheMasher:			return Localize.String("捣碎器");
		case UnlockType.UNLOCK_TheLinkblade:		return Localize.String("链式刀");
			
		case UnlockType.UNLOCK_Bomb:				return Localize.String("火药桶");
		case UnlockType.UNLOCK_FirePillar:			return Localize.String("火焰之柱");
		case UnlockType.UNLOCK_LivingSpit:			return Localize.String("生存唾液");
		case UnlockType.UNLOCK_Totgun:				return Localize.String("夏克提弹幕");
		case UnlockType.UNLOCK_Turst:				return Localize.String("夏克提齐射");
			
		// An unlisted value throws rather than returning an empty or raw enum name.
		default:
			throw new System.Exception(a_type.ToString()+" has no unlock defined");
		}
	}
	
	/// <summary>
	/// Returns a category label by comparing the enum's underlying values against five inclusive
	/// ranges. This works only while each category's members are declared between its two bounds.
	/// For example, UNLOCK_GilgameshPlayer is labelled as a character only because it lies between
	/// UNLOCK_Memnon and UNLOCK_MidasPlayer. A value declared outside all five ranges reaches the
	/// throw.
	/// </summary>
	public static string GetUnlockTypeString(this UnlockType a_type)
	{
		// The checks run in order and the first match wins, so overlapping ranges would give the
		// earlier label.
		if(a_type >= UnlockType.UNLOCK_Memnon && a_type <= UnlockType.UNLOCK_MidasPlayer)			return Localize.String("解锁的角色："); 
		if(a_type >= UnlockType.UNLOCK_Kamoho && a_type <= UnlockType.UNLOCK_Tlaloc)	return Localize.String("解锁的祝福："); 
		if(a_type >= UnlockType.UNLOCK_SpiritMemnon && a_type <= UnlockType.UNLOCK_Humbaba)	return Localize.String("解锁的幽灵："); 
		if(a_type >= UnlockType.UNLOCK_HandOfHumbaba && a_type <= UnlockType.UNLOCK_TheLinkblade)	return Localize.String("解锁的武器："); 
		if(a_type >= UnlockType.UNLOCK_Bomb && a_type <= UnlockType.UNLOCK_Turst)				return Localize.String("解锁的法术："); 
		
		// Reached by any value outside every range.
		throw new System.Exception(a_type.ToString()+"在一种支架类型中未定义");
	}
	
	/// <summary>
	/// Returns the localized text for the condition that earns each unlock. Some entries insert a
	/// number into a format key and the rest return a fixed key.
	/// </summary>
	public static string GetUnlockDescriptionString (this UnlockType a_type)
	{
		switch (a_type) 		{
		// Each base character has its own key.
		case UnlockType.UNLOCK_Memnon:				return Localize.String("推翻门农的统治");
		case UnlockType.UNLOCK_Theseus:				return Localize.String("推翻提修斯的统治");
		case UnlockType.UNLOCK_Gilgamesh:			return Localize.String("推翻吉尔伽美什的统治");
		case UnlockType.UNLOCK_Chulainn:			return Localize.String("推翻库胡林的统治");
		case UnlockType.UNLOCK_Ghat:				return Localize.String("推翻加特的统治");
		case UnlockType.UNLOCK_Midas:				return Localize.String("推翻迈达斯的统治");
		case UnlockType.UNLOCK_Hanuman:				return Localize.String("推翻哈努曼的统治");
			
		case UnlockType.UNLOCK_GilgameshPlayer:		return Localize.String("在武技较量中打败吉尔伽美什");
		case UnlockType.UNLOCK_ChulainnPlayer:		return Localize.String("在武技较量中打败库胡林，进入深冬");
		// The {0} placeholder receives the literal 5 here, and MidasPlayer receives 3000, so the
		// displayed figure changes only when these numbers are edited.
		case UnlockType.UNLOCK_GhatPlayer:			return string.Format(Localize.String("总共装备{0}种不同的法术"), 5);
		case UnlockType.UNLOCK_MidasPlayer:			return string.Format(Localize.String("总共集齐{0}星币"), 3000);
			
		// Aspect descriptions share one format key, and the count comes from
		// UnlockManager.DefinitionCountToUnlock for the same value each time this is called. The
		// text therefore follows that method's current result, not a stored number.
		case UnlockType.UNLOCK_Kamoho:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Kamoho));
		case UnlockType.UNLOCK_Shamash:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Shamash));
		case UnlockType.UNLOCK_Hachiman:			    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Hachiman));
		case UnlockType.UNLOCK_Tiamat:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Tiamat));
		case UnlockType.UNLOCK_Raijin:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Raijin));
		case UnlockType.UNLOCK_Serket:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Serket));
		case UnlockType.UNLOCK_GranBwa:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_GranBwa));
		case UnlockType.UNLOCK_Hermes:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Hermes));
		case UnlockType.UNLOCK_Lyssa:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Lyssa));
		case UnlockType.UNLOCK_Kali:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Kali));
		case UnlockType.UNLOCK_Shiva:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Shiva));
		case UnlockType.UNLOCK_Balor:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Balor));
		case UnlockType.UNLOCK_Osiris:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Osiris));
		case UnlockType.UNLOCK_Lugh:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Lugh));
		case UnlockType.UNLOCK_Tlaloc:				    return string.Format(Localize.String("总共解锁{0}祝福定义"), UnlockManager.DefinitionCountToUnlock(UnlockType.UNLOCK_Tlaloc));
			
		// Spirit descriptions follow the same order as the spirit cases in the other switches.
		case UnlockType.UNLOCK_SpiritMemnon:		return Localize.String("在武技中打败门农");
		case UnlockType.UNLOCK_SpiritTheseus:		return Localize.String("在武技中打败提修斯");
		case UnlockType.UNLOCK_SpiritGilgamesh:		return Localize.String("在武技较量中打败吉尔伽美什");
		case UnlockType.UNLOCK_SpiritChulainn:		return Localize.String("在武技中打败库胡林");
		case UnlockType.UNLOCK_SpiritGhat:			return Localize.String("在武技中打败加特");
		case UnlockType.UNLOCK_SpiritMidas:			return Localize.String("在武技中打败迈达斯");
		case UnlockType.UNLOCK_SpiritHanuman:		return Localize.String("在武技中打败哈努曼");
			
		// Creature spirit descriptions use fixed keys with no format arguments.
		case UnlockType.UNLOCK_Grunty:			return Localize.String("在春夏之季打败贪婪者");
		case UnlockType.UNLOCK_TheMaw:			return Localize.String("在春夏之季打败深洞");
		case UnlockType.UNLOCK_TheBurrower:		return Localize.String("打败两种版本的探索者");
		case UnlockType.UNLOCK_TheSisters:		return Localize.String("在夏秋之季打败修女");
		case UnlockType.UNLOCK_TheAutomaton:	return Localize.String("打败两种版本的机器人");
		case UnlockType.UNLOCK_TheAlchemist:	return Localize.String("打败两种版本的炼金术士");
		case UnlockType.UNLOCK_TheHermit:		return Localize.String("打败两种版本的隐士");
		case UnlockType.UNLOCK_Humbaba:			return Localize.String("打败洪巴巴");
			
		// Several values share a description key: HandOfHumbaba and UNLOCK_Humbaba return the same
		// text, and so do Totgun and Turst. They cannot be told apart by their description alone.
		case UnlockType.UNLOCK_HandOfHumbaba:		return Localize.String("打败洪巴巴");
		case UnlockType.UNLOCK_CrystalMace:			return Localize.String("打败探索者");
		case UnlockType.UNLOCK_AxeOfMightyHeroes:	return Localize.String("以吉尔伽美什封神");
		case UnlockType.UNLOCK_TheTwig:				return Localize.String("打败小兽人");
		case UnlockType.UNLOCK_TheMasher:			return Localize.String("打败修女");
		case UnlockType.UNLOCK_TheLinkblade:		return Localize.String("打败隐士");
			
		case UnlockType.UNLOCK_Bomb:				return Localize.String("打败机器人");
		case UnlockType.UNLOCK_FirePillar:			return Localize.String("打败炼金术士");
		case UnlockType.UNLOCK_LivingSpit:			return Localize.String("打败深洞");
		case UnlockType.UNLOCK_Totgun:				return Localize.String("以加特封神");
		case UnlockType.UNLOCK_Turst:				return Localize.String("以加特封神");
			
		// An unlisted value throws.
		default:
			throw new System.Exception(a_type.ToString()+"未定义解锁的描述");
		}
	}
	
	/// <summary>
	/// Returns the icon shown once an item is unlocked, taken from a static method on each item's
	/// class. Characters and aspects use their own icon methods, and the others use GetIcon.
	/// </summary>
	public static Texture2D GetUnlockTexture(this UnlockType a_type)
	{
		switch(a_type)
		{
		case UnlockType.UNLOCK_Memnon:				return Memnon.GetCharacterIcon();
		case UnlockType.UNLOCK_Theseus:				return Theseus.GetCharacterIcon();
		case UnlockType.UNLOCK_Gilgamesh:			return Gilgamesh.GetCharacterIcon();
		case UnlockType.UNLOCK_Chulainn:			return Chulainn.GetCharacterIcon();
		case UnlockType.UNLOCK_Ghat:				return Ghat.GetCharacterIcon();
		case UnlockType.UNLOCK_Midas:				return Midas.GetCharacterIcon();
		case UnlockType.UNLOCK_Hanuman:				return Hanuman.GetCharacterIcon();
			
		// Player variants reuse the base character's icon, so both values look the same in the UI.
		case UnlockType.UNLOCK_GilgameshPlayer:		return Gilgamesh.GetCharacterIcon();
		case UnlockType.UNLOCK_ChulainnPlayer:		return Chulainn.GetCharacterIcon();
		case UnlockType.UNLOCK_GhatPlayer:			return Ghat.GetCharacterIcon();
		case UnlockType.UNLOCK_MidasPlayer:			return Midas.GetCharacterIcon();
			
		// Each aspect value has its own class, and the icon comes from that class's GetAspectIcon
		// method.
		case UnlockType.UNLOCK_Kamoho:				return AspectOfKamoho.GetAspectIcon();
		case UnlockType.UNLOCK_Shamash:				return AspectOfShamash.GetAspectIcon();
		case UnlockType.UNLOCK_Hachiman:			return AspectOfHachiman.GetAspectIcon();
		case UnlockType.UNLOCK_Tiamat:				return AspectOfTiamat.GetAspectIcon();
		case UnlockType.UNLOCK_Raijin:				return AspectOfRaijin.GetAspectIcon();
		case UnlockType.UNLOCK_Serket:				return AspectOfSerket.GetAspectIcon();
		case UnlockType.UNLOCK_GranBwa:				return AspectOfGranBwa.GetAspectIcon();
		case UnlockType.UNLOCK_Hermes:				return AspectOfHermes.GetAspectIcon();
		case UnlockType.UNLOCK_Lyssa:				return AspectOfLyssa.GetAspectIcon();
		case UnlockType.UNLOCK_Kali:				return AspectOfKali.GetAspectIcon();
		case UnlockType.UNLOCK_Shiva:				return AspectOfShiva.GetAspectIcon();
		case UnlockType.UNLOCK_Balor:				return AspectOfBalor.GetAspectIcon();
		case UnlockType.UNLOCK_Osiris:				return AspectOfOsiris.GetAspectIcon();
		case UnlockType.UNLOCK_Lugh:				return AspectOfLugh.GetAspectIcon();
		case UnlockType.UNLOCK_Tlaloc:				return AspectOfTlaloc.GetAspectIcon();
			
		// Spirit icons come from attachment classes whose names follow the attachment types, not
		// the unlock names; for example, UNLOCK_SpiritGhat uses OfBrilliance.
		case UnlockType.UNLOCK_SpiritMemnon:		return OfTheBrave.GetIcon();
		case UnlockType.UNLOCK_SpiritTheseus:		return OfTheHeadstrong.GetIcon();
		case UnlockType.UNLOCK_SpiritGilgamesh:		return OfTheIrreverent.GetIcon();
		case UnlockType.UNLOCK_SpiritChulainn:		return OfTheManiac.GetIcon();
		case UnlockType.UNLOCK_SpiritGhat:			return OfBrilliance.GetIcon();
		case UnlockType.UNLOCK_SpiritMidas:			return OfTheGreedy.GetIcon();
		case UnlockType.UNLOCK_SpiritHanuman:		return OfTheDivine.GetIcon();
			
		case UnlockType.UNLOCK_Grunty:			return OfGrunty.GetIcon();
		case UnlockType.UNLOCK_TheMaw:			return OfTheMaw.GetIcon();
		case UnlockType.UNLOCK_TheBurrower:		return OfTheBurrower.GetIcon();
		case UnlockType.UNLOCK_TheSisters:		return OfTheSisters.GetIcon();
		case UnlockType.UNLOCK_TheAutomaton:	return OfTheAutomaton.GetIcon();
		case UnlockType.UNLOCK_TheAlchemist:	return OfTheAlchemist.GetIcon();
		case UnlockType.UNLOCK_TheHermit:		return OfTheHermit.GetIcon();
		case UnlockType.UNLOCK_Humbaba:			return OfHumbaba.GetIcon();
			
		// Weapon icons come from each weapon's class; UNLOCK_TheLinkblade takes its icon from
		// MasterSword, and UNLOCK_TheMasher from Masher.
		case UnlockType.UNLOCK_HandOfHumbaba:		return HandOfHumbaba.GetIcon();
		case UnlockType.UNLOCK_CrystalMace:			return CrystalMace.GetIcon();
		case UnlockType.UNLOCK_AxeOfMightyHeroes:	return AxeOfMightyHeroes.GetIcon();
		case UnlockType.UNLOCK_TheTwig:				return TheTwig.GetIcon();
		case UnlockType.UNLOCK_TheMasher:			return Masher.GetIcon();
		case UnlockType.UNLOCK_TheLinkblade:		return MasterSword.GetIcon();
			
		// Spell icons come from Spell_ classes named after the spell types, so FirePillar uses
		// Spell_Spawner.
		case UnlockType.UNLOCK_Bomb:				return Spell_Bomb.GetIcon();
		case UnlockType.UNLOCK_FirePillar:			return Spell_Spawner.GetIcon();
		case UnlockType.UNLOCK_LivingSpit:			return Spell_LivingSpit.GetIcon();
		case UnlockType.UNLOCK_Totgun:				return Spell_Totgun.GetIcon();
		case UnlockType.UNLOCK_Turst:				return Spell_Turst.GetIcon();
			
		default:
			throw new System.Exception(a_type.ToString()+" has no unlock defined");
		}
	}
	
	/// <summary>
	/// Returns the locked-state icon, but only for the seven base characters. A listed case returns
	/// from inside the switch; any other value, including the Player variants, leaves the switch
	/// and reaches the throw below. Callers must only pass base character values.
	/// </summary>
	public static Texture2D GetLockTexture(this UnlockType a_type)
	{
		switch(a_type)
		{
		case UnlockType.UNLOCK_Memnon:				return Memnon.GetLockedCharacterIcon();
		case UnlockType.UNLOCK_Theseus:				return Theseus.GetLockedCharacterIcon();
		case UnlockType.UNLOCK_Gilgamesh:			return Gilgamesh.GetLockedCharacterIcon();
		case UnlockType.UNLOCK_Chulainn:			return Chulainn.GetLockedCharacterIcon();
		case UnlockType.UNLOCK_Ghat:				return Ghat.GetLockedCharacterIcon();
		case UnlockType.UNLOCK_Midas:				return Midas.GetLockedCharacterIcon();
		case UnlockType.UNLOCK_Hanuman:				return Hanuman.GetLockedCharacterIcon();
		}
		
		// Reached by every value not listed in the switch above, so asking for a locked icon of an
		// aspect, spirit, weapon or spell always throws.
		throw new System.Exception(a_type.ToString()+"未定义锁定");
	}
}
