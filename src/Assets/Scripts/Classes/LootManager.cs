using UnityEngine;
using System.Collections;

/// <summary>
/// This <c>LootManager</c> class is for generating all pickups that can be found in the game.
/// </summary>
public static class LootManager
{
	/// <summary>
	/// Chance for Unique Loot 1/200
	/// </summary>
	const float CHANCE_FOR_UNIQUE = 0.005f;

	/// <summary>
	/// Chance For Unique Loot In The Astral Realm 1/20
	/// </summary>
	const float CHANCE_FOR_UNIQUE_BLOODROOM = 0.05f;

	/// <summary>
	/// Chance for a pot to drop loot at all.
	/// </summary>
	const float CHANCE_FOR_POT_LOOT = 0.1f;

	/// <summary>
	/// Influence given by a treasure room.
	/// </summary>
	const int TREASURE_ROOM_INFLUENCE_AMOUNT = 50;

	/// <summary>
	/// Influence given by room loot.
	/// </summary>
	const int ROOM_LOOT_INFLUENCE_AMOUNT = 10;

	/// <summary>
	/// Lowest influence a pot can drop.
	/// </summary>
	const int POT_INFLUENCE_LOW = 1;

	/// <summary>
	/// Highest influence a pot can drop.
	/// </summary>
	const int POT_INFLUENCE_HIGH = 10;

	/// <summary>
	/// Amount the unique chance grows each time no unique drops.
	/// </summary>
	const float UNIQUE_SCALER = 0.0025f;

	/// <summary>
	/// Extra unique chance while Gilgamesh is the astral boss.
	/// </summary>
	const float GILGAMESH_UNIQUE_BUFF_CHANCE = 0.05f;

	#region Prefabs

	/// <summary>
	/// Prefab caches. Each is filled either by LoadPrefabs or by its getter on first use, and
	/// nothing in this class clears it. Unity's overloaded null check also reports a destroyed
	/// object as null, which sends the getter back to Resources.Load.
	/// </summary>
	private static GameObject s_key;
	private static GameObject s_keyRing;
	private static GameObject s_influence;

	private static GameObject s_quaterHeart;
	private static GameObject s_halfHeart;
	private static GameObject s_fullHeart;
	private static GameObject s_milk;

	private static GameObject s_quarterArmoredHeart;
	private static GameObject s_halfArmoredHeart;
	private static GameObject s_fullArmoredHeart;
	private static GameObject s_maxHeart;

	/// <summary>
	/// LoadAll returns an empty array rather than null for an empty or missing folder, and that
	/// empty array stays cached.
	/// </summary>
	private static GameObject[] s_tierIStats;
	private static GameObject[] s_tierIIStats;
	private static GameObject[] s_tierIIIStats;

	private static GameObject[] s_tierISpells;
	private static GameObject[] s_tierIISpells;
	private static GameObject[] s_tierIIISpells;

	private static GameObject[] s_tierIWeapons;
	private static GameObject[] s_tierIIWeapons;
	private static GameObject[] s_tierIIIWeapons;

	private static GameObject s_uniqueKey;
	private static GameObject s_uniqueFortuna;
	private static GameObject s_uniqueItzli;
	private static GameObject s_uniqueLinkblade;
	private static GameObject s_uniqueTwig;
	private static GameObject s_uniqueHand;
	private static GameObject s_uniqueCrystalMace;
	private static GameObject s_uniqueMightyHeroes;
	private static GameObject s_uniqueMasher;

	private static GameObject s_uniqueGrenade;
	private static GameObject s_uniqueBomb;
	private static GameObject s_uniqueFirePillar;
	private static GameObject s_uniqueLivingSpit;
	private static GameObject s_uniqueTotgun;
	private static GameObject s_uniqueTurst;

	private static GameObject s_spirit;

	#region Aspects

	private static GameObject s_agni;
	private static GameObject s_balor;
	private static GameObject s_fortuna;
	private static GameObject s_granBwa;
	private static GameObject s_hachiman;
	private static GameObject s_hermes;
	private static GameObject s_itzli;
	private static GameObject s_kali;
	private static GameObject s_kamoho;
	private static GameObject s_loki;
	private static GameObject s_lugh;
	private static GameObject s_lyssa;
	private static GameObject s_osiris;
	private static GameObject s_raijin;
	private static GameObject s_serket;
	private static GameObject s_shamash;
	private static GameObject s_shiva;
	private static GameObject s_skadi;
	private static GameObject s_tiamat;
	private static GameObject s_tlaloc;
	private static GameObject s_zephyrus;

	#endregion

	#region Breaths

	private static GameObject s_breathOfFortuna;

	private static GameObject s_breathOfAgni;
	private static GameObject s_breathOfRaijin;

	/// <summary>
	/// Holds every prefab under Loot/Breaths, including BreathOfAgni and BreathOfRaijin, which also
	/// have their own fields below.
	/// </summary>
	private static GameObject[] s_breaths;

	#endregion


	#endregion

	/// <summary>
	/// Tier Two Drop Table.
	/// Tier I is 0
	/// Tier II is 1
	/// </summary>
	static float[,] s_tierTwoDropTable =
	{
		/*Level*/		/*Tier I*/	/*Tier II*/	/*Actual Value*/
		/*Level0*/		{ 1.04f,	0.00f },	//104% Tier I
		/*Level1*/		{ 1.00f,	0.00f },	//100% Tier I
		/*Level2*/		{ 0.80f,	0.20f },	// 80% Tier I,	20% Tier II
		/*Level3*/		{ 0.60f,	0.40f },	// 60% Tier I,	40% Tier II
		/*Level4*/		{ 0.40f,	0.60f },	// 40% Tier I,	60% Tier II
		/*Level5*/		{ 0.20f,	0.80f },	// 20% Tier I,	80% Tier II
		/*Level6*/		{ 0.00f,	1.00f },	//	0% Tier I,	100% Tier II
		/*Level7*/		{ 0.00f,	1.00f },	//	0% Tier I,	100% Tier II
	};

	/// <summary>
	/// Tier Three Drop Table.
	/// Tier I is 0
	/// Tier II is 1
	/// Tier III is 2
	/// </summary>
	static float[,] s_tierThreeDropTable =
	{
		/*Level*/		/*Tier I*/	/*Tier II*/	/*Tier III*/	/*Actual Value*/
		/*Level0*/		{ 1.00f,	0.50f,		0.00f },	//100% Tier I	50% Tier II		0% Tier III
		/*Level1*/		{ 0.80f,	0.30f,		0.00f },	// 80% Tier I	30% Tier II		0% Tier III
		/*Level2*/		{ 0.60f,	0.39f,		0.01f },	// 60% Tier I	39% Tier II		1% Tier III
		/*Level3*/		{ 0.40f,	0.55f,		0.05f },	// 40% Tier I	55% Tier II		5% Tier III
		/*Level4*/		{ 0.20f,	0.55f,		0.25f },	// 20% Tier I	55% Tier II		25% Tier III
		/*Level5*/		{ 0.00f,	0.50f,		0.50f },	//  0% Tier I	50% Tier II		50% Tier III
		/*Level6*/		{ 0.00f,	0.25f,		0.75f },	//  0% Tier I	25% Tier II		75% Tier III
		/*Level7*/		{ 0.00f,	0.00f,		1.00f },	//  0% Tier I	 0% Tier II		100% Tier III
	};

	/// <summary>
	/// Treasure Room Drop Table.
	/// Influence is 0
	/// Breath is 1
	/// Stats is 2
	/// Weapon is 3
	/// </summary>
	static float[] s_treasureRoomDropTable =
	{
		/*Influence*/	/*Breath*/		/*Stats*/		/*Weapon*/		/*Actual Value*/
		0.125f,			0.3f,			0.125f,			0.45f			//12.5% Influence - 30% Breath - 12.5% Stats - 45% Weapon
	};

	/// <summary>
	/// Room Loot Drop Table.
	/// Key is 0
	/// Half Heart is 1
	/// Full Heart is 2
	/// Influence is 3
	/// Stats is 4
	/// Armored Heart is 5
	/// Breath is 6
	/// </summary>
	static float[] s_roomLootDropTable =
	{
		/*Key*/			/*1/2	Heart*/	/*Heart*/		/*Influence*/	/*Stats*/			/*Armored Heart*/	/*Breath*/	/*Actual Value*/
		0.25f,			0.1f,			0.09f,			0.25f,			0.25f,				0.05f,				0.01f		//25% Key - 10% Half Heart - 9% Heart - 25% Influence - 25% Stats - 5% Armored Heart - 1% Breath
	};

	/// <summary>
	/// Pot Drop Table
	/// Influence is 0
	/// 1/2 Heart is 1
	/// Heart is 2
	/// </summary>
	static float[] s_potDropTable =
	{
		/*Influence*/	/*1/2Heart*/	/*Heart*/		/*Actual Value*/
		0.65f,			0.2f,			0.15f						//65% Influence - 20% 1/2 Heart - 15% Heart
	};

	/// <summary>
	/// Shop Utility Table
	/// Key Ring is 0
	/// Armored Heart is 1
	/// Breath is 2
	/// </summary>
	static float[] s_shopUtilityTable =
	{
		/*Key Ring*/	/*ARM Heart*/	/*Breath*/		/*Actual Value*/
		0.2f,			0.4f,			0.4f							//20% Key Ring - 40% Armored Heart - 40% Breath
	};

	/// <summary>
	/// Gets the type of stat to spawn at this level. Depending on your luck, you will drop a higher tier
	/// stat more often.
	/// </summary>
	/// <returns>The stat loot type.</returns>
	/// <param name="a_currLevel">A curr level.</param>
	static LootType GetStatLootType(int a_currLevel)
	{
		// Clamps the level to 1..8 so the row index a_currLevel - 1 stays within the eight table
		// rows. A level of 0 or below reads row Level0, and a level above 8 reads row Level7.
		a_currLevel = Mathf.Max(1, Mathf.Min(a_currLevel, 8));

		//0.0001 to deal with nearly impossible luck cases.
		float chance = UnityEngine.Random.Range(0.0001f, 1f);

		//Add luck to this. the more luck we have, the greater chance to drop stuff.
		foreach (GameObject plr in GameObject.FindGameObjectsWithTag("Player"))
		{
			Player player = plr.GetComponent<Player>();
			// Objects tagged Player that have no Player component add no luck.
			if(player != null)
			{
				chance += player.GetTotalLuck();
			}
		}


		if (chance <= s_tierThreeDropTable[a_currLevel - 1, 0])
		{
			return LootType.LOOT_StatTierI;
		}
		else if (chance <= s_tierThreeDropTable[a_currLevel - 1, 0] + s_tierThreeDropTable[a_currLevel - 1, 1])
		{
			return LootType.LOOT_StatTierII;
		}
		else
		{
			// At level 1 (row Level0, bounds 1.00 and 1.50) the roll tops out at 1, so tier III
			// needs more than 0.5 total luck.
			return LootType.LOOT_StatTierIII;
		}
	}

	/// <summary>
	/// Gets the type of spell to spawn at this level. Depending on your luck, you will drop a higher tier
	/// spell more often.
	/// </summary>
	/// <returns>The spell loot type.</returns>
	/// <param name="a_currLevel">A curr level.</param>
	static LootType GetSpellLootType(int a_currLevel)
	{
		a_currLevel = Mathf.Max(1, Mathf.Min(a_currLevel, 8));

		//0.0001 to deal with nearly impossible luck cases.
		float chance = UnityEngine.Random.Range(0.0001f, 1f);

		//Add luck to this. the more luck we have, the greater chance to drop stuff.
		foreach (GameObject plr in GameObject.FindGameObjectsWithTag("Player"))
		{
			Player player = plr.GetComponent<Player>();
			if (player != null)
			{
				chance += player.GetTotalLuck();
			}
		}

		// Same cumulative rule and the same three-tier table as stats, so editing that table
		// changes spell and stat odds together.
		if (chance <= s_tierThreeDropTable[a_currLevel - 1, 0])
		{
			return LootType.LOOT_SpellTierI;
		}
		else if (chance <= s_tierThreeDropTable[a_currLevel - 1, 0] + s_tierThreeDropTable[a_currLevel - 1, 1])
		{
			return LootType.LOOT_SpellTierII;
		}
		else
		{
			return LootType.LOOT_SpellTierIII;
		}
	}

	/// <summary>
	/// Gets the type of weapon to spawn at this level. Depending on your luck, you will drop a higher tier
	/// weapon more often.
	/// </summary>
	/// <returns>The weapon loot type.</returns>
	/// <param name="a_currLevel">A curr level.</param>
	static LootType GetWeaponLootType(int a_currLevel)
	{
		a_currLevel = Mathf.Max(1, Mathf.Min(a_currLevel, 8));

		//0.0001 to deal with nearly impossible luck cases.
		float chance = UnityEngine.Random.Range(0.0001f, 1f);

		//Add luck to this. the more luck we have, the greater chance to drop stuff.
		foreach (GameObject plr in GameObject.FindGameObjectsWithTag("Player"))
		{
			Player player = plr.GetComponent<Player>();
			if (player != null)
			{
				chance += player.GetTotalLuck();
			}
		}


		// Only column 0 of the two-tier table is read. A roll at or under it returns
		// LOOT_WeaponTierII, anything above returns LOOT_WeaponTierIII, and LOOT_WeaponTierI is
		// never returned. Row Level0 holds 1.04, so at level 1 tier III needs more than 0.04 luck.
		// Rows Level6 and Level7 hold 0 and the roll starts at 0.0001, so levels 7 and 8 always
		// give tier III.
		if (chance <= s_tierTwoDropTable[a_currLevel - 1, 0])
		{
			return LootType.LOOT_WeaponTierII;
		}
		else
		{
			return LootType.LOOT_WeaponTierIII;
		}
	}

	#region Loot

	/// <summary>
	/// Gets the loot key.
	/// </summary>
	/// <returns>The loot key.</returns>
	public static Pickup GetKey(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		// The cached prefab is used if LoadPrefabs already ran; otherwise the prefab is loaded on
		// this first call.
		if (s_key == null)
		{
			s_key = Resources.Load("Loot/Key") as GameObject;
		}
		// The sale flags are assigned before AwakeFromContainer is called, so the pickup already
		// carries them when that runs.
		Pickup_Key k = (GameObject.Instantiate(s_key, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Key>();
		k.ForSale = a_forSale;
		k.ForBloodSale = a_forBloodSale;
		k.AwakeFromContainer();
		return k;
	}

	/// <summary>
	/// Gets the key ring.
	/// </summary>
	/// <returns>The key ring.</returns>
	public static Pickup GetKeyRing(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_keyRing == null)
		{
			s_keyRing = Resources.Load("Loot/Keyring") as GameObject;
		}
		Pickup_Key k = (GameObject.Instantiate(s_keyRing, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Key>();
		k.ForSale = a_forSale;
		k.ForBloodSale = a_forBloodSale;
		k.AwakeFromContainer();
		return k;
	}

	/// <summary>
	/// Gets the influence.
	/// </summary>
	/// <returns>The influence.</returns>
	public static Pickup GetInfluence(Vector3 a_position, int a_amount)
	{
		if (s_influence == null)
		{
			s_influence = Resources.Load("Loot/Influence") as GameObject;
		}
		Pickup_Influence inf = (GameObject.Instantiate(s_influence, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Influence>();
		// The amount is passed through unchanged, with no range check. Callers here pass 50 for
		// treasure rooms, 10 for room loot and 1 to 10 for pots.
		inf.m_influenceAmount = a_amount;
		inf.AwakeFromContainer();
		return inf;
	}

	/// <summary>
	/// Gets the quater heart.
	/// </summary>
	/// <returns>The quater heart.</returns>
	public static Pickup GetQuarterHeart(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_quaterHeart == null)
		{
			s_quaterHeart = Resources.Load("Loot/HealthQuarter") as GameObject;
		}
		Pickup_Health h = (GameObject.Instantiate(s_quaterHeart, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Health>();
		h.ForSale = a_forSale;
		h.ForBloodSale = a_forBloodSale;
		h.AwakeFromContainer();
		return h;
	}

	/// <summary>
	/// Gets the half heart.
	/// </summary>
	/// <returns>The half heart.</returns>
	public static Pickup GetHalfHeart(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_halfHeart == null)
		{
			s_halfHeart = Resources.Load("Loot/HealthHalf") as GameObject;
		}
		Pickup_Health h = (GameObject.Instantiate(s_halfHeart, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Health>();
		h.ForSale = a_forSale;
		h.ForBloodSale = a_forBloodSale;
		h.AwakeFromContainer();

		return h;
	}

	/// <summary>
	/// Gets the full heart.
	/// </summary>
	/// <returns>The full heart.</returns>
	public static Pickup GetFullHeart(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_fullHeart == null)
		{
			s_fullHeart = Resources.Load("Loot/Health") as GameObject;
		}
		Pickup_Health h = (GameObject.Instantiate(s_fullHeart, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Health>();
		h.ForSale = a_forSale;
		h.ForBloodSale = a_forBloodSale;
		h.AwakeFromContainer();

		return h;
	}

	/// <summary>
	/// Gets the quarter armored heart.
	/// </summary>
	/// <returns>The quarter armored heart.</returns>
	public static Pickup GetQuarterArmoredHeart(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_quarterArmoredHeart == null)
		{
			s_quarterArmoredHeart = Resources.Load("Loot/ArmoredHealthQuarter") as GameObject;
		}
		Pickup_Armor h = (GameObject.Instantiate(s_quarterArmoredHeart, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Armor>();
		h.ForSale = a_forSale;
		h.ForBloodSale = a_forBloodSale;
		h.AwakeFromContainer();

		return h;
	}

	/// <summary>
	/// Gets the half armored heart.
	/// </summary>
	/// <returns>The half armored heart.</returns>
	public static Pickup GetHalfArmoredHeart(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_halfArmoredHeart == null)
		{
			s_halfArmoredHeart = Resources.Load("Loot/ArmoredHealthHalf") as GameObject;
		}
		Pickup_Armor h = (GameObject.Instantiate(s_halfArmoredHeart, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Armor>();
		h.ForSale = a_forSale;
		h.ForBloodSale = a_forBloodSale;
		h.AwakeFromContainer();
		return h;
	}

	/// <summary>
	/// Gets the full armored heart.
	/// </summary>
	/// <returns>The full armored heart.</returns>
	public static Pickup GetFullArmoredHeart(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_fullArmoredHeart == null)
		{
			s_fullArmoredHeart = Resources.Load("Loot/ArmoredHealth") as GameObject;
		}
		Pickup_Armor h = (GameObject.Instantiate(s_fullArmoredHeart, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Armor>();
		h.ForSale = a_forSale;
		h.ForBloodSale = a_forBloodSale;
		h.AwakeFromContainer();
		return h;
	}

	/// <summary>
	/// Gets the max health up heart.
	/// </summary>
	/// <returns>The max health up heart.</returns>
	public static Pickup GetMaxHealthUpHeart(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_maxHeart == null)
		{
			s_maxHeart = Resources.Load("Loot/TierIStats/MaxHealth_TierI") as GameObject;
		}

		Pickup_StatBoost h = (GameObject.Instantiate(s_maxHeart, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_StatBoost>();
		h.ForSale = a_forSale;
		h.ForBloodSale = a_forBloodSale;
		h.AwakeFromContainer();
		return h;
	}
	#endregion

	#region Stats

	/// <summary>
	/// Gets the tier I stat.
	/// </summary>
	/// <returns>The tier I stat.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIStat(Vector3 a_position)
	{
		if(s_tierIStats == null)
		{
			// If the folder holds no prefabs, the cached array is empty, Random.Range(0, 0) yields
			// 0, and indexing it throws IndexOutOfRangeException. The same holds for every tier
			// array below.
			s_tierIStats = Resources.LoadAll<GameObject>("Loot/TierIStats");
		}

		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Length -
		// 1 and each prefab is equally likely.
		Pickup_StatBoost stat = (GameObject.Instantiate(s_tierIStats[UnityEngine.Random.Range(0, s_tierIStats.Length)],
										a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_StatBoost>();
		// Stat getters take no sale flags and leave ForSale and ForBloodSale untouched.
		stat.AwakeFromContainer();
		return stat;
	}

	/// <summary>
	/// Gets the tier II stat.
	/// </summary>
	/// <returns>The tier II stat.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIIStat(Vector3 a_position)
	{
		if (s_tierIIStats == null)
		{
			s_tierIIStats = Resources.LoadAll<GameObject>("Loot/TierIIStats");
		}

		Pickup_StatBoost stat = (GameObject.Instantiate(s_tierIIStats[UnityEngine.Random.Range(0, s_tierIIStats.Length)],
										a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_StatBoost>();
		stat.AwakeFromContainer();
		return stat;
	}

	/// <summary>
	/// Gets the tier III stat.
	/// </summary>
	/// <returns>The tier III stat.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIIIStat(Vector3 a_position)
	{
		if (s_tierIIIStats == null)
		{
			s_tierIIIStats = Resources.LoadAll<GameObject>("Loot/TierIIIStats");
		}

		Pickup_StatBoost stat = (GameObject.Instantiate(s_tierIIIStats[UnityEngine.Random.Range(0, s_tierIIIStats.Length)],
										a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_StatBoost>();
		stat.AwakeFromContainer();
		return stat;
	}


	/// <summary>
	/// Gets a random stat pickup based upon the current level.
	/// </summary>
	/// <returns>The stat.</returns>
	/// <param name="a_position">A position.</param>
	/// <param name="a_currLevel">A curr level.</param>
	public static Pickup GetStat(int a_currLevel, Vector3 a_position)
	{
		LootType lootType = GetStatLootType(a_currLevel);

		switch (lootType)
		{
			case LootType.LOOT_StatTierI:
				{
					return GetTierIStat(a_position);
				}
			case LootType.LOOT_StatTierII:
				{
					return GetTierIIStat(a_position);
				}
			case LootType.LOOT_StatTierIII:
				{
					return GetTierIIIStat(a_position);
				}
			// GetStatLootType returns only the three stat tiers, so this fallback is not reached
			// from here.
			default:
				{
					return GetTierIStat(a_position);
				}
		}
	}

	#endregion

	#region Spells

	/// <summary>
	/// Gets the tier I spell.
	/// </summary>
	/// <returns>The tier I spell.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierISpell(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_tierISpells == null)
		{
			s_tierISpells = Resources.LoadAll<GameObject>("Loot/TierISpells");
		}

		// GetComponentInChildren searches the root and its children, so the returned pickup may
		// sit on a child of the spawned object.
		Pickup_Spell spell = (GameObject.Instantiate(s_tierISpells[UnityEngine.Random.Range(0, s_tierISpells.Length)],
										a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Spell>();
		spell.ForSale = a_forSale;
		spell.ForBloodSale = a_forBloodSale;
		spell.AwakeFromContainer();
		return spell;
	}

	/// <summary>
	/// Gets the tier II spell.
	/// </summary>
	/// <returns>The tier II spell.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIISpell(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_tierIISpells == null)
		{
			s_tierIISpells = Resources.LoadAll<GameObject>("Loot/TierIISpells");
		}

		Pickup_Spell spell = (GameObject.Instantiate(s_tierIISpells[UnityEngine.Random.Range(0, s_tierIISpells.Length)], 
		                                a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Spell>();
		spell.ForSale = a_forSale;
		spell.ForBloodSale = a_forBloodSale;
		spell.AwakeFromContainer();
		return spell;
	}

	/// <summary>
	/// Gets the tier III spell.
	/// </summary>
	/// <returns>The tier III spell.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIIISpell(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_tierIIISpells == null)
		{
			s_tierIIISpells = Resources.LoadAll<GameObject>("Loot/TierIIISpells");
		}

		Pickup_Spell spell = (GameObject.Instantiate(s_tierIIISpells[UnityEngine.Random.Range(0, s_tierIIISpells.Length)],
										a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Spell>();
		spell.ForSale = a_forSale;
		spell.ForBloodSale = a_forBloodSale;
		spell.AwakeFromContainer();
		return spell;
	}

	/// <summary>
	/// Gets a random spell pickup based upon the current level.
	/// </summary>
	/// <returns>The spell.</returns>
	/// <param name="a_position">A position.</param>
	/// <param name="a_currLevel">A curr level.</param>
	public static Pickup GetSpell(int a_currLevel, Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		LootType lootType = GetSpellLootType(a_currLevel);

		switch (lootType)
		{
			case LootType.LOOT_SpellTierI:
				{
					return GetTierISpell(a_position, a_forSale, a_forBloodSale);
				}
			case LootType.LOOT_SpellTierII:
				{
					return GetTierIISpell(a_position, a_forSale, a_forBloodSale);
				}
			case LootType.LOOT_SpellTierIII:
				{
					return GetTierIIISpell(a_position, a_forSale, a_forBloodSale);
				}
			default:
				{
					// GetSpellLootType returns only the three spell tiers, so this fallback is not
					// reached from here.
					return GetTierISpell(a_position, a_forSale, a_forBloodSale);
				}
		}
	}

	/// <summary>
	/// Gets a specific spell prefab.
	/// </summary>
	/// <returns>The unique spell prefab.</returns>
	/// <param name="a_type">A type.</param>
	static GameObject GetUniqueSpellPrefab(Spell.SpellType a_type)
	{
		switch (a_type)
		{
			case Spell.SpellType.SPELL_Grenade:
				{
					if (s_uniqueGrenade == null)
					{
						s_uniqueGrenade = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Grenade");
					}
					return s_uniqueGrenade;
				}
			case Spell.SpellType.SPELL_Bomb:
				{
					if (s_uniqueBomb == null)
					{
						s_uniqueBomb = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Bomb");
					}
					return s_uniqueBomb;
				}
			case Spell.SpellType.SPELL_Spawner:
				{
					if (s_uniqueFirePillar == null)
					{
						s_uniqueFirePillar = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_FirePillar");
					}
					return s_uniqueFirePillar;
				}
			case Spell.SpellType.SPELL_LivingSpit:
				{
					if (s_uniqueLivingSpit == null)
					{
						s_uniqueLivingSpit = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_LivingSpit");
					}
					return s_uniqueLivingSpit;
				}
			case Spell.SpellType.SPELL_Totgun:
				{
					if (s_uniqueTotgun == null)
					{
						s_uniqueTotgun = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Totgun");
					}
					return s_uniqueTotgun;
				}
			case Spell.SpellType.SPELL_Turst:
				{
					if (s_uniqueTurst == null)
					{
						s_uniqueTurst = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Turst");
					}
					return s_uniqueTurst;
				}
		}

		// Reached for any SpellType not listed above, including the marker values. Callers must
		// pass one of the six unique types.
		throw new System.Exception("The unique spell you are trying to instantiate does not exist: " + a_type);
	}

	/// <summary>
	/// Gets a unique spell pickup.
	/// </summary>
	/// <returns>The unique spell.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetUniqueSpell(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		// The loop starts on SPELL_None so it always draws at least once. It redraws until
		// PersistentManager.GetSpellUnlocked accepts the type, so if no drawable type is unlocked
		// it never exits.
		Spell.SpellType spellType = Spell.SpellType.SPELL_None;

		//Cycle through the unique spell types self updating when needed, also skip unlock types.
		while (spellType == Spell.SpellType.SPELL_None || spellType == Spell.SpellType.SPELL_UniqueStart ||
				spellType == Spell.SpellType.SPELL_UniqueEnd || spellType == Spell.SpellType.SPELL_UnlockStart ||
				spellType == Spell.SpellType.SPELL_UnlockEnd || !(PersistentManager.GetSpellUnlocked(spellType)))
		{
			// The integer Random.Range excludes its upper bound, so draws run from
			// SPELL_UniqueStart + 1 through SPELL_UniqueEnd - 2. A unique spell only takes part if
			// it sits at least two places before SPELL_UniqueEnd in the enum.
			spellType = (Spell.SpellType)UnityEngine.Random.Range((int)Spell.SpellType.SPELL_UniqueStart + 1,
				                                            (int)Spell.SpellType.SPELL_UniqueEnd - 1);
		}

		// GetUniqueSpellPrefab throws for any type without a case, so every type the draw above
		// can produce needs a case there.
		Pickup_Spell spell = (GameObject.Instantiate(GetUniqueSpellPrefab(spellType), 
								a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Spell>();
		spell.ForSale = a_forSale;
		spell.ForBloodSale = a_forBloodSale;
		spell.AwakeFromContainer();
		return spell;
	}
	#endregion

	#region Weapons

	/// <summary>
	/// Gets the tier I weapon.
	/// </summary>
	/// <returns>The tier I weapon.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIWeapon(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_tierIWeapons == null)
		{
			s_tierIWeapons = Resources.LoadAll<GameObject>("Loot/TierIWeapons");
		}

		Pickup_Weapon wep = (GameObject.Instantiate(s_tierIWeapons[UnityEngine.Random.Range(0, s_tierIWeapons.Length)],
		                                a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Weapon>();
		wep.ForSale = a_forSale;
		wep.ForBloodSale = a_forBloodSale;
		wep.AwakeFromContainer();
		return wep;
	}

	/// <summary>
	/// Gets the tier II weapon.
	/// </summary>
	/// <returns>The tier II weapon.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIIWeapon(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_tierIIWeapons == null)
		{
			s_tierIIWeapons = Resources.LoadAll<GameObject>("Loot/TierIIWeapons");
		}

		Pickup_Weapon wep = (GameObject.Instantiate(s_tierIIWeapons[UnityEngine.Random.Range(0, s_tierIIWeapons.Length)],
										a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Weapon>();
		wep.ForSale = a_forSale;
		wep.ForBloodSale = a_forBloodSale;
		wep.AwakeFromContainer();
		return wep;
	}

	/// <summary>
	/// Gets the tier III weapon.
	/// </summary>
	/// <returns>The tier III weapon.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTierIIIWeapon(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_tierIIIWeapons == null)
		{
			s_tierIIIWeapons = Resources.LoadAll<GameObject>("Loot/TierIIIWeapons");
		}

		Pickup_Weapon wep = (GameObject.Instantiate(s_tierIIIWeapons[UnityEngine.Random.Range(0, s_tierIIIWeapons.Length)],
										a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Weapon>();
		wep.ForSale = a_forSale;
		wep.ForBloodSale = a_forBloodSale;
		wep.AwakeFromContainer();
		return wep;
	}

	/// <summary>
	/// Gets a random weapon pickup based upon the current level.
	/// </summary>
	/// <returns>The weapon.</returns>
	/// <param name="a_position">A position.</param>
	/// <param name="a_currLevel">A curr level.</param>
	public static Pickup GetWeapon(int a_currLevel, Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		LootType lootType = GetWeaponLootType(a_currLevel);
		switch (lootType)
		{
			case LootType.LOOT_WeaponTierI:
				{
					return GetTierIWeapon(a_position, a_forSale, a_forBloodSale);
				}
			case LootType.LOOT_WeaponTierII:
				{
					return GetTierIIWeapon(a_position, a_forSale, a_forBloodSale);
				}
			case LootType.LOOT_WeaponTierIII:
				{
					return GetTierIIIWeapon(a_position, a_forSale, a_forBloodSale);
				}
			default:
				{
					return GetTierIWeapon(a_position, a_forSale, a_forBloodSale);
				}
		}
	}
		
	/// <summary>
	/// Gets a specific weapon prefab type.
	/// </summary>
	/// <returns>The unique weapon prefab.</returns>
	/// <param name="a_type">A type.</param>
	static GameObject GetUniqueWeaponPrefab(Weapon.WeaponType a_type)
	{
		switch (a_type)
		{
			case Weapon.WeaponType.TYPE_UniqueKey:
				{
					if(s_uniqueKey == null)
					{
						s_uniqueKey = Resources.Load<GameObject>("Loot/UniqueWeapons/TheKey");
					}
					return s_uniqueKey;
				}
			case Weapon.WeaponType.TYPE_UniqueFortuna:
				{
					if (s_uniqueFortuna == null)
					{
						s_uniqueFortuna = Resources.Load<GameObject>("Loot/UniqueWeapons/SwordOfFortuna");
					}
					return s_uniqueFortuna;
				}
			case Weapon.WeaponType.TYPE_UniqueItzli:
				{
					if (s_uniqueItzli == null)
					{
						s_uniqueItzli = Resources.Load<GameObject>("Loot/UniqueWeapons/ItzlisHandblade");
					}
					return s_uniqueItzli;
				}
			case Weapon.WeaponType.TYPE_UniqueLinkblade:
				{
					if (s_uniqueLinkblade == null)
					{
						s_uniqueLinkblade = Resources.Load<GameObject>("Loot/UniqueWeapons/Linkblade");
					}
					return s_uniqueLinkblade;
				}
			case Weapon.WeaponType.TYPE_UniqueTwig:
				{
					if (s_uniqueTwig == null)
					{
						s_uniqueTwig = Resources.Load<GameObject>("Loot/UniqueWeapons/TheTwig");
					}
					return s_uniqueTwig;
				}
			case Weapon.WeaponType.TYPE_UniqueHand:
				{
					if (s_uniqueHand == null)
					{
						s_uniqueHand = Resources.Load<GameObject>("Loot/UniqueWeapons/HandOfHumbaba");
					}
					return s_uniqueHand;
				}
			case Weapon.WeaponType.TYPE_UniqueCrystalMace:
				{
					if (s_uniqueCrystalMace == null)
					{
						s_uniqueCrystalMace = Resources.Load<GameObject>("Loot/UniqueWeapons/CrystalMace");
					}
					return s_uniqueCrystalMace;
				}
			case Weapon.WeaponType.TYPE_UniqueAxeOfMightyHeroes:
				{
					if (s_uniqueMightyHeroes == null)
					{
						s_uniqueMightyHeroes = Resources.Load<GameObject>("Loot/UniqueWeapons/AxeOfMightyHeroes");
					}
					return s_uniqueMightyHeroes;
				}
			case Weapon.WeaponType.TYPE_UniqueMasher:
				{
					if (s_uniqueMasher == null)
					{
						s_uniqueMasher = Resources.Load<GameObject>("Loot/UniqueWeapons/TheMasher");
					}
					return s_uniqueMasher;
				}
		}

		// Reached for any WeaponType not listed above, including the marker values.
		throw new System.Exception("The unique weapon you are trying to instantiate does not exist: " + a_type);
	}
		
	/// <summary>
	/// Gets a unique weapon pickup.
	/// </summary>
	/// <returns>The unique weapon.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetUniqueWeapon(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		// The loop starts on TYPE_Invalid so it always draws at least once. It redraws until
		// PersistentManager.GetWeaponUnlocked accepts the type, so if no drawable type is unlocked
		// it never exits.
		Weapon.WeaponType weaponType = Weapon.WeaponType.TYPE_Invalid;

		//Cycle through the unique weapon types self updating when needed, also skip unlock types.
		while (weaponType == Weapon.WeaponType.TYPE_Invalid || weaponType == Weapon.WeaponType.TYPE_UniqueStart ||
		       weaponType == Weapon.WeaponType.TYPE_UniqueEnd || weaponType == Weapon.WeaponType.TYPE_UnlockStart ||
		       weaponType == Weapon.WeaponType.TYPE_UnlockEnd || !PersistentManager.GetWeaponUnlocked(weaponType))
		{
			// The upper bound is exclusive, so draws run from TYPE_UniqueStart + 1 through
			// TYPE_UniqueEnd - 2. A unique weapon only takes part if it sits at least two places
			// before TYPE_UniqueEnd in the enum.
			weaponType = (Weapon.WeaponType)UnityEngine.Random.Range((int)Weapon.WeaponType.TYPE_UniqueStart + 1,
																(int)Weapon.WeaponType.TYPE_UniqueEnd - 1);
		}

		// GetUniqueWeaponPrefab throws for any type without a case, so every type the draw above
		// can produce needs a case there.
		Pickup_Weapon weapon = (GameObject.Instantiate(GetUniqueWeaponPrefab(weaponType), 
		                                a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Weapon>();
		weapon.ForSale = a_forSale;
		weapon.ForBloodSale = a_forBloodSale;
		weapon.AwakeFromContainer();
		return weapon;
	}
	#endregion

	#region Spirits

	/// <summary>
	/// Gets the spirit.
	/// </summary>
	/// <returns>The spirit.</returns>
	public static Pickup GetSpirit(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_spirit == null)
		{
			s_spirit = Resources.Load("Loot/Spirit") as GameObject;
		}

		// Looked up with GetComponentInChildren, so the component may sit below the root.
		Pickup_Spirit p = (GameObject.Instantiate(s_spirit, a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_Spirit>();
		p.ForSale = a_forSale;
		p.ForBloodSale = a_forBloodSale;
		p.AwakeFromContainer();
		return p;
	}

	#endregion

	#region StatUps

	/// <summary>
	/// Gets the milk.
	/// </summary>
	/// <returns>The milk.</returns>
	public static Pickup GetMilk(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_milk == null)
		{
			s_milk = Resources.Load("Loot/Milk") as GameObject;
		}

		// Milk reuses Pickup_StatBoost and is looked up in children as well.
		Pickup_StatBoost p = (GameObject.Instantiate(s_milk, a_position, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup_StatBoost>();
		p.ForSale = a_forSale;
		p.ForBloodSale = a_forBloodSale;
		p.AwakeFromContainer();
		return p;
	}

	#endregion

	#region Aspects

	/// <summary>
	/// Gets the agni.
	/// </summary>
	/// <returns>The agni.</returns>
	public static Pickup GetAgni(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_agni == null)
		{
			s_agni = Resources.Load("Loot/Aspects/AgniAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_agni, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the balor.
	/// </summary>
	/// <returns>The balor.</returns>
	public static Pickup GetBalor(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_balor == null)
		{
			s_balor = Resources.Load("Loot/Aspects/BalorAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_balor, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the fortuna.
	/// </summary>
	/// <returns>The fortuna.</returns>
	public static Pickup GetFortuna(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_fortuna == null)
		{
			// Fortuna's prefab sits at Loot/FortunaAspect, outside Loot/Aspects. GetAspect never
			// draws Fortuna, so in this file only a direct call to this getter spawns it.
			s_fortuna = Resources.Load("Loot/FortunaAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_fortuna, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the gran bwa.
	/// </summary>
	/// <returns>The gran bwa.</returns>
	public static Pickup GetGranBwa(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_granBwa == null)
		{
			s_granBwa = Resources.Load("Loot/Aspects/GranBwaAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_granBwa, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the hachiman.
	/// </summary>
	/// <returns>The hachiman.</returns>
	public static Pickup GetHachiman(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_hachiman == null)
		{
			s_hachiman = Resources.Load("Loot/Aspects/HachimanAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_hachiman, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the hermes.
	/// </summary>
	/// <returns>The hermes.</returns>
	public static Pickup GetHermes(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_hermes == null)
		{
			s_hermes = Resources.Load("Loot/Aspects/HermesAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_hermes, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the itzli.
	/// </summary>
	/// <returns>The itzli.</returns>
	public static Pickup GetItzli(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_itzli == null)
		{
			s_itzli = Resources.Load("Loot/Aspects/ItzliAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_itzli, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the kali.
	/// </summary>
	/// <returns>The kali.</returns>
	public static Pickup GetKali(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_kali == null)
		{
			s_kali = Resources.Load("Loot/Aspects/KaliAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_kali, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the kamoho.
	/// </summary>
	/// <returns>The kamoho.</returns>
	public static Pickup GetKamoho(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_kamoho == null)
		{
			s_kamoho = Resources.Load("Loot/Aspects/KamohoAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_kamoho, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the loki.
	/// </summary>
	/// <returns>The loki.</returns>
	public static Pickup GetLoki(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_loki == null)
		{
			s_loki = Resources.Load("Loot/Aspects/LokiAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_loki, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the lugh.
	/// </summary>
	/// <returns>The lugh.</returns>
	public static Pickup GetLugh(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_lugh == null)
		{
			s_lugh = Resources.Load("Loot/Aspects/LughAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_lugh, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the lyssa.
	/// </summary>
	/// <returns>The lyssa.</returns>
	public static Pickup GetLyssa(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_lyssa == null)
		{
			s_lyssa = Resources.Load("Loot/Aspects/LyssaAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_lyssa, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the osiris.
	/// </summary>
	/// <returns>The osiris.</returns>
	public static Pickup GetOsiris(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_osiris == null)
		{
			s_osiris = Resources.Load("Loot/Aspects/OsirisAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_osiris, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the raijin.
	/// </summary>
	/// <returns>The raijin.</returns>
	public static Pickup GetRaijin(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_raijin == null)
		{
			s_raijin = Resources.Load("Loot/Aspects/RaijinAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_raijin, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the serket.
	/// </summary>
	/// <returns>The serket.</returns>
	public static Pickup GetSerket(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_serket == null)
		{
			s_serket = Resources.Load("Loot/Aspects/SerketAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_serket, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the shamash.
	/// </summary>
	/// <returns>The shamash.</returns>
	public static Pickup GetShamash(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_shamash == null)
		{
			s_shamash = Resources.Load("Loot/Aspects/ShamashAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_shamash, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the shiva.
	/// </summary>
	/// <returns>The shiva.</returns>
	public static Pickup GetShiva(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_shiva == null)
		{
			s_shiva = Resources.Load("Loot/Aspects/ShivaAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_shiva, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the skadi.
	/// </summary>
	/// <returns>The skadi.</returns>
	public static Pickup GetSkadi(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_skadi == null)
		{
			s_skadi = Resources.Load("Loot/Aspects/SkadiAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_skadi, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the tiamat.
	/// </summary>
	/// <returns>The tiamat.</returns>
	public static Pickup GetTiamat(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_tiamat == null)
		{
			s_tiamat = Resources.Load("Loot/Aspects/TiamatAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_tiamat, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the tlaloc.
	/// </summary>
	/// <returns>The tlaloc.</returns>
	public static Pickup GetTlaloc(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_tlaloc == null)
		{
			s_tlaloc = Resources.Load("Loot/Aspects/TlalocAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_tlaloc, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}

	/// <summary>
	/// Gets the zephyrus.
	/// </summary>
	/// <returns>The zephyrus.</returns>
	public static Pickup GetZephyrus(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if(s_zephyrus == null)
		{
			s_zephyrus = Resources.Load("Loot/Aspects/ZephyrusAspect") as GameObject;
		}

		Pickup_Aspect asp = (GameObject.Instantiate(s_zephyrus, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Aspect>();
		asp.ForSale = a_forSale;
		asp.ForBloodSale = a_forBloodSale;
		asp.AwakeFromContainer();
		return asp;
	}


	/// <summary>
	/// Gets a random aspect.
	/// </summary>
	/// <returns>The aspect.</returns>
	public static Pickup GetAspect(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{

		// Starting on ASPECT_Invalid forces at least one draw in whichever loop runs below.
		Aspect.AspectType aspType = Aspect.AspectType.ASPECT_Invalid;

		//This little block of mess is for determining whether or not if the players have unlocked the aspect we are giving them.

		if(Config.s_unlockAllAspects)
		{
			// With Config.s_unlockAllAspects set, the unlock check is skipped and every aspect
			// except Fortuna can drop. The draw spans 1 to ASPECT_Max - 1 because the integer
			// upper bound is exclusive.
			while(aspType == Aspect.AspectType.ASPECT_Invalid || aspType == Aspect.AspectType.ASPECT_Max || aspType == Aspect.AspectType.ASPECT_Fortuna)
			{
				aspType = (Aspect.AspectType)UnityEngine.Random.Range(1, (int)Aspect.AspectType.ASPECT_Max);
			}
		}
		else
		{
			// Fortuna is always redrawn and has no case in the switch below, so letting it through
			// would reach the throw. Locked aspects are redrawn as well, and if none is unlocked
			// this loop never exits.
			while(aspType == Aspect.AspectType.ASPECT_Invalid || aspType == Aspect.AspectType.ASPECT_Max || aspType == Aspect.AspectType.ASPECT_Fortuna || !PersistentManager.GetAspectUnlocked(aspType))
			{
				aspType = (Aspect.AspectType)UnityEngine.Random.Range(1, (int)Aspect.AspectType.ASPECT_Max);
			}
		}




		switch(aspType)
		{
			case Aspect.AspectType.ASPECT_Agni:
				{
					return GetAgni(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Balor:
				{
					return GetBalor(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_GranBwa:
				{
					return GetGranBwa(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Hachiman:
				{
					return GetHachiman(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Hermes:
				{
					return GetHermes(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Itzli:
				{
					return GetItzli(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Kali:
				{
					return GetKali(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Kamoho:
				{
					return GetKamoho(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Loki:
				{
					return GetLoki(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Lugh:
				{
					return GetLugh(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Lyssa:
				{
					return GetLyssa(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Osiris:
				{
					return GetOsiris(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Raijin:
				{
					return GetRaijin(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Serket:
				{
					return GetSerket(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Shamash:
				{
					return GetShamash(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Shiva:
				{
					return GetShiva(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Skadi:
				{
					return GetSkadi(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Tiamat:
				{
					return GetTiamat(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Tlaloc:
				{
					return GetTlaloc(a_position, a_forSale, a_forBloodSale);
				}
			case Aspect.AspectType.ASPECT_Zephyrus:
				{
					return GetZephyrus(a_position, a_forSale, a_forBloodSale);
				}
		}
		// Reached by any drawn type without a case above. A new AspectType needs both a getter and
		// a case here.
		throw new System.Exception("Invalid Aspect Type Selected at Loot Manager Get Aspect: " + aspType);
	}

	#endregion

	#region Breaths

	/// <summary>
	/// Gets a random breath.
	/// </summary>
	/// <returns>The breath.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetBreath(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		if (s_breaths == null)
		{
			// LoadAll over Loot/Breaths picks up BreathOfAgni and BreathOfRaijin, which live in
			// that folder, so a random breath can be either of them. BreathOfFortuna sits in Loot
			// itself and is never drawn here.
			s_breaths = Resources.LoadAll<GameObject>("Loot/Breaths");
		}

		Pickup_Breath breath = (GameObject.Instantiate(s_breaths[UnityEngine.Random.Range(0, s_breaths.Length)],
		                                a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Breath>();
		breath.ForSale = a_forSale;
		breath.ForBloodSale = a_forBloodSale;
		breath.AwakeFromContainer();
		return breath;
	}

	/// <summary>
	/// Gets the breath of fortuna.
	/// </summary>
	/// <returns>The breath of fortuna.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetBreathOfFortuna(Vector3 a_position)
	{
		if (s_breathOfFortuna == null)
		{
			// Loaded from the Loot root rather than Loot/Breaths, which keeps it out of the random
			// breath pool.
			s_breathOfFortuna = Resources.Load("Loot/BreathOfFortuna") as GameObject;
		}

		// The fixed breath getters take no sale flags and leave ForSale and ForBloodSale
		// untouched.
		Pickup_Breath breath = (GameObject.Instantiate(s_breathOfFortuna, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Breath>();
		breath.AwakeFromContainer();
		return breath;
	}

	/// <summary>
	/// Gets the breath of agni.
	/// </summary>
	/// <returns>The breath of agni.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetBreathOfAgni(Vector3 a_position)
	{
		if (s_breathOfAgni == null)
		{
			s_breathOfAgni = Resources.Load("Loot/Breaths/BreathOfAgni") as GameObject;
		}

		Pickup_Breath breath = (GameObject.Instantiate(s_breathOfAgni, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Breath>();
		breath.AwakeFromContainer();
		return breath;
	}

	/// <summary>
	/// Gets the breath of raijin.
	/// </summary>
	/// <returns>The breath of raijin.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetBreathOfRaijin(Vector3 a_position)
	{
		if (s_breathOfRaijin == null)
		{
			s_breathOfRaijin = Resources.Load("Loot/Breaths/BreathOfRaijin") as GameObject;
		}

		Pickup_Breath breath = (GameObject.Instantiate(s_breathOfRaijin, a_position, Quaternion.identity) as GameObject).GetComponent<Pickup_Breath>();
		breath.AwakeFromContainer();
		return breath;
	}
	#endregion

	#region ForSale

	/// <summary>
	/// Gets a Unique Spell or Weapon, or a Random Spell based on RNG
	/// Spawns for sale pickups.
	/// Will not spawn sold out pickups, use the for sale variable for that.
	/// </summary>
	/// <returns>The spell.</returns>
	/// <param name="a_currLevel">Level Scaling</param>
	/// <param name="a_position">A position.</param>
	public static Pickup GetShopSpell(int a_currLevel, Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		float chance;

		//Get the chance for the location.

		float gilgameshBuff = 0f;
		// Adds 0.05 on top of the base chance and the unique scaler while Gilgamesh is the astral
		// boss.
		if (StoryManager.GetAstralBoss() == BossType.BOSS_Gilgamesh)
		{
			gilgameshBuff = LootManager.GILGAMESH_UNIQUE_BUFF_CHANCE;
		}

		if (a_forBloodSale)
		{
			// Blood sales use the 0.05 base instead of 0.005. Example with a scaler of 0.01 and
			// the Gilgamesh buff: 0.05 + 0.01 + 0.05 = 0.11 here, against 0.005 + 0.01 + 0.05 =
			// 0.065 for a regular shop.
			chance = LootManager.CHANCE_FOR_UNIQUE_BLOODROOM + PersistentManager.GetUniqueScaler() + gilgameshBuff;
		}
		else
		{
			chance = LootManager.CHANCE_FOR_UNIQUE + PersistentManager.GetUniqueScaler() + gilgameshBuff;
		}

		// The float Random.Range includes both ends, so a total chance of 1 or more always gives a
		// unique.
		if (UnityEngine.Random.Range(0f, 1f) <= chance)
		{
			//Reset the Unique Scaler
			PersistentManager.ResetUniqueScaler();

			// The scaler is reset before the 50/50 split, so any unique resets it whichever kind
			// drops.
			if (DravalixMath.FiftyFifty())
			{
				return GetUniqueSpell(a_position, a_forSale, a_forBloodSale);
			}

			return GetUniqueWeapon(a_position, a_forSale, a_forBloodSale);
		}

		//Increment the unique scaler
		PersistentManager.SetUniqueScaler(UNIQUE_SCALER);

		return GetSpell(Mathf.Min(a_currLevel, 6), a_position, a_forSale, a_forBloodSale);
	}

	/// <summary>
	/// Gets the Key Ring, Full Armored Heart, or a Breath
	/// Spawns for sale pickups.
	/// Will not spawn sold out pickups, use the for sale variable for that.
	/// </summary>
	/// <returns>The shop utility item.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetShopUtilityItem(Vector3 a_position, bool a_forSale = false, bool a_forBloodSale = false)
	{
		// No luck is added to this roll, unlike the tier rolls.
		float chance = UnityEngine.Random.Range(0f, 1f);

		// Cumulative bounds are 0.2 for a key ring and 0.6 for a full armored heart, with a breath
		// above that. A roll of 0.5 gives the armored heart. Column 2 is never read, so the breath
		// takes whatever is left.
		if (chance <= LootManager.s_shopUtilityTable[0])
		{
			return GetKeyRing(a_position, a_forSale, a_forBloodSale);
		}
		else if (chance <= LootManager.s_shopUtilityTable[0] + LootManager.s_shopUtilityTable[1])
		{
			return GetFullArmoredHeart(a_position, a_forSale, a_forBloodSale);
		}
		else
		{
			return GetBreath(a_position, a_forSale, a_forBloodSale);
		}
	}
	#endregion

	#region RoomLoot

	/// <summary>
	/// Gets a Unique Spell or Weapon based on RNG, otherwise Influence, a Breath, a Tier III Stat or a Weapon.
	/// </summary>
	/// <returns>The treasure room loot.</returns>
	/// <param name="a_currLevel">Level Scaling</param>
	/// <param name="a_position">A position.</param>
	public static Pickup GetTreasureRoomLoot(int a_currLevel, Vector3 a_position)
	{
		float gilgameshBuff = 0f;
		// Same Gilgamesh buff as the shop.
		if (StoryManager.GetAstralBoss() == BossType.BOSS_Gilgamesh)
		{
			gilgameshBuff = LootManager.GILGAMESH_UNIQUE_BUFF_CHANCE;
		}

		// Treasure rooms always use CHANCE_FOR_UNIQUE, never the blood-room rate, and their
		// uniques are never for sale. With no scaler and no buff the chance is 0.005.
		if (UnityEngine.Random.Range(0f, 1f) <= LootManager.CHANCE_FOR_UNIQUE + PersistentManager.GetUniqueScaler() + gilgameshBuff)
		{
			//Reset the Unique Scaler
			PersistentManager.ResetUniqueScaler();

			if (DravalixMath.FiftyFifty())
			{
				return GetUniqueSpell(a_position, false, false);
			}
			else
			{
				return GetUniqueWeapon(a_position, false, false);
			}
		}

		//Increment the unique scaler
		PersistentManager.SetUniqueScaler(UNIQUE_SCALER);

		// A fresh roll, separate from the unique roll, made after the scaler call.
		float chance = UnityEngine.Random.Range(0f, 1f);

		// Cumulative bounds are 0.125 for influence, 0.425 for a breath and 0.55 for a stat, with
		// a weapon above that (45%). A roll of 0.5 gives the tier III stat. Column 3 is never
		// read.
		if (chance <= LootManager.s_treasureRoomDropTable[0])
		{
			return GetInfluence(a_position, TREASURE_ROOM_INFLUENCE_AMOUNT);
		}
		else if (chance <= LootManager.s_treasureRoomDropTable[0] + LootManager.s_treasureRoomDropTable[1])
		{
			return GetBreath(a_position, false, false);
		}
		else if (chance <= LootManager.s_treasureRoomDropTable[0] + LootManager.s_treasureRoomDropTable[1] + LootManager.s_treasureRoomDropTable[2])
		{
			// Always tier III whatever the level.
			return GetTierIIIStat(a_position);
		}
		else
		{
			// The level only matters in this branch.
			return GetWeapon(a_currLevel, a_position, false, false);
		}
	}

	/// <summary>
	/// Gets a Key, Heal, Influence, Stat Boost, Armored Heart or Breath.
	/// Spirit effects may turn it into a full heart.
	/// </summary>
	/// <returns>The room loot.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetRoomLoot(Vector3 a_position)
	{
		// The spirit heart roll comes before the table. A hit returns a full heart without
		// touching the table, and a rate of 0 skips the extra roll entirely.
		float spiritHeartRate = GetHeartRateSpiritBuff();
		//Possibly return a full heal
		if(spiritHeartRate > 0f)
		{
			if(UnityEngine.Random.Range(0f, 1f) <= spiritHeartRate)
			{
				return GetFullHeart(a_position, false, false);
			}
		}

		float chance = UnityEngine.Random.Range(0f, 1f);

		//Key
		if (chance <= LootManager.s_roomLootDropTable[0])
		{
			return GetKey(a_position, false, false);
		}
		//Half Heart
		else if (chance <= LootManager.s_roomLootDropTable[0] + LootManager.s_roomLootDropTable[1])
		{
			return GetHalfHeart(a_position, false, false);
		}
		//Full Heart
		else if (chance <= LootManager.s_roomLootDropTable[0] + LootManager.s_roomLootDropTable[1] + LootManager.s_roomLootDropTable[2])
		{
			return GetFullHeart(a_position, false, false);
		}
		//Influence
		else if (chance <= LootManager.s_roomLootDropTable[0] + LootManager.s_roomLootDropTable[1] + LootManager.s_roomLootDropTable[2] + 
		         LootManager.s_roomLootDropTable[3])
		{
			return GetInfluence(a_position, ROOM_LOOT_INFLUENCE_AMOUNT);
		}
		//Stat
		else if (chance <= LootManager.s_roomLootDropTable[0] + LootManager.s_roomLootDropTable[1] + LootManager.s_roomLootDropTable[2] + 
		         LootManager.s_roomLootDropTable[3] + LootManager.s_roomLootDropTable[4])
		{
			// Room loot stats are always tier I.
			return GetTierIStat(a_position);
		}
		//Full Armored Heart
		else if (chance <= LootManager.s_roomLootDropTable[0] + LootManager.s_roomLootDropTable[1] + LootManager.s_roomLootDropTable[2] + 
		         LootManager.s_roomLootDropTable[3] + LootManager.s_roomLootDropTable[4] + LootManager.s_roomLootDropTable[5])
		{
			return GetFullArmoredHeart(a_position, false, false);
		}
		//Breath
		else
		{
			return GetBreath(a_position, false, false);
		}
	}

	/// <summary>
	/// Gets a random pot loot drop based on luck.
	/// Also applies spirit effects.
	/// </summary>
	/// <returns>The pot loot.</returns>
	/// <param name="a_position">A position.</param>
	public static Pickup GetPotLoot(Vector3 a_position)
	{
		//Add luck to this. the more luck we have, the greater chance to drop stuff.
		float luck = 0f;
		// Luck from all players is added straight to the 0.1 drop chance, together with the pot
		// spirit buff. With 0.05 luck and a 0.05 buff a pot drops 20% of the time, and a total of
		// 1 or more makes every pot drop.
		foreach (GameObject plr in GameObject.FindGameObjectsWithTag("Player"))
		{
			Player player = plr.GetComponent<Player>();
			if(player != null)
			{
				luck += player.GetTotalLuck();
			}
		}

		//Determine if we should drop it first. Then see what it is. Apply spirit effects after.
		if (UnityEngine.Random.Range(0f, 1f) <= LootManager.CHANCE_FOR_POT_LOOT + luck + GetPotDropRateSpiritBuff())
		{
			//Possibly return a full heal
			float spiritHeartRate = GetHeartRateSpiritBuff();
			// The heart buff is only rolled once the drop roll has succeeded, so it changes what
			// drops, never whether anything does.
			if(spiritHeartRate > 0f)
			{
				if(UnityEngine.Random.Range(0f, 1f) <= spiritHeartRate)
				{
					return GetFullHeart(a_position, false, false);
				}
			}

			//Otherwise, just drop normal stuff.
			float chance = UnityEngine.Random.Range(0f, 1f);

			// Cumulative bounds are 0.65 for influence and 0.85 for a half heart, with a full
			// heart above that.
			if (chance <= LootManager.s_potDropTable[0])
			{
				// The integer upper bound is exclusive, so the + 1 makes 10 reachable: amounts run
				// from 1 to 10 inclusive.
				int amount = UnityEngine.Random.Range(POT_INFLUENCE_LOW, POT_INFLUENCE_HIGH + 1);

				return GetInfluence(a_position, amount);
			}
			else if (chance <= LootManager.s_potDropTable[0] + LootManager.s_potDropTable[1])
			{
				return GetHalfHeart(a_position, false, false);
			}
			else
			{
				return GetFullHeart(a_position, false, false);
			}
		}

		// No drop returns null, so callers must check for null before using the result.
		return null;
	}

	/// <summary>
	/// Gets the buff towards a full heal from a heart rate buff.
	/// </summary>
	/// <returns>The heart rate spirit buff.</returns>
	static float GetHeartRateSpiritBuff()
	{
		float val = 0f;

		foreach(GameObject p in GameObject.FindGameObjectsWithTag("Player"))
		{
			Player player = p.GetComponent<Player>();
			// Only players with SpiritBuffsEnabled count. Their melee weapon attachments and
			// consumed spirits all add to the sum.
			if(player != null && player.SpiritBuffsEnabled)
			{
				WeaponAttachment[] atts = player.EquippedMeleeWeapon.Attachments.ToArray();
				for(int i = 0; i < atts.Length; ++i)
				{
					val += atts[i].HeartRateBuff();
				}

				Spirit[] spirits = player.ConsumedSpirits.ToArray();
				for(int i = 0; i < spirits.Length; ++i)
				{
					val += spirits[i].Attachment.HeartRateBuff();
				}
			}
		}

		// The sum is compared against a roll in 0..1, so a total of 1 or more always gives a full
		// heart. With no players the result is 0.
		return val;
	}

	/// <summary>
	/// Gets the pot drop rate spirit buff.
	/// The closer to 1f, the greater chance for a pot drop.
	/// </summary>
	/// <returns>The pot drop rate spirit buff.</returns>
	static float GetPotDropRateSpiritBuff()
	{
		float val = 0f;

		foreach(GameObject p in GameObject.FindGameObjectsWithTag("Player"))
		{
			Player player = p.GetComponent<Player>();
			// Summed the same way as the heart rate buff, across every player with spirit buffs
			// enabled.
			if(player != null && player.SpiritBuffsEnabled)
			{
				WeaponAttachment[] atts = player.EquippedMeleeWeapon.Attachments.ToArray();
				for(int i = 0; i < atts.Length; ++i)
				{
					val += atts[i].PotDropRateBuff();
				}

				Spirit[] spirits = player.ConsumedSpirits.ToArray();
				for(int i = 0; i < spirits.Length; ++i)
				{
					val += spirits[i].Attachment.PotDropRateBuff();
				}
			}
		}

		// Added directly to the pot drop chance, so it stacks with luck and the 0.1 base.
		return val;
	}
	#endregion

	public delegate void LoadCallback();

	/// <summary>
	/// Loads the prefabs into memory.
	/// </summary>
	public static IEnumerator LoadPrefabs()
	{
		// Each load is followed by yield return null, so when this runs as a coroutine the loads
		// are spread one per frame instead of stalling a single frame. Once it completes, the
		// getters' null checks find their caches filled.
		s_key = Resources.Load("Loot/Key") as GameObject;
		yield return null;
		s_keyRing = Resources.Load("Loot/KeyRing") as GameObject;
		yield return null;
		s_influence = Resources.Load("Loot/Influence") as GameObject;
		yield return null;

		s_quaterHeart = Resources.Load("Loot/HealthQuarter") as GameObject;
		yield return null;
		s_halfHeart = Resources.Load("Loot/HealthHalf") as GameObject;
		yield return null;
		s_fullHeart = Resources.Load("Loot/Health") as GameObject;
		yield return null;
		s_milk = Resources.Load("Loot/Milk") as GameObject;
		yield return null;

		s_quarterArmoredHeart = Resources.Load("Loot/ArmoredHealthQuarter") as GameObject;
		yield return null;
		s_halfArmoredHeart = Resources.Load("Loot/ArmoredHealthHalf") as GameObject;
		yield return null;
		s_fullArmoredHeart = Resources.Load("Loot/ArmoredHealth") as GameObject;
		yield return null;
		s_maxHeart = Resources.Load("Loot/TierIStats/MaxHealth_TierI") as GameObject;
		yield return null;


		s_uniqueKey = Resources.Load("Loot/UniqueWeapons/TheKey") as GameObject;
		yield return null;
		s_uniqueFortuna = Resources.Load("Loot/UniqueWeapons/SwordOfFortuna") as GameObject;
		yield return null;
		s_uniqueItzli = Resources.Load("Loot/UniqueWeapons/ItzlisHandblade") as GameObject;
		yield return null;
		s_uniqueLinkblade = Resources.Load("Loot/UniqueWeapons/Linkblade") as GameObject;
		yield return null;
		s_uniqueTwig = Resources.Load("Loot/UniqueWeapons/TheTwig") as GameObject;
		yield return null;
		s_uniqueHand = Resources.Load("Loot/UniqueWeapons/HandOfHumbaba") as GameObject;
		yield return null;
		s_uniqueCrystalMace = Resources.Load("Loot/UniqueWeapons/CrystalMace") as GameObject;
		yield return null;
		s_uniqueMightyHeroes = Resources.Load("Loot/UniqueWeapons/AxeOfMightyHeroes") as GameObject;
		yield return null;
		s_uniqueMasher = Resources.Load("Loot/UniqueWeapons/TheMasher") as GameObject;
		yield return null;

		s_uniqueGrenade = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Grenade");
		yield return null;
		s_uniqueBomb = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Bomb");
		yield return null;
		s_uniqueFirePillar = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_FirePillar");
		yield return null;
		s_uniqueLivingSpit = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_LivingSpit");
		yield return null;
		s_uniqueTotgun = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Totgun");
		yield return null;
		s_uniqueTurst = Resources.Load<GameObject>("Loot/UniqueSpells/Spell_Turst");
		yield return null;

		s_spirit = Resources.Load("Loot/Spirit") as GameObject;
		yield return null;

		s_agni = Resources.Load("Loot/Aspects/AgniAspect") as GameObject;
		yield return null;
		s_balor = Resources.Load("Loot/Aspects/BalorAspect") as GameObject;
		yield return null;
		s_fortuna = Resources.Load("Loot/FortunaAspect") as GameObject;
		yield return null;
		s_granBwa = Resources.Load("Loot/Aspects/GranBwaAspect") as GameObject;
		yield return null;
		s_hachiman = Resources.Load("Loot/Aspects/HachimanAspect") as GameObject;
		yield return null;
		s_hermes = Resources.Load("Loot/Aspects/HermesAspect") as GameObject;
		yield return null;
		s_itzli = Resources.Load("Loot/Aspects/ItzliAspect") as GameObject;
		yield return null;
		s_kali = Resources.Load("Loot/Aspects/KaliAspect") as GameObject;
		yield return null;
		s_kamoho = Resources.Load("Loot/Aspects/KamohoAspect") as GameObject;
		yield return null;
		s_loki = Resources.Load("Loot/Aspects/LokiAspect") as GameObject;
		yield return null;
		s_lugh = Resources.Load("Loot/Aspects/LughAspect") as GameObject;
		yield return null;
		s_lyssa = Resources.Load("Loot/Aspects/LyssaAspect") as GameObject;
		yield return null;
		s_osiris = Resources.Load("Loot/Aspects/OsirisAspect") as GameObject;
		yield return null;
		s_raijin = Resources.Load("Loot/Aspects/RaijinAspect") as GameObject;
		yield return null;
		s_serket = Resources.Load("Loot/Aspects/SerketAspect") as GameObject;
		yield return null;
		s_shamash = Resources.Load("Loot/Aspects/ShamashAspect") as GameObject;
		yield return null;
		s_shiva = Resources.Load("Loot/Aspects/ShivaAspect") as GameObject;
		yield return null;
		s_skadi = Resources.Load("Loot/Aspects/SkadiAspect") as GameObject;
		yield return null;
		s_tiamat = Resources.Load("Loot/Aspects/TiamatAspect") as GameObject;
		yield return null;
		s_tlaloc = Resources.Load("Loot/Aspects/TlalocAspect") as GameObject;
		yield return null;
		s_zephyrus = Resources.Load("Loot/Aspects/ZephyrusAspect") as GameObject;
		yield return null;

		s_breathOfFortuna = Resources.Load("Loot/BreathOfFortuna") as GameObject;
		yield return null;

		s_breathOfAgni = Resources.Load("Loot/Breaths/BreathOfAgni") as GameObject;
		yield return null;
		s_breathOfRaijin = Resources.Load("Loot/Breaths/BreathOfRaijin") as GameObject;
		yield return null;

		// Each array load pulls a whole folder in one step, so these frames can take longer than
		// the single loads above.
		s_tierIStats = Resources.LoadAll<GameObject>("Loot/TierIStats");
		yield return null;
		s_tierIIStats = Resources.LoadAll<GameObject>("Loot/TierIIStats");
		yield return null;
		s_tierIIIStats = Resources.LoadAll<GameObject>("Loot/TierIIIStats");
		yield return null;

		s_tierISpells = Resources.LoadAll<GameObject>("Loot/TierISpells");
		yield return null;
		s_tierIISpells = Resources.LoadAll<GameObject>("Loot/TierIISpells");
		yield return null;
		s_tierIIISpells = Resources.LoadAll<GameObject>("Loot/TierIIISpells");
		yield return null;

		s_tierIWeapons = Resources.LoadAll<GameObject>("Loot/TierIWeapons");
		yield return null;
		s_tierIIWeapons = Resources.LoadAll<GameObject>("Loot/TierIIWeapons");
		yield return null;
		s_tierIIIWeapons = Resources.LoadAll<GameObject>("Loot/TierIIIWeapons");
		yield return null;

		s_breaths = Resources.LoadAll<GameObject>("Loot/Breaths");
	}

	/// <summary>
	/// Preloads the pickups so the game doesn't have to load them up again.
	/// </summary>
	public static IEnumerator PreLoadLoot()
	{
		// The cached prefabs are instantiated directly with no null check, so LoadPrefabs must
		// have completed first, because Instantiate rejects a null original. Camera.main must also
		// exist, since it is null without a camera tagged MainCamera. Each copy spawns 50 units
		// along world +Z from the camera position, not along the camera's facing, and is destroyed
		// after 0.01 seconds, one object per frame.
		GameObject ksave = GameObject.Instantiate(s_key, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (ksave, 0.01f);
		yield return null;

		GameObject krsave = GameObject.Instantiate(s_keyRing, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (krsave, 0.01f);
		yield return null;

		GameObject isave = GameObject.Instantiate(s_influence, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (isave, 0.01f);
		yield return null;

		GameObject hsave = GameObject.Instantiate(s_quaterHeart, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (hsave, 0.01f);
		yield return null;
		GameObject hhsave = GameObject.Instantiate(s_halfHeart, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (hhsave, 0.01f);
		yield return null;
		GameObject hfsave = GameObject.Instantiate(s_fullHeart, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (hfsave, 0.01f);
		yield return null;
		GameObject mhsave = GameObject.Instantiate(s_milk, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (mhsave, 0.01f);
		yield return null;

		GameObject arsave = GameObject.Instantiate(s_quarterArmoredHeart, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (arsave, 0.01f);
		yield return null;
		GameObject arhsave = GameObject.Instantiate(s_halfArmoredHeart, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (arhsave, 0.01f);
		yield return null;
		GameObject arfsave = GameObject.Instantiate(s_fullArmoredHeart, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (arfsave, 0.01f);
		yield return null;
		GameObject mxhsave = GameObject.Instantiate(s_maxHeart, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (mxhsave, 0.01f);
		yield return null;

		GameObject uksave = GameObject.Instantiate(s_uniqueKey, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (uksave, 0.01f);
		yield return null;
		GameObject ufsave = GameObject.Instantiate(s_uniqueFortuna, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (ufsave, 0.01f);
		yield return null;
		GameObject uisave = GameObject.Instantiate(s_uniqueItzli, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (uisave, 0.01f);
		yield return null;
		GameObject ulsave = GameObject.Instantiate(s_uniqueLinkblade, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (ulsave, 0.01f);
		yield return null;
		GameObject utsave = GameObject.Instantiate(s_uniqueTwig, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (utsave, 0.01f);
		yield return null;
		GameObject uhsave = GameObject.Instantiate(s_uniqueHand, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (uhsave, 0.01f);
		yield return null;
		GameObject ucmsave = GameObject.Instantiate(s_uniqueCrystalMace, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (ucmsave, 0.01f);
		yield return null;
		GameObject umhsave = GameObject.Instantiate(s_uniqueMightyHeroes, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (umhsave, 0.01f);
		yield return null;
		GameObject umsave = GameObject.Instantiate(s_uniqueMasher, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (umsave, 0.01f);
		yield return null;

		GameObject usgsave = GameObject.Instantiate(s_uniqueGrenade, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (usgsave, 0.01f);
		yield return null;
		GameObject usbsave = GameObject.Instantiate(s_uniqueBomb, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (usbsave, 0.01f);
		yield return null;
		GameObject usfpsave = GameObject.Instantiate(s_uniqueFirePillar, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (usfpsave, 0.01f);
		yield return null;
		GameObject uslssave = GameObject.Instantiate(s_uniqueLivingSpit, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (uslssave, 0.01f);
		yield return null;
		GameObject ustsave = GameObject.Instantiate(s_uniqueTotgun, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (ustsave, 0.01f);
		yield return null;
		GameObject uttsave = GameObject.Instantiate(s_uniqueTurst, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (uttsave, 0.01f);
		yield return null;

		GameObject spsave = GameObject.Instantiate(s_spirit, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (spsave, 0.01f);
		yield return null;

		GameObject asagni = GameObject.Instantiate(s_agni, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asagni, 0.01f);
		yield return null;
		GameObject asbalor = GameObject.Instantiate(s_balor, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asbalor, 0.01f);
		yield return null;
		GameObject asfortuna = GameObject.Instantiate(s_fortuna, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asfortuna, 0.01f);
		yield return null;
		GameObject asgranbwa = GameObject.Instantiate(s_granBwa, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asgranbwa, 0.01f);
		yield return null;
		GameObject ashachiman = GameObject.Instantiate(s_hachiman, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (ashachiman, 0.01f);
		yield return null;
		GameObject ashermes = GameObject.Instantiate(s_hermes, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (ashermes, 0.01f);
		yield return null;
		GameObject asitzli = GameObject.Instantiate(s_itzli, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asitzli, 0.01f);
		yield return null;
		GameObject askali = GameObject.Instantiate(s_kali, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (askali, 0.01f);
		yield return null;
		GameObject askamoho = GameObject.Instantiate(s_kamoho, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (askamoho, 0.01f);
		yield return null;
		GameObject asloki = GameObject.Instantiate(s_loki, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asloki, 0.01f);
		yield return null;
		GameObject aslugh = GameObject.Instantiate(s_lugh, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (aslugh, 0.01f);
		yield return null;
		GameObject aslyssa = GameObject.Instantiate(s_lyssa, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (aslyssa, 0.01f);
		yield return null;
		GameObject asosiris = GameObject.Instantiate(s_osiris, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asosiris, 0.01f);
		yield return null;
		GameObject asraijin = GameObject.Instantiate(s_raijin, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asraijin, 0.01f);
		yield return null;
		GameObject asserket = GameObject.Instantiate(s_serket, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asserket, 0.01f);
		yield return null;
		GameObject asshamash = GameObject.Instantiate(s_shamash, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asshamash, 0.01f);
		yield return null;
		GameObject asshiva = GameObject.Instantiate(s_shiva, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asshiva, 0.01f);
		yield return null;
		GameObject asskadi = GameObject.Instantiate(s_skadi, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (asskadi, 0.01f);
		yield return null;
		GameObject astiamat = GameObject.Instantiate(s_tiamat, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (astiamat, 0.01f);
		yield return null;
		GameObject astlaloc = GameObject.Instantiate(s_tlaloc, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (astlaloc, 0.01f);
		yield return null;
		GameObject aszephyrus = GameObject.Instantiate(s_zephyrus, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (aszephyrus, 0.01f);
		yield return null;

		GameObject abfortsave = GameObject.Instantiate(s_breathOfFortuna, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (abfortsave, 0.01f);
		yield return null;

		GameObject babgsave = GameObject.Instantiate(s_breathOfAgni, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (babgsave, 0.01f);
		yield return null;
		GameObject barjsave = GameObject.Instantiate(s_breathOfRaijin, Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
		GameObject.Destroy (barjsave, 0.01f);
		yield return null;

		// One frame per prefab in each tier array, so the length of this run grows with the size
		// of each folder.
		for(int i = 0; i < s_tierIStats.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIStats[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierIIStats.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIIStats[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierIIIStats.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIIIStats[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierISpells.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierISpells[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierIISpells.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIISpells[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierIIISpells.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIIISpells[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierIWeapons.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIWeapons[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierIIWeapons.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIIWeapons[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		for(int i = 0; i < s_tierIIIWeapons.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_tierIIIWeapons[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}

		// s_breaths includes BreathOfAgni and BreathOfRaijin, so those two get a second instance
		// here after the ones above.
		for(int i = 0; i < s_breaths.Length; ++i)
		{
			GameObject save = GameObject.Instantiate(s_breaths[i], Camera.main.transform.position + Vector3.forward * 50f, Quaternion.identity) as GameObject;
			GameObject.Destroy (save, 0.01f);
			yield return null;
		}
	}
}
