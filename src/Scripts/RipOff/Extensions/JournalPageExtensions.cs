/*
 * Extension methods on JournalPage place each journal entry in a category, read its per-category
 * flags from PersistentManager, and fetch its icon, name, description and flavor text from Aspect,
 * Breath, WeaponAttachment, Weapon and Spell. A page's category is found by numeric range between
 * that category's Start and End marker values, and most public methods switch on Category() before
 * dispatching. For aspect, breath and spirit pages the display methods build an instance by
 * reflection from the enum name and keep it in the shared s_currentPage. That instance is reused
 * until NextPage or PreviousPage clears it, so callers need to move between pages through those
 * two methods before querying a new page.
 */
using System;
using UnityEngine;

public static class JournalPageExtensions
{
	/// <summary>
	/// Holds the last Aspect, Breath or WeaponAttachment built by a display method. A display
	/// method reuses it whenever its runtime kind matches, without checking which page built it. So
	/// after GetName on one aspect page, GetIcon on a different aspect page returns the first
	/// page's icon unless NextPage or PreviousPage reset this to null in between.
	/// </summary>
	public static object s_currentPage = null;

	/// <summary>
	/// Rejects the sentinel values: Invalid, Max, and each category's Start and End markers. Every
	/// other value counts as a real page. Category() still accepts the Start and End markers, so
	/// the two checks are not interchangeable.
	/// </summary>
	public static bool IsValidPage(this JournalPage a_type)
	{
		switch (a_type)
		{
			case JournalPage.PAGE_Invalid:
			case JournalPage.PAGE_AspectStart:
			case JournalPage.PAGE_AspectEnd:
			case JournalPage.PAGE_BreathStart:
			case JournalPage.PAGE_BreathEnd:
			case JournalPage.PAGE_SpiritStart:
			case JournalPage.PAGE_SpiritEnd:
			case JournalPage.PAGE_WeaponStart:
			case JournalPage.PAGE_WeaponEnd:
			case JournalPage.PAGE_SpellStart:
			case JournalPage.PAGE_SpellEnd:
			case JournalPage.PAGE_Max:
				return false;
			default:
				return true;
		}
	}

	/// <summary>
	/// Reads the discovered flag for the page's category. Aspect, breath and spirit pages are first
	/// converted to their own enum types, while weapon and spell lookups take the JournalPage
	/// itself. A value outside every range throws from Category(), and an aspect, breath or spirit
	/// marker value throws from its converter.
	/// </summary>
	public static bool Discovered(this JournalPage a_type)
	{
		switch (a_type.Category())
		{
			case JournalCategory.CATEGORY_Aspect:
				return PersistentManager.GetJournalAspectDiscovered(a_type.ConvertToAspectType());
			case JournalCategory.CATEGORY_Breath:
				return PersistentManager.GetJournalBreathDiscovered(a_type.ConvertToBreathType());
			case JournalCategory.CATEGORY_Spirit:
				return PersistentManager.GetJournalSpiritDiscovered(a_type.ConvertToSpiritType());
			case JournalCategory.CATEGORY_Weapon:
				return PersistentManager.GetJournalWeaponDiscovered(a_type);
			case JournalCategory.CATEGORY_Spell:
				return PersistentManager.GetJournalSpellDiscovered(a_type);
			default:
				throw new Exception("No Journal Page Discovered Information For: " + a_type);
		}
	}

	/// <summary>
	/// Reads the unlocked flag. Unlike Discovered, the weapon and spell lookups go through their
	/// converters here. Breath pages are always reported unlocked without any PersistentManager
	/// call.
	/// </summary>
	public static bool Unlocked(this JournalPage a_type)
	{
		switch (a_type.Category())
		{
			case JournalCategory.CATEGORY_Aspect:
				return PersistentManager.GetAspectUnlocked(a_type.ConvertToAspectType());
			case JournalCategory.CATEGORY_Breath:
				return true;
			case JournalCategory.CATEGORY_Spirit:
				return PersistentManager.GetSpiritUnlocked(a_type.ConvertToSpiritType());
			case JournalCategory.CATEGORY_Weapon:
				return PersistentManager.GetWeaponUnlocked(a_type.ConvertToWeaponType());
			case JournalCategory.CATEGORY_Spell:
				return PersistentManager.GetSpellUnlocked(a_type.ConvertToSpellType());
			default:
				throw new Exception("No Journal Page Unlocked Information For: " + a_type);
		}
	}

	/// <summary>
	/// Ranges are inclusive, so the Start and End marker values map to their own category, while
	/// the display methods below use exclusive bounds and throw for markers. The checks rely on
	/// each category's pages lying numerically between its two markers. For example, PAGE_SpellEnd
	/// yields CATEGORY_Spell, but a value below PAGE_AspectStart or between two ranges throws.
	/// </summary>
	public static JournalCategory Category(this JournalPage a_type)
	{
		if (JournalPage.PAGE_AspectStart <= a_type && a_type <= JournalPage.PAGE_AspectEnd)
		{
			return JournalCategory.CATEGORY_Aspect;
		}
		else if (JournalPage.PAGE_BreathStart <= a_type && a_type <= JournalPage.PAGE_BreathEnd)
		{
			return JournalCategory.CATEGORY_Breath;
		}
		else if (JournalPage.PAGE_SpiritStart <= a_type && a_type <= JournalPage.PAGE_SpiritEnd)
		{
			return JournalCategory.CATEGORY_Spirit;
		}
		else if (JournalPage.PAGE_WeaponStart <= a_type && a_type <= JournalPage.PAGE_WeaponEnd)
		{
			return JournalCategory.CATEGORY_Weapon;
		}
		else if (JournalPage.PAGE_SpellStart <= a_type && a_type <= JournalPage.PAGE_SpellEnd)
		{
			return JournalCategory.CATEGORY_Spell;
		}
		else
		{
			throw new Exception("No Journal Category Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Returns the following page and crosses into the next category when the step would land on
	/// the current End marker. Clearing s_currentPage first makes the next display query rebuild
	/// its cached instance for the new page.
	/// </summary>
	public static JournalPage NextPage(this JournalPage a_type)
	{
		s_currentPage = null;
		switch (a_type.Category())
		{
			case JournalCategory.CATEGORY_Aspect:
				// Example: for the last aspect page, a_type + 1 equals PAGE_AspectEnd, so the
				// result is PAGE_BreathOfAgni. Otherwise it is simply the next enum value. The
				// branches chain aspect, breath, spirit, weapon, spell and back to aspect, so
				// repeated calls cycle through the categories.
				return JournalPage.PAGE_AspectEnd == a_type + 1 ? JournalPage.PAGE_BreathOfAgni : a_type + 1;
			case JournalCategory.CATEGORY_Breath:
				return JournalPage.PAGE_BreathEnd == a_type + 1 ? JournalPage.PAGE_SpiritOfTheSwift : a_type + 1;
			case JournalCategory.CATEGORY_Spirit:
				return JournalPage.PAGE_SpiritEnd == a_type + 1 ? JournalPage.PAGE_Razor : a_type + 1;
			case JournalCategory.CATEGORY_Weapon:
				return JournalPage.PAGE_WeaponEnd == a_type + 1 ? JournalPage.PAGE_SoulShard : a_type + 1;
			case JournalCategory.CATEGORY_Spell:
				return JournalPage.PAGE_SpellEnd == a_type + 1 ? JournalPage.PAGE_AspectOfAgni : a_type + 1;
			default:
				throw new Exception("No Next Page Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Mirrors NextPage and also clears the cache. When a step would land on a Start marker, the
	/// result is the named page of the preceding category instead.
	/// </summary>
	public static JournalPage PreviousPage(this JournalPage a_type)
	{
		s_currentPage = null;
		switch (a_type.Category())
		{
			case JournalCategory.CATEGORY_Aspect:
				// Example: for the first aspect page, a_type - 1 is PAGE_AspectStart, so the
				// result is PAGE_ShaktiVolley rather than the marker.
				return JournalPage.PAGE_AspectStart == a_type - 1 ? JournalPage.PAGE_ShaktiVolley : a_type - 1;
			case JournalCategory.CATEGORY_Breath:
				return JournalPage.PAGE_BreathStart == a_type - 1 ? JournalPage.PAGE_AspectOfShiva : a_type - 1;
			case JournalCategory.CATEGORY_Spirit:
				return JournalPage.PAGE_SpiritStart == a_type - 1 ? JournalPage.PAGE_BreathOfShiva : a_type - 1;
			case JournalCategory.CATEGORY_Weapon:
				return JournalPage.PAGE_WeaponStart == a_type - 1 ? JournalPage.PAGE_SpiritOfHumbaba : a_type - 1;
			case JournalCategory.CATEGORY_Spell:
				return JournalPage.PAGE_SpellStart == a_type - 1 ? JournalPage.PAGE_TheMasher : a_type - 1;
			default:
				throw new Exception("No Previous Page Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Builds a position/count label within the page's category. The position is the distance from
	/// the Start marker, so the first page is 1. The count is End minus Start minus 1, the number
	/// of values strictly between the markers. Example: with Start at 10 and End at 16, pages 11 to
	/// 15 show 1/5 through 5/5.
	/// </summary>
	public static string PageNum(this JournalPage a_type)
	{
		switch (a_type.Category())
		{
			case JournalCategory.CATEGORY_Aspect:
				// Because Category() accepts markers, a Start marker value would print position 0
				// here rather than throwing.
				return string.Format("{0}/{1}", a_type - JournalPage.PAGE_AspectStart, JournalPage.PAGE_AspectEnd - JournalPage.PAGE_AspectStart - 1);
			case JournalCategory.CATEGORY_Breath:
				return string.Format("{0}/{1}", a_type - JournalPage.PAGE_BreathStart, JournalPage.PAGE_BreathEnd - JournalPage.PAGE_BreathStart - 1);
			case JournalCategory.CATEGORY_Spirit:
				return string.Format("{0}/{1}", a_type - JournalPage.PAGE_SpiritStart, JournalPage.PAGE_SpiritEnd - JournalPage.PAGE_SpiritStart - 1);
			case JournalCategory.CATEGORY_Weapon:
				return string.Format("{0}/{1}", a_type - JournalPage.PAGE_WeaponStart, JournalPage.PAGE_WeaponEnd - JournalPage.PAGE_WeaponStart - 1);
			case JournalCategory.CATEGORY_Spell:
				return string.Format("{0}/{1}", a_type - JournalPage.PAGE_SpellStart, JournalPage.PAGE_SpellEnd - JournalPage.PAGE_SpellStart - 1);
			default:
				throw new Exception("No Page Number Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Returns the icon texture. Weapon and spell icons come from static lookups on the converted
	/// type. Aspect, breath and spirit icons come from the instance cached in s_currentPage, built
	/// on first use. Bounds here are exclusive, so every marker value reaches the final throw.
	/// </summary>
	public static Texture2D GetIcon(this JournalPage a_type)
	{
		if (JournalPage.PAGE_AspectStart < a_type && a_type < JournalPage.PAGE_AspectEnd)
		{
			// The cache is reused whenever it already holds an Aspect, no matter which aspect page
			// created it.
			if (s_currentPage == null || !(s_currentPage is Aspect))
			{
				Aspect aspect;
				try
				{
					// The class name is the enum name without its PAGE_ prefix, so
					// PAGE_AspectOfAgni resolves a type named AspectOfAgni. Type.GetType with an
					// unqualified name searches only the calling assembly and mscorlib, and
					// returns null if nothing is found. CreateInstance then throws, and the catch
					// turns that, a constructor exception or a failed cast into one generic
					// Exception naming the page.
					Type aspectType = Type.GetType(a_type.ToString().Substring("PAGE_".Length));
					aspect = (Aspect)Activator.CreateInstance(aspectType);
				}
				catch
				{
					throw new Exception("Cannot create an aspect instance of: " + a_type);
				}
				s_currentPage = aspect;
			}
			// The as-cast cannot yield null here, because the block above ensured s_currentPage is
			// an Aspect.
			return (s_currentPage as Aspect).Icon;
		}
		else if (JournalPage.PAGE_BreathStart < a_type && a_type < JournalPage.PAGE_BreathEnd)
		{
			if (s_currentPage == null || !(s_currentPage is Breath))
			{
				Breath breath;
				try
				{
					// Uses the same naming rule as aspects: PAGE_BreathOfAgni resolves a type
					// named BreathOfAgni, which must derive from Breath.
					Type breathType = Type.GetType(a_type.ToString().Substring("PAGE_".Length));
					breath = (Breath)Activator.CreateInstance(breathType);
				}
				catch
				{
					throw new Exception("Cannot create a breath instance of: " + a_type);
				}
				s_currentPage = breath;
			}
			return (s_currentPage as Breath).GetIcon();
		}
		else if (JournalPage.PAGE_SpiritStart < a_type && a_type < JournalPage.PAGE_SpiritEnd)
		{
			if (s_currentPage == null || !(s_currentPage is WeaponAttachment))
			{
				WeaponAttachment attachment;
				try
				{
					// Spirit pages strip the longer PAGE_Spirit prefix, so PAGE_SpiritOfTheSwift
					// resolves a class named OfTheSwift. That class must derive from
					// WeaponAttachment and have a public parameterless constructor.
					Type attachmentType = Type.GetType(a_type.ToString().Substring("PAGE_Spirit".Length));
					attachment = (WeaponAttachment)Activator.CreateInstance(attachmentType);
				}
				catch
				{
					throw new Exception("Cannot create a spirit instance of: " + a_type);
				}
				s_currentPage = attachment;
			}
			return (s_currentPage as WeaponAttachment).GetSpiritIcon();
		}
		else if (JournalPage.PAGE_WeaponStart < a_type && a_type < JournalPage.PAGE_WeaponEnd)
		{
			// Weapons and spells need no instance or cache. The static lookup takes the converted
			// enum, and the converter throws for any page missing from its table.
			return Weapon.GetIcon(a_type.ConvertToWeaponType());
		}
		else if (JournalPage.PAGE_SpellStart < a_type && a_type < JournalPage.PAGE_SpellEnd)
		{
			return Spell.GetIcon(a_type.ConvertToSpellType());
		}
		else
		{
			throw new Exception("No Journal Page Icon Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Uses the same range dispatch and caching as GetIcon. Spirit names are composed from a
	/// localized format string and the attachment's suffix rather than read whole from the
	/// attachment.
	/// </summary>
	public static string GetName(this JournalPage a_type)
	{
		if (JournalPage.PAGE_AspectStart < a_type && a_type < JournalPage.PAGE_AspectEnd)
		{
			if (s_currentPage == null || !(s_currentPage is Aspect))
			{
				Aspect aspect;
				try
				{
					Type aspectType = Type.GetType(a_type.ToString().Substring("PAGE_".Length));
					aspect = (Aspect)Activator.CreateInstance(aspectType);
				}
				catch
				{
					throw new Exception("Cannot create an aspect instance of: " + a_type);
				}
				s_currentPage = aspect;
			}
			return (s_currentPage as Aspect).GetAspectNameInfo();
		}
		else if (JournalPage.PAGE_BreathStart < a_type && a_type < JournalPage.PAGE_BreathEnd)
		{
			if (s_currentPage == null || !(s_currentPage is Breath))
			{
				Breath breath;
				try
				{
					Type breathType = Type.GetType(a_type.ToString().Substring("PAGE_".Length));
					breath = (Breath)Activator.CreateInstance(breathType);
				}
				catch
				{
					throw new Exception("Cannot create a breath instance of: " + a_type);
				}
				s_currentPage = breath;
			}
			return (s_currentPage as Breath).GetName();
		}
		else if (JournalPage.PAGE_SpiritStart < a_type && a_type < JournalPage.PAGE_SpiritEnd)
		{
			if (s_currentPage == null || !(s_currentPage is WeaponAttachment))
			{
				WeaponAttachment attachment;
				try
				{
					Type attachmentType = Type.GetType(a_type.ToString().Substring("PAGE_Spirit".Length));
					attachment = (WeaponAttachment)Activator.CreateInstance(attachmentType);
				}
				catch
				{
					throw new Exception("Cannot create a spirit instance of: " + a_type);
				}
				s_currentPage = attachment;
			}
			// Localize.String receives the format pattern itself, so every translation must keep
			// the {0} placeholder that receives the suffix.
			return string.Format(Localize.String("灵魂{0}"), (s_currentPage as WeaponAttachment).GetSuffix());
		}
		else if (JournalPage.PAGE_WeaponStart < a_type && a_type < JournalPage.PAGE_WeaponEnd)
		{
			return Weapon.GetName(a_type.ConvertToWeaponType());
		}
		else if (JournalPage.PAGE_SpellStart < a_type && a_type < JournalPage.PAGE_SpellEnd)
		{
			return Spell.GetName(a_type.ConvertToSpellType());
		}
		else
		{
			throw new Exception("No Journal Page Name Defined For: " + a_type);
		}
	}

	/// <summary>
	/// For aspects, builds three sections. Each section shows its info only when PersistentManager
	/// reports that part of the definition unlocked, and shows a ??? placeholder otherwise. The
	/// other categories delegate to their own description source.
	/// </summary>
	public static string GetDescription(this JournalPage a_type)
	{
		if (JournalPage.PAGE_AspectStart < a_type && a_type < JournalPage.PAGE_AspectEnd)
		{
			if (s_currentPage == null || !(s_currentPage is Aspect))
			{
				Aspect aspect;
				try
				{
					Type aspectType = Type.GetType(a_type.ToString().Substring("PAGE_".Length));
					aspect = (Aspect)Activator.CreateInstance(aspectType);
				}
				catch
				{
					throw new Exception("Cannot create an aspect instance of: " + a_type);
				}
				s_currentPage = aspect;
			}
			// Sections go in weapon, player, spell order. The first two end with a blank line and
			// the last ends with none, so the text has no trailing newline. Example: with only the
			// player part unlocked, the result is the weapon placeholder, the player info, then
			// the spell placeholder.
			string text = string.Empty;
			// The unlock check uses the Type of the cached aspect, not the page argument, so its
			// result depends on s_currentPage having been built for this page.
			if (PersistentManager.GetAspectDefinitionUnlocked((s_currentPage as Aspect).Type, Aspect.AspectDefinitionType.DEFINITION_Weapon))
			{
				text += string.Format(Localize.String("武器: {0}\n\n"), (s_currentPage as Aspect).GetAspectWeaponInfo());
			}
			else
			{
				text += Localize.String("武器: ???\n\n");
			}
			if (PersistentManager.GetAspectDefinitionUnlocked((s_currentPage as Aspect).Type, Aspect.AspectDefinitionType.DEFINITION_Player))
			{
				text += string.Format(Localize.String("躯体: {0}\n\n"), (s_currentPage as Aspect).GetAspectPlayerInfo());
			}
			else
			{
				text += Localize.String("躯体: ???\n\n");
			}
			if (PersistentManager.GetAspectDefinitionUnlocked((s_currentPage as Aspect).Type, Aspect.AspectDefinitionType.DEFINITION_Spell))
			{
				text += string.Format(Localize.String("法术: {0}"), (s_currentPage as Aspect).GetAspectSpellInfo());
			}
			else
			{
				text += Localize.String("法术: ???");
			}
			return text;
		}
		else if (JournalPage.PAGE_BreathStart < a_type && a_type < JournalPage.PAGE_BreathEnd)
		{
			if (s_currentPage == null || !(s_currentPage is Breath))
			{
				Breath breath;
				try
				{
					Type breathType = Type.GetType(a_type.ToString().Substring("PAGE_".Length));
					breath = (Breath)Activator.CreateInstance(breathType);
				}
				catch
				{
					throw new Exception("Cannot create a breath instance of: " + a_type);
				}
				s_currentPage = breath;
			}
			return (s_currentPage as Breath).GetDescription();
		}
		else if (JournalPage.PAGE_SpiritStart < a_type && a_type < JournalPage.PAGE_SpiritEnd)
		{
			if (s_currentPage == null || !(s_currentPage is WeaponAttachment))
			{
				WeaponAttachment attachment;
				try
				{
					Type attachmentType = Type.GetType(a_type.ToString().Substring("PAGE_Spirit".Length));
					attachment = (WeaponAttachment)Activator.CreateInstance(attachmentType);
				}
				catch
				{
					throw new Exception("Cannot create a spirit instance of: " + a_type);
				}
				s_currentPage = attachment;
			}
			return (s_currentPage as WeaponAttachment).GetDescription();
		}
		else if (JournalPage.PAGE_WeaponStart < a_type && a_type < JournalPage.PAGE_WeaponEnd)
		{
			return Weapon.GetDescription(a_type.ConvertToWeaponType());
		}
		else if (JournalPage.PAGE_SpellStart < a_type && a_type < JournalPage.PAGE_SpellEnd)
		{
			return Spell.GetDescription(a_type.ConvertToSpellType());
		}
		else
		{
			throw new Exception("No Journal Page Description Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Aspect flavor comes from the cached instance, and weapon and spell flavor from static
	/// lookups. Breath and spirit pages return an empty string without touching the cache.
	/// </summary>
	public static string GetFlavor(this JournalPage a_type)
	{
		if (JournalPage.PAGE_AspectStart < a_type && a_type < JournalPage.PAGE_AspectEnd)
		{
			if (s_currentPage == null || !(s_currentPage is Aspect))
			{
				Aspect aspect;
				try
				{
					Type aspectType = Type.GetType(a_type.ToString().Substring("PAGE_".Length));
					aspect = (Aspect)Activator.CreateInstance(aspectType);
				}
				catch
				{
					throw new Exception("Cannot create an aspect instance of: " + a_type);
				}
				s_currentPage = aspect;
			}
			return (s_currentPage as Aspect).GetAspectFlavorInfo();
		}
		else if (JournalPage.PAGE_BreathStart < a_type && a_type < JournalPage.PAGE_BreathEnd)
		{
			return string.Empty;
		}
		else if (JournalPage.PAGE_SpiritStart < a_type && a_type < JournalPage.PAGE_SpiritEnd)
		{
			return string.Empty;
		}
		else if (JournalPage.PAGE_WeaponStart < a_type && a_type < JournalPage.PAGE_WeaponEnd)
		{
			return Weapon.GetFlavor(a_type.ConvertToWeaponType());
		}
		else if (JournalPage.PAGE_SpellStart < a_type && a_type < JournalPage.PAGE_SpellEnd)
		{
			return Spell.GetFlavor(a_type.ConvertToSpellType());
		}
		else
		{
			throw new Exception("No Journal Page Flavor Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Viewed flags are stored per category but keyed by the JournalPage itself. No converter runs,
	/// so a Start or End marker value is passed straight to PersistentManager.
	/// </summary>
	public static bool GetViewed(this JournalPage a_type)
	{
		switch (a_type.Category())
		{
			case JournalCategory.CATEGORY_Aspect:
				return PersistentManager.GetJournalAspectViewed(a_type);
			case JournalCategory.CATEGORY_Breath:
				return PersistentManager.GetJournalBreathViewed(a_type);
			case JournalCategory.CATEGORY_Spirit:
				return PersistentManager.GetJournalSpiritViewed(a_type);
			case JournalCategory.CATEGORY_Weapon:
				return PersistentManager.GetJournalWeaponViewed(a_type);
			case JournalCategory.CATEGORY_Spell:
				return PersistentManager.GetJournalSpellViewed(a_type);
			default:
				throw new Exception("No Get Viewed Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Records the page as viewed in its category's store. The aspect setter takes an explicit
	/// true, while the other setters take only the page.
	/// </summary>
	public static void SetViewed(this JournalPage a_type)
	{
		switch (a_type.Category())
		{
			case JournalCategory.CATEGORY_Aspect:
				PersistentManager.SetJournalAspectViewed(a_type, true);
				break;
			case JournalCategory.CATEGORY_Breath:
				PersistentManager.SetJournalBreathViewed(a_type);
				break;
			case JournalCategory.CATEGORY_Spirit:
				PersistentManager.SetJournalSpiritViewed(a_type);
				break;
			case JournalCategory.CATEGORY_Weapon:
				PersistentManager.SetJournalWeaponViewed(a_type);
				break;
			case JournalCategory.CATEGORY_Spell:
				PersistentManager.SetJournalSpellViewed(a_type);
				break;
			default:
				throw new Exception("No Set Viewed Defined For: " + a_type);
		}
	}

	/// <summary>
	/// Maps each aspect page one-to-one to Aspect.AspectType, and any other value, including the
	/// markers, throws. A new aspect page must be added here as well as inside the enum range, or
	/// Discovered and Unlocked will throw for it.
	/// </summary>
	private static Aspect.AspectType ConvertToAspectType(this JournalPage a_type)
	{
		switch (a_type)
		{
			case JournalPage.PAGE_AspectOfAgni:
				return Aspect.AspectType.ASPECT_Agni;
			case JournalPage.PAGE_AspectOfItzli:
				return Aspect.AspectType.ASPECT_Itzli;
			case JournalPage.PAGE_AspectOfLoki:
				return Aspect.AspectType.ASPECT_Loki;
			case JournalPage.PAGE_AspectOfSkadi:
				return Aspect.AspectType.ASPECT_Skadi;
			case JournalPage.PAGE_AspectOfZephyrus:
				return Aspect.AspectType.ASPECT_Zephyrus;
			case JournalPage.PAGE_AspectOfFortuna:
				return Aspect.AspectType.ASPECT_Fortuna;
			case JournalPage.PAGE_AspectOfKamoho:
				return Aspect.AspectType.ASPECT_Kamoho;
			case JournalPage.PAGE_AspectOfShamash:
				return Aspect.AspectType.ASPECT_Shamash;
			case JournalPage.PAGE_AspectOfHachiman:
				return Aspect.AspectType.ASPECT_Hachiman;
			case JournalPage.PAGE_AspectOfBalor:
				return Aspect.AspectType.ASPECT_Balor;
			case JournalPage.PAGE_AspectOfTiamat:
				return Aspect.AspectType.ASPECT_Tiamat;
			case JournalPage.PAGE_AspectOfRaijin:
				return Aspect.AspectType.ASPECT_Raijin;
			case JournalPage.PAGE_AspectOfGranBwa:
				return Aspect.AspectType.ASPECT_GranBwa;
			case JournalPage.PAGE_AspectOfSerket:
				return Aspect.AspectType.ASPECT_Serket;
			case JournalPage.PAGE_AspectOfLugh:
				return Aspect.AspectType.ASPECT_Lugh;
			case JournalPage.PAGE_AspectOfTlaloc:
				return Aspect.AspectType.ASPECT_Tlaloc;
			case JournalPage.PAGE_AspectOfOsiris:
				return Aspect.AspectType.ASPECT_Osiris;
			case JournalPage.PAGE_AspectOfHermes:
				return Aspect.AspectType.ASPECT_Hermes;
			case JournalPage.PAGE_AspectOfLyssa:
				return Aspect.AspectType.ASPECT_Lyssa;
			case JournalPage.PAGE_AspectOfKali:
				return Aspect.AspectType.ASPECT_Kali;
			case JournalPage.PAGE_AspectOfShiva:
				return Aspect.AspectType.ASPECT_Shiva;
			default:
				throw new Exception("No Aspect Type To Convert To For: " + a_type);
		}
	}

	/// <summary>
	/// Uses the same pattern for breath pages: each BreathOf page maps to the BREATH_ value with
	/// the same deity name, and unmapped values throw.
	/// </summary>
	private static Breath.BreathType ConvertToBreathType(this JournalPage a_type)
	{
		switch (a_type)
		{
			case JournalPage.PAGE_BreathOfAgni:
				return Breath.BreathType.BREATH_Agni;
			case JournalPage.PAGE_BreathOfItzli:
				return Breath.BreathType.BREATH_Itzli;
			case JournalPage.PAGE_BreathOfLoki:
				return Breath.BreathType.BREATH_Loki;
			case JournalPage.PAGE_BreathOfSkadi:
				return Breath.BreathType.BREATH_Skadi;
			case JournalPage.PAGE_BreathOfZephyrus:
				return Breath.BreathType.BREATH_Zephyrus;
			case JournalPage.PAGE_BreathOfFortuna:
				return Breath.BreathType.BREATH_Fortuna;
			case JournalPage.PAGE_BreathOfKamoho:
				return Breath.BreathType.BREATH_Kamoho;
			case JournalPage.PAGE_BreathOfShamash:
				return Breath.BreathType.BREATH_Shamash;
			case JournalPage.PAGE_BreathOfHachiman:
				return Breath.BreathType.BREATH_Hachiman;
			case JournalPage.PAGE_BreathOfBalor:
				return Breath.BreathType.BREATH_Balor;
			case JournalPage.PAGE_BreathOfTiamat:
				return Breath.BreathType.BREATH_Tiamat;
			case JournalPage.PAGE_BreathOfRaijin:
				return Breath.BreathType.BREATH_Raijin;
			case JournalPage.PAGE_BreathOfGranBwa:
				return Breath.BreathType.BREATH_GranBwa;
			case JournalPage.PAGE_BreathOfSerket:
				return Breath.BreathType.BREATH_Serket;
			case JournalPage.PAGE_BreathOfLugh:
				return Breath.BreathType.BREATH_Lugh;
			case JournalPage.PAGE_BreathOfTlaloc:
				return Breath.BreathType.BREATH_Tlaloc;
			case JournalPage.PAGE_BreathOfOsiris:
				return Breath.BreathType.BREATH_Osiris;
			case JournalPage.PAGE_BreathOfHermes:
				return Breath.BreathType.BREATH_Hermes;
			case JournalPage.PAGE_BreathOfLyssa:
				return Breath.BreathType.BREATH_Lyssa;
			case JournalPage.PAGE_BreathOfKali:
				return Breath.BreathType.BREATH_Kali;
			case JournalPage.PAGE_BreathOfShiva:
				return Breath.BreathType.BREATH_Shiva;
			default:
				throw new Exception("No Breath Type To Convert To For: " + a_type);
		}
	}

	/// <summary>
	/// Each spirit page maps to the ATTACHMENT_ value whose name matches once the SpiritOf prefix
	/// is dropped, for example PAGE_SpiritOfTheSwift to ATTACHMENT_TheSwift. Unmapped values throw.
	/// </summary>
	private static WeaponAttachment.AttachmentType ConvertToSpiritType(this JournalPage a_type)
	{
		switch (a_type)
		{
			case JournalPage.PAGE_SpiritOfTheSwift:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheSwift;
			case JournalPage.PAGE_SpiritOfTheDragoon:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheDragoon;
			case JournalPage.PAGE_SpiritOfFlight:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Flight;
			case JournalPage.PAGE_SpiritOfFeathers:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Feathers;
			case JournalPage.PAGE_SpiritOfFencing:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Fencing;
			case JournalPage.PAGE_SpiritOfFocus:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Focus;
			case JournalPage.PAGE_SpiritOfLuck:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Luck;
			case JournalPage.PAGE_SpiritOfMagnetism:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Magnetism;
			case JournalPage.PAGE_SpiritOfTheDwarf:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheDwarf;
			case JournalPage.PAGE_SpiritOfTheHaggler:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheHaggler;
			case JournalPage.PAGE_SpiritOfTheHarpy:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheHarpy;
			case JournalPage.PAGE_SpiritOfTheNimble:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheNimble;
			case JournalPage.PAGE_SpiritOfTheResolute:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheResolute;
			case JournalPage.PAGE_SpiritOfTheSadist:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheSadist;
			case JournalPage.PAGE_SpiritOfTheThief:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheThief;
			case JournalPage.PAGE_SpiritOfTheConduit:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheConduit;
			case JournalPage.PAGE_SpiritOfTheBlessed:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheBlessed;
			case JournalPage.PAGE_SpiritOfTheUnwavering:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheUnwavering;
			case JournalPage.PAGE_SpiritOfEvasion:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Evasion;
			case JournalPage.PAGE_SpiritOfTheHoarder:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheHoarder;
			case JournalPage.PAGE_SpiritOfTheSlayer:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheSlayer;
			case JournalPage.PAGE_SpiritOfTheHare:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheHare;
			case JournalPage.PAGE_SpiritOfTheCartographer:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheCartographer;
			case JournalPage.PAGE_SpiritOfDisruption:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Disruption;
			case JournalPage.PAGE_SpiritOfTheStrongArm:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheStrongArm;
			case JournalPage.PAGE_SpiritOfTheOcean:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheOcean;
			case JournalPage.PAGE_SpiritOfTheMartyr:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheMartyr;
			case JournalPage.PAGE_SpiritOfTheSeeker:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheSeeker;
			case JournalPage.PAGE_SpiritOfTheTaskmaster:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheTaskmaster;
			case JournalPage.PAGE_SpiritOfTheWolf:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheWolf;
			case JournalPage.PAGE_SpiritOfTheLeopard:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheLeopard;
			case JournalPage.PAGE_SpiritOfWrath:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Wrath;
			case JournalPage.PAGE_SpiritOfTheBlacksmith:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheBlacksmith;
			case JournalPage.PAGE_SpiritOfTheHealer:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheHealer;
			case JournalPage.PAGE_SpiritOfTheScavenger:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheScavenger;
			case JournalPage.PAGE_SpiritOfTheSavior:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheSavior;
			case JournalPage.PAGE_SpiritOfTheMaster:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheMaster;
			case JournalPage.PAGE_SpiritOfTheNinja:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheNinja;
			case JournalPage.PAGE_SpiritOfTheAssassin:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheAssassin;
			case JournalPage.PAGE_SpiritOfThePupil:
				return WeaponAttachment.AttachmentType.ATTACHMENT_ThePupil;
			case JournalPage.PAGE_SpiritOfTheJailor:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheJailor;
			case JournalPage.PAGE_SpiritOfThePackrat:
				return WeaponAttachment.AttachmentType.ATTACHMENT_ThePackrat;
			case JournalPage.PAGE_SpiritOfTheBrave:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheBrave;
			case JournalPage.PAGE_SpiritOfTheHeadstrong:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheHeadstrong;
			case JournalPage.PAGE_SpiritOfTheIrreverent:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheIrreverent;
			case JournalPage.PAGE_SpiritOfTheManiac:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheManiac;
			case JournalPage.PAGE_SpiritOfBrilliance:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Brilliance;
			case JournalPage.PAGE_SpiritOfTheGreedy:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheGreedy;
			case JournalPage.PAGE_SpiritOfTheDivine:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheDivine;
			case JournalPage.PAGE_SpiritOfGrunty:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Grunty;
			case JournalPage.PAGE_SpiritOfTheMaw:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheMaw;
			case JournalPage.PAGE_SpiritOfTheBurrower:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheBurrower;
			case JournalPage.PAGE_SpiritOfTheSisters:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheSisters;
			case JournalPage.PAGE_SpiritOfTheAutomaton:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheAutomaton;
			case JournalPage.PAGE_SpiritOfTheAlchemist:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheAlchemist;
			case JournalPage.PAGE_SpiritOfTheHermit:
				return WeaponAttachment.AttachmentType.ATTACHMENT_TheHermit;
			case JournalPage.PAGE_SpiritOfHumbaba:
				return WeaponAttachment.AttachmentType.ATTACHMENT_Humbaba;
			default:
				throw new Exception("No Spirit Tpye To Convert To For: " + a_type);
		}
	}

	/// <summary>
	/// Weapon names do not all match their types: several pages map to TYPE_Unique values, such as
	/// PAGE_KeySword to TYPE_UniqueKey. This table therefore has to be kept in step with the enum
	/// by hand.
	/// </summary>
	private static Weapon.WeaponType ConvertToWeaponType(this JournalPage a_type)
	{
		switch (a_type)
		{
			case JournalPage.PAGE_Razor:
				return Weapon.WeaponType.TYPE_Razor;
			case JournalPage.PAGE_NotchedSword:
				return Weapon.WeaponType.TYPE_NotchedSword;
			case JournalPage.PAGE_HeavyAxe:
				return Weapon.WeaponType.TYPE_HeavyAxe;
			case JournalPage.PAGE_CurvedBlade:
				return Weapon.WeaponType.TYPE_CurvedBlade;
			case JournalPage.PAGE_Mace:
				return Weapon.WeaponType.TYPE_Mace;
			case JournalPage.PAGE_Finger:
				return Weapon.WeaponType.TYPE_Finger;
			case JournalPage.PAGE_Gada:
				return Weapon.WeaponType.TYPE_Gada;
			case JournalPage.PAGE_KeySword:
				return Weapon.WeaponType.TYPE_UniqueKey;
			case JournalPage.PAGE_SwordOfFortuna:
				return Weapon.WeaponType.TYPE_UniqueFortuna;
			case JournalPage.PAGE_ItzlisHandblade:
				return Weapon.WeaponType.TYPE_UniqueItzli;
			case JournalPage.PAGE_Linkblade:
				return Weapon.WeaponType.TYPE_UniqueLinkblade;
			case JournalPage.PAGE_TheTwig:
				return Weapon.WeaponType.TYPE_UniqueTwig;
			case JournalPage.PAGE_HandOfHumbaba:
				return Weapon.WeaponType.TYPE_UniqueHand;
			case JournalPage.PAGE_CrystalMace:
				return Weapon.WeaponType.TYPE_UniqueCrystalMace;
			case JournalPage.PAGE_AxeOfMightyHeroes:
				return Weapon.WeaponType.TYPE_UniqueAxeOfMightyHeroes;
			case JournalPage.PAGE_TheMasher:
				return Weapon.WeaponType.TYPE_UniqueMasher;
			default:
				throw new Exception("No Weapon Type To Convert To For: " + a_type);
		}
	}

	/// <summary>
	/// Spell page names differ from their SpellType names, for example PAGE_SoulShard maps to
	/// SPELL_Bullet and PAGE_ShaktiVolley to SPELL_Turst. The mapping cannot be derived from the
	/// names, and any page missing here throws in Unlocked and in the spell display lookups.
	/// </summary>
	private static Spell.SpellType ConvertToSpellType(this JournalPage a_type)
	{
		switch (a_type)
		{
			case JournalPage.PAGE_SoulShard:
				return Spell.SpellType.SPELL_Bullet;
			case JournalPage.PAGE_Genesis:
				return Spell.SpellType.SPELL_Turret;
			case JournalPage.PAGE_MagicChakram:
				return Spell.SpellType.SPELL_Boomerang;
			case JournalPage.PAGE_ArcaneVolley:
				return Spell.SpellType.SPELL_Burst;
			case JournalPage.PAGE_Barrage:
				return Spell.SpellType.SPELL_Shotgun;
			case JournalPage.PAGE_AstralMine:
				return Spell.SpellType.SPELL_Stopper;
			case JournalPage.PAGE_ChakramVolley:
				return Spell.SpellType.SPELL_Bursterang;
			case JournalPage.PAGE_ChakramBarrage:
				return Spell.SpellType.SPELL_Shotgunerang;
			case JournalPage.PAGE_Grenade:
				return Spell.SpellType.SPELL_Grenade;
			case JournalPage.PAGE_PowderKegs:
				return Spell.SpellType.SPELL_Bomb;
			case JournalPage.PAGE_PillarOfFlame:
				return Spell.SpellType.SPELL_Spawner;
			case JournalPage.PAGE_LivingSpit:
				return Spell.SpellType.SPELL_LivingSpit;
			case JournalPage.PAGE_ShaktiBarrage:
				return Spell.SpellType.SPELL_Totgun;
			case JournalPage.PAGE_ShaktiVolley:
				return Spell.SpellType.SPELL_Turst;
			default:
				throw new Exception("No Spell Type To Convert To For: " + a_type);
		}
	}
}
