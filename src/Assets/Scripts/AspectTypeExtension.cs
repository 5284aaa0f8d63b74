/*
 * Maps each aspect type to the journal page that describes it, as an extension method so callers
 * can write aspectType.ConvertToJournalPage(). Every aspect has its own case rather than a page
 * name built from the enum text, so a newly added aspect needs a matching case here.
 */
using System;

public static class AspectTypeExtension
{
	public static JournalPage ConvertToJournalPage(this Aspect.AspectType a_type)
	{
		switch(a_type)
		{
		case Aspect.AspectType.ASPECT_Agni:
			return JournalPage.PAGE_AspectOfAgni;
		case Aspect.AspectType.ASPECT_Balor:
			return JournalPage.PAGE_AspectOfBalor;
		case Aspect.AspectType.ASPECT_Fortuna:
			return JournalPage.PAGE_AspectOfFortuna;
		case Aspect.AspectType.ASPECT_GranBwa:
			return JournalPage.PAGE_AspectOfGranBwa;
		case Aspect.AspectType.ASPECT_Hachiman:
			return JournalPage.PAGE_AspectOfHachiman;
		case Aspect.AspectType.ASPECT_Hermes:
			return JournalPage.PAGE_AspectOfHermes;
		case Aspect.AspectType.ASPECT_Itzli:
			return JournalPage.PAGE_AspectOfItzli;
		case Aspect.AspectType.ASPECT_Kali:
			return JournalPage.PAGE_AspectOfKali;
		case Aspect.AspectType.ASPECT_Kamoho:
			return JournalPage.PAGE_AspectOfKamoho;
		case Aspect.AspectType.ASPECT_Loki:
			return JournalPage.PAGE_AspectOfLoki;
		case Aspect.AspectType.ASPECT_Lugh:
			return JournalPage.PAGE_AspectOfLugh;
		case Aspect.AspectType.ASPECT_Lyssa:
			return JournalPage.PAGE_AspectOfLyssa;
		case Aspect.AspectType.ASPECT_Osiris:
			return JournalPage.PAGE_AspectOfOsiris;
		case Aspect.AspectType.ASPECT_Raijin:
			return JournalPage.PAGE_AspectOfRaijin;
		case Aspect.AspectType.ASPECT_Serket:
			return JournalPage.PAGE_AspectOfSerket;
		case Aspect.AspectType.ASPECT_Shamash:
			return JournalPage.PAGE_AspectOfShamash;
		case Aspect.AspectType.ASPECT_Shiva:
			return JournalPage.PAGE_AspectOfShiva;
		case Aspect.AspectType.ASPECT_Skadi:
			return JournalPage.PAGE_AspectOfSkadi;
		case Aspect.AspectType.ASPECT_Tiamat:
			return JournalPage.PAGE_AspectOfTiamat;
		case Aspect.AspectType.ASPECT_Tlaloc:
			return JournalPage.PAGE_AspectOfTlaloc;
		case Aspect.AspectType.ASPECT_Zephyrus:
			return JournalPage.PAGE_AspectOfZephyrus;
		// Any aspect without a case, including an integer cast to the enum that matches no member,
		// lands here. The method then throws with the unmatched value appended to the message.
		// There is no fallback page, so callers get an exception rather than a default.
		default:
			throw new System.Exception("无明确日志页转换：" + a_type);
		}
	}
}
