/// <summary>
/// Numbers every unlockable from 0 to 63 with no gaps, and Start/End markers bracket each category:
/// characters 2–12, aspects 15–29, spirits 32–46, weapons 49–54 and spells 57–61. Because markers
/// are ordinary values, Start &lt; v &amp;&amp; v &lt; End selects exactly one category, and
/// inserting a member shifts every later value.
/// </summary>
public enum UnlockType
{
	UNLOCK_Invalid   = 0,

	UNLOCK_CharacterStart        = 1,
	/// <summary>
	/// Each of these seven is one more than the PlayerType member with the same name; for example,
	/// PLAYER_Gilgamesh is 3 and UNLOCK_Gilgamesh is 4.
	/// </summary>
	UNLOCK_Memnon                = 2,
	UNLOCK_Theseus               = 3,
	UNLOCK_Gilgamesh             = 4,
	UNLOCK_Chulainn              = 5,
	UNLOCK_Ghat                  = 6,
	UNLOCK_Midas                 = 7,
	UNLOCK_Hanuman               = 8,
	/// <summary>
	/// These four Player entries also fall inside the character range, so the range holds eleven
	/// values rather than seven.
	/// </summary>
	UNLOCK_GilgameshPlayer       = 9,
	UNLOCK_ChulainnPlayer        = 10,
	UNLOCK_GhatPlayer            = 11,
	UNLOCK_MidasPlayer           = 12,
	UNLOCK_CharacterEnd          = 13,


	UNLOCK_AspectStart			 = 14,
	
	UNLOCK_Kamoho                = 15,
	UNLOCK_Shamash               = 16,
	UNLOCK_Hachiman              = 17,
	UNLOCK_Balor                 = 18,
	UNLOCK_Tiamat                = 19,
	UNLOCK_GranBwa               = 20,
	UNLOCK_Serket                = 21,
	UNLOCK_Lugh                  = 22,
	UNLOCK_Tlaloc                = 23,
	UNLOCK_Osiris                = 24,
	UNLOCK_Raijin                = 25,
	UNLOCK_Hermes                = 26,
	UNLOCK_Lyssa                 = 27,
	UNLOCK_Kali                  = 28,
	UNLOCK_Shiva                 = 29,

	UNLOCK_AspectEnd			 = 30,


	UNLOCK_SpiritStart			 = 31,

	/// <summary>
	/// Spirits follow a different order from PlayerType, with SpiritGhat 35 before SpiritMidas 36
	/// and SpiritChulainn 37, so no single offset maps a PlayerType onto its spirit.
	/// </summary>
	UNLOCK_SpiritMemnon			 = 32,
	UNLOCK_SpiritTheseus		 = 33,
	UNLOCK_SpiritGilgamesh		 = 34,
	UNLOCK_SpiritGhat			 = 35,
	UNLOCK_SpiritMidas			 = 36,
	UNLOCK_SpiritChulainn		 = 37,
	UNLOCK_SpiritHanuman		 = 38,
	/// <summary>
	/// Grunty through Humbaba, 39 to 46, also lie between SpiritStart and SpiritEnd, so a range
	/// test counts them together with the character spirits.
	/// </summary>
	UNLOCK_Grunty				 = 39,
	UNLOCK_TheMaw				 = 40,
	UNLOCK_TheBurrower			 = 41,
	UNLOCK_TheSisters			 = 42,
	UNLOCK_TheAutomaton			 = 43,
	UNLOCK_TheAlchemist			 = 44,
	UNLOCK_TheHermit			 = 45,
	UNLOCK_Humbaba				 = 46,

	UNLOCK_SpiritEnd			 = 47,

	UNLOCK_WeaponStart			 = 48,

	UNLOCK_HandOfHumbaba		 = 49,
	UNLOCK_CrystalMace		     = 50,
	UNLOCK_AxeOfMightyHeroes	 = 51,
	UNLOCK_TheTwig				 = 52,
	UNLOCK_TheMasher			 = 53,
	UNLOCK_TheLinkblade			 = 54,

	UNLOCK_WeaponEnd			 = 55,

	UNLOCK_SpellStart			 = 56,

	UNLOCK_Bomb				     = 57,
	UNLOCK_FirePillar		     = 58,
	UNLOCK_LivingSpit	         = 59,
	UNLOCK_Totgun                = 60,
	UNLOCK_Turst                 = 61,
	UNLOCK_SpellEnd              = 62,

	/// <summary>
	/// 63 comes right after SpellEnd 62 and equals the number of values 0 through 62.
	/// </summary>
	UNLOCK_Max					 = 63,
}
