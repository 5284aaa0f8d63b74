/*
 * Defines a MonoBehaviour base class for melee weapons, plus static lookups for weapon types.
 * Awake gathers trail particles, non-particle renderers and the pickup collider from the
 * hierarchy, and it must run before EquipWeapon or UnequipWeapon, which rely on m_parent and
 * m_pickup. Those two calls move the root transform between a character's equip point and the
 * world, switch physics layers, and update the level module's persistent object list. The
 * proficiency getters unlock a bonus by character class or by a spirit attachment, then scale it
 * through GetSpiritProficiencyBuff. The static methods return icons, names and text per type, with
 * icons cached in static fields shared by every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Weapon : MonoBehaviour
{
	/// <summary>
	/// Values are assigned by declaration order, so inserting an entry renumbers every entry after
	/// it.
	/// </summary>
	public enum WeaponType
	{
        TYPE_Invalid,
        TYPE_Generic,
        TYPE_Axe,
        TYPE_Dagger,
        TYPE_Maul,
        TYPE_Spear,
        TYPE_Staff,
        TYPE_Sword,
        TYPE_StarterSword,
        TYPE_StarterSpear,
        TYPE_StarterAxe,
        TYPE_StarterGreatsword,
        TYPE_StarterDagger,
        TYPE_Ghat,
        TYPE_Gil,
        TYPE_Memnon,
        TYPE_Chulainn,
		TYPE_Midas,
        TYPE_Razor,
        TYPE_Mace,
        TYPE_CurvedBlade,
        TYPE_Finger,
        TYPE_HeavyAxe,
        TYPE_Theseus,
        TYPE_NotchedSword,
        TYPE_Hanuman,
        TYPE_Gada,
		TYPE_UniqueStart,
		TYPE_UniqueKey,
		TYPE_UniqueFortuna,
		TYPE_UniqueItzli,
		TYPE_UnlockStart,
		TYPE_UniqueLinkblade,
		TYPE_UniqueTwig,
		TYPE_UniqueHand,
		TYPE_UniqueCrystalMace,
		TYPE_UniqueAxeOfMightyHeroes,
		TYPE_UniqueMasher,
		TYPE_UnlockEnd,
		TYPE_UniqueEnd,
		TYPE_Max
	};

	public enum WeaponSwingType
	{
		TYPE_Invalid,
		TYPE_Heavy,
		TYPE_Light,
		TYPE_Max }

	;

    /// <summary>
    /// Base swing durations used by GetBaseSwingTime, which falls back to the heavy value for any
    /// swing type that is not TYPE_Light.
    /// </summary>
    public const float HEAVY_WEAPON_SWING_TIME = 0.1f;
    public const float LIGHT_WEAPON_SWING_TIME = 0.15f;
    public const float HEAVY_WEAPON_POWER_SWING_TIME = 0.15f;
    public const float LIGHT_WEAPON_POWER_SWING_TIME = 0.15f;
    public const float BASE_CHARGE_RATE = 0.5f;
    public const float BASE_CHARGE_AMOUNT = 0.5f;
	public const int MIN_COMBO_FINISH_KNOCKBACK_FORCE = 25;

	/// <summary>
	/// Replaces m_range in Awake for every weapon type except TYPE_Generic and TYPE_Staff.
	/// </summary>
	protected const float WEAPON_RANGE = 7.5f;
	/// <summary>
	/// Bleed tuning passed to PoisonDOT: ticks every 0.2 s for 2 s, which is 10 ticks;
	/// GetTotalBleedingDamage multiplies by the matching 10. NOTCHED_SWORD_DOT_RATE is also the
	/// base loot chance in GetChanceToDropLoot.
	/// </summary>
	protected const float TOTAL_NOTCHED_SWORD_DOT_TIME = 2.0f;
	protected const float NOTCHED_SWORD_DOT_RATE = 0.2f;

	/// <summary>
	/// Inspector-tuned combat stats that the read-only properties below expose; m_range may be
	/// overwritten in Awake.
	/// </summary>
	public int m_damage = 1;
	public int m_staggerDamage = 1;
	public float m_range = 1;
	public int m_launchFactor = 1;
	public float m_windUpTime = 1.0f;
	public float m_swingTime = 1.0f;
	public float m_followUpTime = 1.0f;
	public float m_mandatoryRecoveryTime = 0.2f;
	public float m_interuptRecoveryTime = 0.2f;
	public float m_comboFinishRecoverTime = 1.0f;
	public int m_maxComboSwings = 1;
    public WeaponType m_weaponType;
    public WeaponSwingType m_weaponSwingType;
	/// <summary>
	/// Filled lazily by GetWeaponIcon; it stays null for types that method does not list, so those
	/// calls keep returning null.
	/// </summary>
	protected Texture2D m_weaponIcon = null;
	/// <summary>
	/// One entry per child of "Trail_Socket", built in Awake with emission off;
	/// EnableParticleTrailEmission and EquipWeapon iterate it.
	/// </summary>
	protected List<ParticleSystem> m_weaponParticles;
	/// <summary>
	/// Created before GiveAttachment runs so overrides can add to it; ForceProficency and
	/// GetSpiritProficiencyBuff read it.
	/// </summary>
	protected List<WeaponAttachment> m_attachments;
	/// <summary>
	/// m_pickup, m_pickupRotation and m_parent are set only when the parent has a "PickupCollider"
	/// child, yet EquipWeapon and UnequipWeapon dereference m_pickup and m_parent.
	/// </summary>
	protected GameObject m_pickup;
	protected Quaternion m_pickupRotation;
    protected Transform m_parent;
	/// <summary>
	/// Weapon renderers minus trail particle renderers; EquipWeapon adds them to
	/// Player.PlayerRenderers and UnequipWeapon removes them.
	/// </summary>
	protected List<Renderer> m_weaponRenderers;

	/// <summary>
	/// Name pool for the Fortuna text. s_fortunaName is picked once and then shared by
	/// GetWeaponDecription and GetFlavor, so both show the same name until the static is reset.
	/// </summary>
	private static readonly string[] s_fortunaNames = new string[]{ "Brindle", "Tamsin", "Corvell", "Quillon", "Haverlo", "Penwick", "Lyris", "Ostrel", "Jorvik", "Faelan" };
	private static string s_fortunaName = null;
	/// <summary>
	/// Per-type icon caches for the static GetIcon, loaded on first request.
	/// </summary>
	private static Texture2D s_razorIcon, s_notchedSwordIcon, s_heavyAxeIcon, s_curvedBladeIcon, s_maceIcon, s_fingerIcon, s_gadaIcon, s_keySwordIcon, s_swordOfFortunaIcon, s_itzlisHandbladeIcon, s_linkbladeIcon, s_theTwigIcon, s_handOfHumbabaIcon, s_crystalMaceIcon, s_axeOfMightyHeroesIcon, s_theMasherIcon;

	protected virtual void Awake()
	{
		// Example: a TYPE_Staff keeps its inspector m_range, while a TYPE_Sword gets 7.5 whatever
		// the inspector says.
		if( m_weaponType != WeaponType.TYPE_Generic && m_weaponType != WeaponType.TYPE_Staff )
		{
			m_range = WEAPON_RANGE;
		}

        m_weaponParticles = new List<ParticleSystem>();

		m_attachments = new List<WeaponAttachment>();
		// Reads transform.parent, so a weapon with no parent throws a NullReferenceException here.
		if( transform.parent.FindChild( "PickupCollider" ) != null )
		{
			m_pickup = transform.parent.FindChild( "PickupCollider" ).gameObject;
			// Saves the weapon's world rotation at spawn; UnequipWeapon reapplies it to m_parent
			// so a dropped weapon lies the way it spawned.
			m_pickupRotation = transform.rotation;

			// The whole prefab root is what gets reparented on equip and unequip, not this
			// transform.
			m_parent = transform.root;
		}
		// Subclass hook that runs after m_attachments exists; the base version adds nothing.
		GiveAttachment();

		if (transform.FindChild ("Trail_Socket") != null)
		{
			// Index i lines up with the list only because m_weaponParticles was empty before this
			// loop.
			for( int i = 0; i < transform.FindChild( "Trail_Socket" ).childCount; ++i )
			{
				m_weaponParticles.Add(transform.FindChild("Trail_Socket").GetChild(i).particleSystem);
				m_weaponParticles[i].enableEmission = false;
			}
		}
		m_weaponRenderers = new List<Renderer>();
		// Comparing each renderer's ParticleSystem against the trail list keeps trail renderers
		// out of m_weaponRenderers.
		foreach( Renderer rend in transform.GetComponentsInChildren<Renderer>() )
		{
			//Add renderes that are not particle systems.
			if( !m_weaponParticles.Contains(rend.transform.particleSystem) )
			{
				m_weaponRenderers.Add(rend);
			}
		}
	}

	protected virtual void GiveAttachment()
	{
	}

	public virtual void EquipWeapon( Character a_character, bool a_updatePersistentList = true )
	{
        // Pass a_updatePersistentList = false to skip the module bookkeeping; when it runs it
        // passes false, while UnequipWeapon passes true.
        if (a_updatePersistentList && GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule != null)
        {
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.UpdatePersistentObjectList(m_parent.gameObject, false);
        }

		if (m_weaponParticles != null)
		{
			// Only players retexture the trails with their ParticleTexture and hand over
			// renderers; UnequipWeapon undoes the renderer part.
			if( a_character is Player )
			{
				for (int i = 0; i < m_weaponParticles.Count; i++)
				{
					m_weaponParticles[i].gameObject.renderer.material.SetTexture("_MainTex", (a_character as Player).ParticleTexture );
				}
				(a_character as Player).PlayerRenderers.AddRange(m_weaponRenderers);
			}
		}

        // GetComponentsInChildren includes m_parent itself, so the root's layer changes too.
        foreach(Transform trans in m_parent.GetComponentsInChildren<Transform>())
        {
            if (a_character is Player)
            {
                // PlayerNum 1 maps to PlayerOne; any other number, including 0, maps to PlayerTwo.
                if ((a_character as Player).PlayerNum == 1)
                {
                    trans.gameObject.layer = Layer.PlayerOne;
                }
                else
                {
                    trans.gameObject.layer = Layer.PlayerTwo;
                }
            }
            // Midas holders get a gold tint of (1, 215/255 ≈ 0.843, 0) on every renderer, with a
            // darker outline of about (0.557, 0.49, 0.11).
            if (a_character != null && a_character is Midas && trans.renderer != null)
            {
                trans.renderer.material.SetColor("_Color", new Color(1, 215f / 255f, 0));
                trans.renderer.material.SetColor("_PrimaryColor", new Color(1, 215f / 255f, 0));
                trans.renderer.material.SetColor("_SecondColor", new Color(1, 215f / 255f, 0));
                trans.renderer.material.SetColor("_OutlineColor", new Color(142f / 255f, 125f / 255f, 28f / 255f));
            }
        }

        // Lines from here dereference a_character with no null check, so a null character throws
        // even though the branch above tests for null.
        m_pickup.SetActive(false);
        // Reparenting and then zeroing the local pose snaps the whole prefab onto the equip point.
        m_parent.parent = a_character.m_weaponEquipPoint;
        m_parent.localPosition = Vector3.zero;
        m_parent.localRotation = Quaternion.identity;

        a_character.EquippedMeleeWeapon = this;
    }

    public virtual void UnequipWeapon()
    {
        // Must run before m_parent is detached below: while equipped, transform.root is the
        // holder's root, afterwards it would be m_parent.
        Player player = transform.root.GetComponent<Player>();
        if( player != null)
        {
            for (int i = 0; i < m_weaponRenderers.Count; i++)
            {
                player.PlayerRenderers.Remove(m_weaponRenderers[i]);
                // Forces each renderer back on after removing it from the player's list, so the
                // dropped weapon's visibility no longer follows the player.
                m_weaponRenderers[i].enabled = true;
            }
        }

        // Only the rotation is reset; the world position is kept, so the weapon stays where it was
        // dropped.
        m_parent.parent = null;
        m_parent.localRotation = m_pickupRotation;

        m_pickup.SetActive(true);
        // Re-enables the pickup so the weapon can be collected again.
        m_pickup.GetComponent<Pickup>().AwakeFromContainer();

        foreach (Transform trans in m_parent.GetComponentsInChildren<Transform>())
        {
            // Every transform in the prefab moves from its player layer to Loot.
            trans.gameObject.layer = Layer.Loot;
        }

        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.UpdatePersistentObjectList(m_parent.gameObject, true);

		EnableParticleTrailEmission( false );
    }

	/// <summary>
	/// Walks all trail systems; order has no effect. Requires Awake to have built the list.
	/// </summary>
	public void EnableParticleTrailEmission( bool a_enable )
	{
		for( int i = m_weaponParticles.Count - 1; i >= 0; --i )
		{
			m_weaponParticles[i].enableEmission = a_enable;
		}
	}

	/// <summary>
	/// Returns a Localize.String key per type; any type not listed, including the starter types and
	/// most unique types, falls back to "Generic".
	/// </summary>
	public virtual string GetWeaponName()
	{
		switch( m_weaponType )
		{
		case WeaponType.TYPE_HeavyAxe:
			return Localize.String("重斧");
		case WeaponType.TYPE_Hanuman:
			return Localize.String("哈努曼神棍");
		case WeaponType.TYPE_Gada:
			return Localize.String("Gada");
		case WeaponType.TYPE_Theseus:
			return Localize.String("提修斯的锯齿剑");
		case WeaponType.TYPE_NotchedSword:
			return Localize.String("锯齿剑");
		case WeaponType.TYPE_Ghat:
			return Localize.String("加特的仪式权杖");
		case WeaponType.TYPE_Gil:
			return Localize.String("吉尔伽美什的斧头");
		case WeaponType.TYPE_Memnon:
			return Localize.String("门农的剃刀");
		case WeaponType.TYPE_Chulainn:
			return Localize.String("库夫林的剑");
		case WeaponType.TYPE_Midas:
			return Localize.String("迈达斯之手");
		case WeaponType.TYPE_Razor:
			return Localize.String("Razor");
		case WeaponType.TYPE_CurvedBlade:
			return Localize.String("弯刀");
		case WeaponType.TYPE_Mace:
			return Localize.String("Mace");
		case WeaponType.TYPE_Finger:
			return Localize.String("Hand");
		case WeaponType.TYPE_Staff:
			return Localize.String("Staff");
		case WeaponType.TYPE_Sword:
			return Localize.String("Longsword");
        case WeaponType.TYPE_UniqueMasher:
            return Localize.String("捣碎器");
		default:
			return Localize.String("Generic");
		}
	}

	/// <summary>
	/// Not virtual, unlike GetWeaponName. Types not listed fall back to the "Da Generic" key.
	/// </summary>
	public string GetWeaponDecription()
	{
		switch ( m_weaponType )
		{
        case WeaponType.TYPE_Hanuman:
            return Localize.String("“罗摩”雕刻在手柄上。");
        case WeaponType.TYPE_Gada:
            return Localize.String("权杖似乎要引你去战斗…");
		case WeaponType.TYPE_HeavyAxe:
            return Localize.String("用右手攻击这把斧头能造成巨大伤害。");
		case WeaponType.TYPE_NotchedSword:
            return Localize.String("这把剑带有锯齿，看起来很难砍东西。");
		case WeaponType.TYPE_Theseus:
            return Localize.String("这把剑足以杀死野兽。");
        case WeaponType.TYPE_Gil:
            return Localize.String("看起来它砍了大量的树。");
        case WeaponType.TYPE_Memnon:
            return Localize.String("总是跟随门农身边。");
		case WeaponType.TYPE_Chulainn:
            return Localize.String("唯一比刀锋更可怕的是它的持用者。");
		case WeaponType.TYPE_Ghat:
            return Localize.String("加特权杖有助于集中力量，可以攻击敌人减轻压力。");
		case WeaponType.TYPE_Midas:
            return Localize.String("这并不是迈达斯之手，但在某种程度上附在某个人上。");
		case WeaponType.TYPE_CurvedBlade:
            return Localize.String("弯刀不适合挥砍但是攻守戒备。");
		case WeaponType.TYPE_Mace:
            return Localize.String("虽然像是个装饰，这把权杖还是很重。");
		case WeaponType.TYPE_Razor:
            return Localize.String("在天才手中，一把普通的剑也能威力无穷。");
		case WeaponType.TYPE_Finger:
            return Localize.String("当你使用这样的武器，人们会关注你。");
		case WeaponType.TYPE_Staff:
            return Localize.String("有个东西。");
        case WeaponType.TYPE_UniqueMasher:
            return Localize.String("残暴之巅。");
		case WeaponType.TYPE_UniqueItzli:
            return Localize.String("这把古代兵器似乎直接吸收鲜血。");
		case WeaponType.TYPE_UniqueFortuna:

			// Lazy pick from the shared pool with Random.Range (upper bound exclusive), so every
			// index 0..Length-1 is reachable.
			if (s_fortunaName == null)
			{
				s_fortunaName = s_fortunaNames[UnityEngine.Random.Range(0, s_fortunaNames.Length)];
			}
            return string.Format(Localize.String("刀锋上刻着名字 {0}"), s_fortunaName);

		case WeaponType.TYPE_UniqueHand:
            return Localize.String("这把巨型权杖似乎吸收你身体所有的热量。");
		case WeaponType.TYPE_UniqueKey:
            return Localize.String("完全释放你内心的兽性。");
        case WeaponType.TYPE_UniqueLinkblade:
            return Localize.String("独自前往很危险…");
		case WeaponType.TYPE_UniqueTwig:
            return Localize.String("虽然它看起来散发这恐怖力量但是恐怕不适合防御。");
        case WeaponType.TYPE_UniqueAxeOfMightyHeroes:
            return Localize.String("这把斧头是沙玛什赐予吉尔伽美什的，用来砍下怪物哈瓦瓦的头。");
		case WeaponType.TYPE_UniqueCrystalMace:
            return Localize.String("一旦捡起这把权杖，皮肤周围的晶体会形成铠甲。");
		default:
            return Localize.String("Da Generic");
		}
	}

	/// <summary>
	/// Each case pairs a hero weapon with its regular counterpart and shows the bonus only when it
	/// is positive; a zero or negative value (the -0.01 fallbacks) breaks out to string.Empty.
	/// Types without a case get a placeholder key.
	/// </summary>
	public virtual string GetWeaponProficiency( Character a_character )
	{
		switch ( m_weaponType )
		{
		case WeaponType.TYPE_Memnon:
		case WeaponType.TYPE_Razor:
			if (GetOnHitBoost( a_character ) > 0 ) 
			{
				// Fractions are shown as percents: a proficient Memnon with no OfTheMaster gets
				// 0.02, shown as about "+ 2".
				return "+ " + (GetOnHitBoost( a_character ) * 100.0f) + Localize.String("%几率获得祝福击打效果");
			}
			break;
		
		case WeaponType.TYPE_Gil:
		case WeaponType.TYPE_HeavyAxe:
			if( GetCritChance( a_character ) > 0 )
			{
				return "+ " + (GetCritChance( a_character ) * 100.0f) + Localize.String("%几率获得必杀");
			}
			break;

		case WeaponType.TYPE_Ghat:
		case WeaponType.TYPE_Mace:
			if( GetSpellCostReduction( a_character ) > 0 )
			{
				return "+ " + (GetSpellCostReduction( a_character )* 100.0f) + Localize.String("减少 %的法术消耗");
			}
			break;

		case WeaponType.TYPE_Chulainn:
		case WeaponType.TYPE_CurvedBlade:
			if( GetChanceToAutoParry( a_character ) > 0 )
			{
				return "+ " + (GetChanceToAutoParry( a_character ) * 100.0f) + Localize.String("%几率招架攻击");
			}
			break;

		case WeaponType.TYPE_Midas:
		case WeaponType.TYPE_Finger:
			if( GetChanceToDropLoot( a_character ) > 0 )
			{
				return "+ " + (GetChanceToDropLoot( a_character ) * 100.0f) + Localize.String("%几率敌人死亡掉落星币");
			}
			break;

		case WeaponType.TYPE_Hanuman:
		case WeaponType.TYPE_Gada:
			if( GetMagnetRangeBoost( a_character ) > 0 )
			{
				// Magnet range and bleed are integers and are printed without the ×100 scaling.
				return "+ " + GetMagnetRangeBoost( a_character ) + Localize.String("武器闪烁范围");
			}
			break;

		case WeaponType.TYPE_Theseus:
		case WeaponType.TYPE_NotchedSword:
			if( GetDOTDamage( a_character ) > 0 )
			{
				// Tests GetDOTDamage but prints the total over all ticks: a DOT of 1 shows "+ 10".
				return "+ " + GetTotalBleedingDamage( a_character ) + Localize.String("武器出血伤害");
			}
			break;

		default:
			return "需要能力描述";
		}
		return string.Empty;
	}

	/// <summary>
	/// With the default 0.2 recovery, light gives 0.15 + 0.2 = 0.35 and heavy gives 0.1 + 0.2 =
	/// 0.3; TYPE_Invalid takes the heavy branch.
	/// </summary>
	public float GetBaseSwingTime()
	{
		if (m_weaponSwingType == WeaponSwingType.TYPE_Light)
		{
			return LIGHT_WEAPON_SWING_TIME + m_mandatoryRecoveryTime;
		}
		else
		{
			return HEAVY_WEAPON_SWING_TIME + m_mandatoryRecoveryTime;
		}
	}

	/// <summary>
	/// Only the seven hero types load a portrait; the result is cached in m_weaponIcon after a
	/// successful load.
	/// </summary>
	public virtual Texture2D GetWeaponIcon()
	{
		if( m_weaponIcon == null)
		{
			switch( m_weaponType )
			{
			case WeaponType.TYPE_Chulainn:
				m_weaponIcon = Resources.Load( "WeaponIcons/Chulainn_Portrait_T1" ) as Texture2D;
				break;
			case WeaponType.TYPE_Ghat:
				m_weaponIcon = Resources.Load( "WeaponIcons/Ghat_Portrait_T1" ) as Texture2D;
				break;
			case WeaponType.TYPE_Hanuman:
				m_weaponIcon = Resources.Load( "WeaponIcons/Hanuman_Portrait_T1" ) as Texture2D;
				break;
			case WeaponType.TYPE_Memnon:
				m_weaponIcon = Resources.Load( "WeaponIcons/Memnon_Portrait_T1" ) as Texture2D;
				break;
			case WeaponType.TYPE_Midas:
				m_weaponIcon = Resources.Load( "WeaponIcons/Midas_Portrait_T1" ) as Texture2D;
				break;
			case WeaponType.TYPE_Theseus:
				m_weaponIcon = Resources.Load( "WeaponIcons/Theseus_Portrait_T1" ) as Texture2D;
				break;
			case WeaponType.TYPE_Gil:
				m_weaponIcon = Resources.Load( "WeaponIcons/Gilgamesh_Portrait_T1" ) as Texture2D;
				break;
			default:
				break;
			}
		}
		return m_weaponIcon;
	}

	public virtual Color GetWeaponColor()
	{
    	// A fixed RGB of about (0.173, 0.451, 0.075) for every weapon unless a subclass overrides
    	// it.
    	return new Color(0.173f,0.451f,0.075f);
	}

	public Weapon.WeaponType Type			{ get { return m_weaponType; } }
	public Weapon.WeaponSwingType Swing		{ get { return m_weaponSwingType; } }

	public int Damage						{ get { return m_damage; } }
	public int StaggerDamage 				{ get { return m_staggerDamage; } }
	public float Range						{ get { return m_range; } }
	public int LaunchFactor					{ get { return m_launchFactor; } }
	public float WindUpTime					{ get { return m_windUpTime; } }
	public float SwingTime					{ get { return m_swingTime; } }
	public float FollowUpTime				{ get { return m_followUpTime; } }
	public float MandatoryRecoveryTime { 	get { return m_mandatoryRecoveryTime; } }
	public float InteruptRecoveryTime { 	get { return m_interuptRecoveryTime; } }
	public float ComboFinishRecoverTime { 	get { return m_comboFinishRecoverTime; } }
	public int MaxComboSwings				{ get { return m_maxComboSwings; } }
	public List<WeaponAttachment> Attachments { get { return m_attachments; } }
	public List<ParticleSystem> ParticleTrail { get{ return m_weaponParticles; } }

	public virtual int GetWeaponDamageBoost()
	{
		return 0;
	}

	/// <summary>
	/// Each proficiency getter below unlocks its bonus either through ForceProficency, for any
	/// weapon type, or when the weapon type matches and the holder is that hero or Hanuman. The
	/// spirit buff depends on the weapon type, so a forced TYPE_Sword adds nothing to the base.
	/// Example: Memnon with two OfTheMaster attachments gives 0.02 + 0.02 × 2 = 0.06.
	/// </summary>
	public virtual float GetOnHitBoost( Character a_character )
	{
		if( ForceProficency(a_character) || ( m_weaponType == WeaponType.TYPE_Memnon && a_character != null && (a_character is Memnon || a_character is Hanuman)))
		{
			return 0.02f + GetSpiritProficiencyBuff( a_character );
		}
		return 0.0f;
	}

	public virtual float GetCritChance( Character a_character )
	{
		if(  ForceProficency(a_character) || ( m_weaponType == WeaponType.TYPE_Gil && a_character != null && (a_character is Gilgamesh || a_character is Hanuman)))
		{
			return 0.03f + GetSpiritProficiencyBuff( a_character );
		}
		// Returns -0.01 rather than 0 when not proficient; GetWeaponProficiency then shows nothing
		// because it only shows values above zero.
		return -0.01f;
	}

	public virtual float GetSpellCostReduction( Character a_character )
	{
		if(  ForceProficency(a_character) || ( m_weaponType == WeaponType.TYPE_Ghat && a_character != null && (a_character is Ghat || a_character is Hanuman)))
		{
			// Base is HEAVY_WEAPON_SWING_TIME (0.1) plus 0.05 per OfTheMaster, so one gives 0.15.
			return HEAVY_WEAPON_SWING_TIME + GetSpiritProficiencyBuff( a_character );
		}
		return 0.0f;
	}

	public virtual float GetChanceToAutoParry( Character a_character )
	{
		if(  ForceProficency(a_character) || ( m_weaponType == WeaponType.TYPE_Chulainn && a_character != null  && (a_character is Chulainn || a_character is Hanuman)))
		{
			return 0.05f + GetSpiritProficiencyBuff( a_character );
		}
		// 0.05 + 0.02 per OfTheMaster when proficient, and -0.01 otherwise.
		return -0.01f;
	}

	public virtual float GetChanceToDropLoot( Character a_character )
	{
		if(  ForceProficency(a_character) || ( m_weaponType == WeaponType.TYPE_Midas && a_character != null  && (a_character is Midas || a_character is Hanuman)))
		{
			// Base is NOTCHED_SWORD_DOT_RATE (0.2) plus 0.05 per OfTheMaster: two give 0.3.
			return NOTCHED_SWORD_DOT_RATE + GetSpiritProficiencyBuff( a_character );
		}
		return 0.0f;
	}

	public virtual int GetMagnetRangeBoost( Character a_character )
	{
		// Unlike the other getters, only a Hanuman holder qualifies here without forced
		// proficiency. CeilToInt(5 + 5n): one OfTheMaster gives 10.
		if(  ForceProficency(a_character) || ( m_weaponType == WeaponType.TYPE_Hanuman && a_character != null  && (a_character is Hanuman)))
		{
			return Mathf.CeilToInt( 5 + GetSpiritProficiencyBuff( a_character ));
		}
		return 0;
	}

	protected virtual int GetDOTDamage( Character a_character )
	{
		if(  ForceProficency(a_character) || ( m_weaponType == WeaponType.TYPE_Theseus && a_character != null && (a_character is Theseus || a_character is Hanuman)))
		{
			// CeilToInt(1 + n) damage per tick, so 1 with no OfTheMaster and 3 with two.
			return Mathf.CeilToInt( 1 + GetSpiritProficiencyBuff( a_character ));
		}
		return 0;
	}

	private int GetTotalBleedingDamage( Character a_character )
	{
		// RoundToInt(10) is 10, matching the 2 s duration at a 0.2 s tick rate: DOT 3 gives 30.
		return GetDOTDamage(a_character) * Mathf.RoundToInt(10);
	}
	
	public void MakeEnemyBleed( Character a_owner, Character a_targetCharacater )
	{
		// Requires a positive DOT and that FactionManager.IsEnemy holds, so allies take no bleed.
		if( GetDOTDamage( a_owner ) > 0 && FactionManager.IsEnemy(a_owner, a_targetCharacater))
		{
			// Adds a new PoisonDOT component on every qualifying call, so repeated hits stack
			// separate bleeds.
			var poisonDOT = a_targetCharacater.gameObject.AddComponent<PoisonDOT>();
			poisonDOT.Initialize( a_targetCharacater, NOTCHED_SWORD_DOT_RATE, GetDOTDamage(a_owner), TOTAL_NOTCHED_SWORD_DOT_TIME );
		}
	}

	/// <summary>
	/// Counts OfTheMaster attachments on the weapon and on every consumed spirit, then multiplies
	/// by a per-type step; a null character gives 0. Example: a Ghat weapon with one attachment on
	/// the weapon and one in consumed spirits gives 0.05 × 2 = 0.1.
	/// </summary>
	protected float GetSpiritProficiencyBuff( Character a_character )
	{
		int OTMCount = 0;
		if( a_character != null )
		{
			foreach( WeaponAttachment att in m_attachments )
			{
				if( att is OfTheMaster )
				{
					++OTMCount;
				}
			}

			foreach( Spirit s in a_character.ConsumedSpirits )
			{
				if( s.Attachment is OfTheMaster )
				{
					++OTMCount;
				}
			}
		}
		float buff = 0;
		switch( m_weaponType )
		{
		case WeaponType.TYPE_Memnon:
		case WeaponType.TYPE_Razor:
			buff = 0.02f;
			break;

		case WeaponType.TYPE_Gil:
		case WeaponType.TYPE_HeavyAxe:
			buff = 0.02f;
			break;

		case WeaponType.TYPE_Ghat:
		case WeaponType.TYPE_Mace:
			buff = 0.05f;
			break;
			
		case WeaponType.TYPE_Chulainn:
		case WeaponType.TYPE_CurvedBlade:
			buff = 0.02f;
			break;
			
		case WeaponType.TYPE_Midas:
		case WeaponType.TYPE_Finger:
			buff = 0.05f;
			break;

		case WeaponType.TYPE_Hanuman:
		case WeaponType.TYPE_Gada:
			// The step is in the units of the stat it feeds: range points here, whole bleed damage
			// for the Theseus pair, and fractions elsewhere.
			buff = 5f;
			break;
			
		case WeaponType.TYPE_Theseus:
		case WeaponType.TYPE_NotchedSword:
			buff = 1f;
			break;
			
		default:
			break;
		}

		return buff * OTMCount;
	}

	/// <summary>
	/// Overridable hooks that the base leaves empty or returning zero, so a weapon without
	/// overrides adds no effect here.
	/// </summary>
	public virtual void WeaponSwung( Character a_character )
	{

	}

	public virtual void WeaponHit( Character a_owner, Character a_hitCharacter )
	{
	}

	public virtual void PotBroken()
	{}

	public virtual int GetSpellDamageModifier( int a_baseDamage )
	{
		return 0;
	}

	public virtual int GetLuckBoost()
	{
		return 0;
	}

	public virtual float EventRoomChanceModifier()
	{
		return 0;
	}

	public virtual void AdjustHealth( Character a_character )
	{
	}

	/// <summary>
	/// True when spirit buffs are enabled and any weapon attachment, or else any consumed spirit's
	/// attachment, reports GiveWeaponProficiency; the first match ends the search.
	/// </summary>
	protected bool ForceProficency( Character a_character )
	{
		bool spiritUnlocked = false;
		if( a_character != null && a_character.SpiritBuffsEnabled)
		{
			//Check if the player has unlocked the proper spirit attachment
			foreach( WeaponAttachment att in m_attachments )
			{
				if( att.GiveWeaponProficiency() )
				{
					spiritUnlocked = true;
					break;
				}
			}
			
			if( !spiritUnlocked )
			{
				//Check consumed spirits
				foreach( Spirit s in a_character.ConsumedSpirits)
				{
					if( s.Attachment.GiveWeaponProficiency() )
					{
						spiritUnlocked = true;
						break;
					}
				}
			}
		}
		return spiritUnlocked;
	}

	/// <summary>
	/// By ref so overrides can change incoming damage; the base leaves it unchanged.
	/// </summary>
	public virtual void OnDamaged( ref int a_damageAmount )
	{}
#region Static methods
	/// <summary>
	/// Covers the seven regular counterparts, which reuse hero portrait paths (Razor loads
	/// Memnon's), and nine unique types. Any other type, the hero types included, throws
	/// System.Exception with the type in its message.
	/// </summary>
	public static Texture2D GetIcon( WeaponType a_type )
	{
		switch (a_type)
		{
		case WeaponType.TYPE_Razor:
			if (s_razorIcon == null)
				s_razorIcon = Resources.Load<Texture2D>( "WeaponIcons/Memnon_Portrait_T1" );
			return s_razorIcon;
		case WeaponType.TYPE_NotchedSword:
			if (s_notchedSwordIcon == null)
				s_notchedSwordIcon = Resources.Load<Texture2D>( "WeaponIcons/Theseus_Portrait_T1" );
			return s_notchedSwordIcon;
		case WeaponType.TYPE_HeavyAxe:
			if (s_heavyAxeIcon == null)
				s_heavyAxeIcon = Resources.Load<Texture2D>( "WeaponIcons/Gilgamesh_Portrait_T1" );
			return s_heavyAxeIcon;
		case WeaponType.TYPE_CurvedBlade:
			if (s_curvedBladeIcon == null)
				s_curvedBladeIcon = Resources.Load<Texture2D>( "WeaponIcons/Chulainn_Portrait_T1" );
			return s_curvedBladeIcon;
		case WeaponType.TYPE_Mace:
			if (s_maceIcon == null)
				s_maceIcon = Resources.Load<Texture2D>( "WeaponIcons/Ghat_Portrait_T1" );
			return s_maceIcon;
		case WeaponType.TYPE_Finger:
			if (s_fingerIcon == null)
				s_fingerIcon = Resources.Load<Texture2D>( "WeaponIcons/Midas_Portrait_T1" );
			return s_fingerIcon;
		case WeaponType.TYPE_Gada:
			if (s_gadaIcon == null)
				s_gadaIcon = Resources.Load<Texture2D>( "WeaponIcons/Hanuman_Portrait_T1" );
			return s_gadaIcon;
		case WeaponType.TYPE_UniqueKey:
			if (s_keySwordIcon == null)
				s_keySwordIcon = Resources.Load<Texture2D>( "WeaponIcons/TheKey_Portrait_T4" );
			return s_keySwordIcon;
		case WeaponType.TYPE_UniqueFortuna:
			if (s_swordOfFortunaIcon == null)
				s_swordOfFortunaIcon = Resources.Load<Texture2D>( "WeaponIcons/SwordOfFortuna_Portrait_T4" );
			return s_swordOfFortunaIcon;
		case WeaponType.TYPE_UniqueItzli:
			if (s_itzlisHandbladeIcon == null)
				s_itzlisHandbladeIcon = Resources.Load<Texture2D>( "WeaponIcons/AztecDagger_Portrait_T4" );
			return s_itzlisHandbladeIcon;
		case WeaponType.TYPE_UniqueLinkblade:
			if (s_linkbladeIcon == null)
				s_linkbladeIcon = Resources.Load<Texture2D>( "WeaponIcons/LaserSword_Portrait_T4" );
			return s_linkbladeIcon;
		case WeaponType.TYPE_UniqueTwig:
			if (s_theTwigIcon == null)
				s_theTwigIcon = Resources.Load<Texture2D>( "WeaponIcons/TheTwig_Portrait_T4" );
			return s_theTwigIcon;
		case WeaponType.TYPE_UniqueHand:
			if (s_handOfHumbabaIcon == null)
				s_handOfHumbabaIcon = Resources.Load<Texture2D>( "WeaponIcons/AscendantsHand_Portrait_T4" );
			return s_handOfHumbabaIcon;
		case WeaponType.TYPE_UniqueCrystalMace:
			if (s_crystalMaceIcon == null)
				s_crystalMaceIcon = Resources.Load<Texture2D>( "WeaponIcons/CrystalMace_Portrait_T4" );
			return s_crystalMaceIcon;
		case WeaponType.TYPE_UniqueAxeOfMightyHeroes:
			if (s_axeOfMightyHeroesIcon == null)
				s_axeOfMightyHeroesIcon = Resources.Load<Texture2D>( "WeaponIcons/CrescentMoon_Portrait_T4" );
			return s_axeOfMightyHeroesIcon;
		case WeaponType.TYPE_UniqueMasher:
			if (s_theMasherIcon == null)
				s_theMasherIcon = Resources.Load<Texture2D>( "WeaponIcons/TheMasher_Portrait_T4" );
			return s_theMasherIcon;
		default:
            throw new System.Exception( "没有定义静态的武器图标：" + a_type );
		}
	}

	/// <summary>
	/// Covers the same sixteen types as GetIcon and throws for the rest. The regular counterparts
	/// reuse the keys GetWeaponName gives the hero types, so TYPE_Razor shares TYPE_Memnon's key.
	/// </summary>
	public static string GetName( WeaponType a_type )
	{
		switch (a_type)
		{
        case WeaponType.TYPE_Razor:
            return Localize.String("门农的剃刀");
        case WeaponType.TYPE_NotchedSword:
            return Localize.String("提修斯的锯齿剑");
        case WeaponType.TYPE_HeavyAxe:
            return Localize.String("吉尔伽美什的斧头");
        case WeaponType.TYPE_CurvedBlade:
            return Localize.String("库夫林的剑");
        case WeaponType.TYPE_Mace:
            return Localize.String("加特的仪式权杖");
        case WeaponType.TYPE_Finger:
            return Localize.String("迈达斯之手");
        case WeaponType.TYPE_Gada:
            return Localize.String("哈努曼神棍");
        case WeaponType.TYPE_UniqueKey:
            return Localize.String("关键之刃");
        case WeaponType.TYPE_UniqueFortuna:
            return Localize.String("命运之刃");
        case WeaponType.TYPE_UniqueItzli:
            return Localize.String("伊兹丽手刃");
        case WeaponType.TYPE_UniqueLinkblade:
            return Localize.String("链式刀");
        case WeaponType.TYPE_UniqueTwig:
            return Localize.String("权杖");
        case WeaponType.TYPE_UniqueHand:
            return Localize.String("洪巴巴之手");
        case WeaponType.TYPE_UniqueCrystalMace:
            return Localize.String("水晶钉锤");
        case WeaponType.TYPE_UniqueAxeOfMightyHeroes:
            return Localize.String("威猛英雄之斧");
        case WeaponType.TYPE_UniqueMasher:
            return Localize.String("捣碎器");
		default:
            throw new System.Exception( "没有定义静态的武器图标：" + a_type );
		}
	}

	/// <summary>
	/// Same sixteen types; TYPE_UniqueItzli's key ends with trailing spaces inside the string, so
	/// those are part of the lookup key.
	/// </summary>
	public static string GetDescription( WeaponType a_type )
	{
		switch (a_type)
		{
        case WeaponType.TYPE_Razor:
			return Localize.String("挥舞剃刀增加祝福效果几率。门农或哈努曼装备时效果加强。");
        case WeaponType.TYPE_NotchedSword:
			return Localize.String("被锯齿剑攻击的敌人同时受到出血伤害。提修斯或哈努曼装备时效果加强。");
        case WeaponType.TYPE_HeavyAxe:
			return Localize.String("挥舞重斧有一定几率造成必杀。 吉尔伽美什或哈努曼装备时效果加强。");
        case WeaponType.TYPE_CurvedBlade:
			return Localize.String("使用弯刀有一定几率在承受伤害时自动招架。库夫林或哈努曼装备时效果加强。");
        case WeaponType.TYPE_Mace:
            return Localize.String("使用权杖减少法术消耗。加特或哈努曼装备时效果加强。");
        case WeaponType.TYPE_Finger:
            return Localize.String("徒手杀死敌人有一定几率掉落星币。迈达斯或哈努曼装备时效果加强。");
        case WeaponType.TYPE_Gada:
            return Localize.String("使用神棍提升近战闪烁范围，哈努曼装备时效果加强。");
        case WeaponType.TYPE_UniqueKey:
            return Localize.String("不需要钥匙解开门和箱子。拥有的钥匙数量决定伤害加成大小。");
        case WeaponType.TYPE_UniqueFortuna:
            return Localize.String("增加运气增加事件发生几率。");
        case WeaponType.TYPE_UniqueItzli:
            return Localize.String("通关一个房间后获得   " );
        case WeaponType.TYPE_UniqueLinkblade:
            return Localize.String("摇摆时发射一枚投弹。打破罐子增加伤害。");
        case WeaponType.TYPE_UniqueTwig:
            return Localize.String("双倍法术伤害，法术消耗降至0");
        case WeaponType.TYPE_UniqueHand:
            return Localize.String("减缓左右靠近的敌人，击打是有一定几率冰爆效果。");
        case WeaponType.TYPE_UniqueCrystalMace:
            return Localize.String("由于四分之一格生命减少所受伤害,降低至四分之一格生命");
        case WeaponType.TYPE_UniqueAxeOfMightyHeroes:
            return Localize.String("召唤苏美尔武士在每个房间开头协助作战。");
        case WeaponType.TYPE_UniqueMasher:
            return Localize.String("刺穿尸体数量越多，伤害加成越多。");
		default:
            throw new System.Exception( "没有定义静态的武器图标：" + a_type );
		}
	}

	/// <summary>
	/// Reuses the instance description keys; the Fortuna case shares s_fortunaName with
	/// GetWeaponDecription, so both show the same name.
	/// </summary>
	public static string GetFlavor( WeaponType a_type )
	{
		switch (a_type)
		{
        case WeaponType.TYPE_Razor:
            return Localize.String("总是跟随门农身边。");
        case WeaponType.TYPE_NotchedSword:
            return Localize.String("这把剑足以杀死野兽。");
        case WeaponType.TYPE_HeavyAxe:
            return Localize.String("看起来它砍了大量的树。");
        case WeaponType.TYPE_CurvedBlade:
            return Localize.String("唯一比刀锋更可怕的是它的持用者。");
        case WeaponType.TYPE_Mace:
            return Localize.String("加特权杖有助于集中力量，可以攻击敌人减轻压力。");
        case WeaponType.TYPE_Finger:
            return Localize.String("这并不是迈达斯之手，但在某种程度上附在某个人上。");
        case WeaponType.TYPE_Gada:
            return Localize.String("“罗摩”雕刻在手柄上。");
        case WeaponType.TYPE_UniqueKey:
            return Localize.String("完全释放你内心的兽性。");
        case WeaponType.TYPE_UniqueFortuna:

            if (s_fortunaName == null)
            {
                s_fortunaName = s_fortunaNames[UnityEngine.Random.Range(0, s_fortunaNames.Length)];
            }
            return string.Format(Localize.String("刀锋上刻着名字 {0}"), s_fortunaName);

        case WeaponType.TYPE_UniqueItzli:
            return Localize.String("这把古代兵器似乎直接吸收鲜血。");
        case WeaponType.TYPE_UniqueLinkblade:
            return Localize.String("独自前往很危险…");
        case WeaponType.TYPE_UniqueTwig:
            return Localize.String("虽然它看起来散发这恐怖力量但是恐怕不适合防御。");
        case WeaponType.TYPE_UniqueHand:
            return Localize.String("这把巨型权杖似乎吸收你身体所有的热量。");
        case WeaponType.TYPE_UniqueCrystalMace:
            return Localize.String("一旦捡起这把权杖，皮肤周围的晶体会形成铠甲。");
        case WeaponType.TYPE_UniqueAxeOfMightyHeroes:
            return Localize.String("这把斧头是沙玛什赐予吉尔伽美什的，用来砍下怪物哈瓦瓦的头。");
        case WeaponType.TYPE_UniqueMasher:
            return Localize.String("残暴之巅。");
		default:
            throw new System.Exception( "没有定义静态的武器图标：" + a_type );
		}
	}
#endregion
}
