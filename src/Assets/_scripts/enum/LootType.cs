/// <summary>
/// Numbers loot kinds from LOOT_Invalid 0 to LOOT_BreathOfFortuna 24, and LOOT_Max gets the
/// implicit value 25; stat, weapon and spell kinds each run as a generic entry followed by tier
/// entries.
/// </summary>
public enum LootType
{
	LOOT_Invalid = 0,

	LOOT_Key      = 1,
	LOOT_Influence= 2,
	LOOT_HalfHeart= 3,
	LOOT_FullHeart= 4,

	LOOT_GenericStat = 5,
	LOOT_StatTierI = 6,
	LOOT_StatTierII = 7,
	LOOT_StatTierIII = 8,

	LOOT_GenericWeapon = 9,
	LOOT_UniqueWeapon = 10,
	LOOT_WeaponTierI = 11,
	LOOT_WeaponTierII = 12,
	LOOT_WeaponTierIII = 13,

	LOOT_GenericSpell = 14,
	LOOT_UniqueSpell = 15,
	LOOT_SpellTierI = 16,
	LOOT_SpellTierII = 17,
	LOOT_SpellTierIII = 18,

	LOOT_Aspect = 19,
	LOOT_AspectOfFortuna = 20,
	LOOT_Spirit = 21,
	LOOT_ArmoredHeart = 22,
	LOOT_Breath = 23,
	LOOT_BreathOfFortuna = 24,

	LOOT_Max,
}
