/*
 * Base component for spells. It holds the tuning values and the type and tier, links a spell to
 * its scroll pickup, and builds display data. Awake finds a child named "SPELL_Scroll" and records
 * that child, the spell's rotation and the hierarchy root. EquipSpell and UnequipSpell then move
 * that root between a character and the world, and update the current level module's persistent
 * object list. Name, description, flavor and icon lookups come in two forms: virtual per-instance
 * methods built from the type and tier, and static methods keyed by SpellType for a fixed set of
 * fourteen types.
 */
using UnityEngine;

/// <summary>
/// The base for Spell implementation
/// Provides a means of creating and handling projectiles
/// </summary>
public abstract class Spell : MonoBehaviour
{
    /// <summary>
    /// Public fields are serialized by Unity, so prefab values override these defaults. ManaCost,
    /// StaggerDamage, Speed and NumProjectiles only expose getters, but the fields themselves can
    /// still be written directly.
    /// </summary>
    public int m_manaCost = 1;
    public int m_spellDamage = 1;
    public int m_staggerDamage = 0;
    public float m_speed = 50.0f;
    public float m_lifetime = 5.0f;
    public int m_numProjectiles = 1;
    public bool m_hasGravity = false;
    public GameObject m_spellProjectile;

    /// <summary>
    /// Set to SPELL_None in Awake and exposed through the Type property. SpawnHitParticle and the
    /// virtual name and description methods branch on it.
    /// </summary>
    protected SpellType m_spellType;

    public enum SpellTier         //spells are ranked with a tier depending on their power...    
    {        
        TIER_None = 0,        
        TIER_I, TIER_II, TIER_III,        
        TIER_Unique, TIER_Max
    };
    public SpellTier m_tier;

    /// <summary>
    /// Members have implicit values, so adding or reordering one shifts the number of every later
    /// member. Anything that stores these values as numbers would change meaning.
    /// </summary>
    public enum SpellType
    {
        SPELL_None,
        // Original Four Shadowgate Spells
        SPELL_Bullet,
        SPELL_Shotgun,
        SPELL_Burst,
        SPELL_Boomerang,

        // Derived Spells
        SPELL_Turret,
        SPELL_Shotgunerang,
        SPELL_Bursterang,
        SPELL_Turreterang,

        // Enemy Spells
        SPELL_SpawnedBoomerang,
        SPELL_Bounce,
        SPELL_BruteRock,
        SPELL_GruntMage,
        SPELL_NinjaStar,
        SPELL_Astral,
        SPELL_Explode,
        SPELL_HumbabaShard,
        SPELL_SpawnBounce,
        SPELL_Stopper,
        SPELL_FlySpitNormal,
        SPELL_FlySpitSine,
        SPELL_SpawnedBullet,
        SPELL_FinalBossSkadi,
        SPELL_SonOfGruntyFly,
        SPELL_FinalBossAgni,
        SPELL_IceAlchemistPot,

        /// <summary>
        /// The Start and End members bracket groups. By ordinal order, any value strictly between
        /// SPELL_UnlockStart and SPELL_UnlockEnd is one of the five unlockable spells, and that
        /// range sits inside the Unique range.
        /// </summary>
        SPELL_UniqueStart,
        SPELL_Grenade,
        SPELL_UnlockStart,          // -- General Unlockable Spells --
        SPELL_Bomb,
        SPELL_Spawner,
        SPELL_LivingSpit,
        SPELL_Totgun,
        SPELL_Turst,
        SPELL_UnlockEnd,            // -- END General Unlockable Spells --
        SPELL_UniqueEnd,

        SPELL_CustomStart,          // -- Custom Spells --
        SPELL_Shiva,
        Spell_Tiamat,
        Spell_Linkblade,
        Spell_LughSpear,
        SPELL_CustomEnd,            // -- END Custom Spells --

        SPELL_Max
    };

    /// <summary>
    /// Per-instance cache filled lazily by GetSpellIcon. It stays null until that method is first
    /// called.
    /// </summary>
    protected Texture2D m_spellIcon;
    /// <summary>
    /// Set only when the scroll child exists. It holds the scroll renderer's material, which Unity
    /// instantiates per renderer when accessed through the material property.
    /// </summary>
    protected Material m_material;


    // Pickup References
    private GameObject m_pickup;
    private Quaternion m_pickupRotation;
    private Transform m_parent;

    #region Spell Icon Variables
    /// <summary>
    /// Static caches shared by every Spell instance, one per type handled in GetIcon. Each one is
    /// loaded on first request and reused afterwards.
    /// </summary>
    private static Texture2D s_soulShardIcon; // A
    private static Texture2D s_genesisIcon; // S
    private static Texture2D s_magicChakramIcon; // B
    private static Texture2D s_arcaneVolleyIcon; // C
    private static Texture2D s_barrageIcon; // X
    private static Texture2D s_astralMineIcon; // Y
    private static Texture2D s_chakramVolleyIcon; // Z
    private static Texture2D s_chakramBarrageIcon; // F
    private static Texture2D s_grenadeIcon; // G
    private static Texture2D s_powderKegsIcon; // H
    private static Texture2D s_pillarOfFlamesIcon; // Q
    private static Texture2D s_livingSpitIcon; // E
    private static Texture2D s_shaktiBarrageIcon; // J
    private static Texture2D s_shaktiVolleyIcon; // K
    #endregion

    /// <summary>
    /// Custom Awake function, used to instance variables
    /// and get the correct references for the pickup system
    /// </summary>
    protected virtual void Awake()
    {
        // A subclass that overrides Awake and sets its own type must do so after calling
        // base.Awake, or this line resets it.
        m_spellType = SpellType.SPELL_None;
        // The child is looked up twice: once to test for it and once to take it.
        if (transform.FindChild("SPELL_Scroll") != null)
        {
            m_pickup = transform.FindChild("SPELL_Scroll").gameObject;
            // This is the spell object's world rotation at startup. UnequipSpell restores it as
            // localRotation once the root has no parent, where local and world rotation coincide.
            m_pickupRotation = transform.rotation;
            // transform.root is the topmost ancestor, not the direct parent. The whole hierarchy
            // containing this spell is what gets carried and dropped.
            m_parent = transform.root;
            m_material = m_pickup.renderer.material;
        }
    }

    /// <summary>
    /// Used to get the specific spell type
    /// </summary>
    public SpellType Type
    {
        get { return m_spellType; }
        set{m_spellType = value;}
    }

    /// <summary>
    /// Used to get the "cost" of the spell in mana
    /// </summary>
    public int ManaCost
    {
        get { return m_manaCost; }
    }

    /// <summary>
    /// Used to get the damage attached to the spell
    /// </summary>
    public int SpellDamage
    {
        get { return m_spellDamage; }
        set { m_spellDamage = value; }
    }

    /// <summary>
    /// Used to get the stagger damage of the spell
    /// </summary>
    public int StaggerDamage
    {
        get { return m_staggerDamage; }
    }
	
    /// <summary>
    /// Used to get the speed attached to the spell
    /// </summary>
    public float Speed
    {
        get { return m_speed; }
    }

    /// <summary>
    /// Used to get and set the lifetime of the spell
    /// </summary>
    public float Lifetime
    {
        get { return m_lifetime; }
        set { m_lifetime = value; }
    }

    /// <summary>
    /// Used to get the ammount of projectiles this spell has
    /// </summary>
    public int NumProjectiles
    {
        get { return m_numProjectiles; }
    }


    /// <summary>
    /// Used to get and set the prefab of the spell
    /// </summary>
    public GameObject Projectile
    {
        get { return m_spellProjectile; }
        set { m_spellProjectile = value; }
    }

    /// <summary>
    /// Handles the resetting of variables for if the player fires the same spell more than once
    /// </summary>
    /// <param name="a_character">
    /// The firing <see cref="Character"/>
    /// </param>
    public virtual void EquipSpell(Character a_character, bool a_updatePersistentList = true)
    {
        // Update persistant object list here
        if (a_updatePersistentList && GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule != null)
        {
            // The persistent list is told about the root object with false when equipping;
            // UnequipSpell passes true for the same object. Both calls are skipped when the level
            // has no current module.
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.UpdatePersistentObjectList(m_parent.gameObject, false);
        }

        m_pickup.SetActive(false);          // Turns off the scroll that the character is holding

        // After reparenting, the zero local position and identity local rotation snap the root
        // onto the character's own transform origin and orientation.
        m_parent.parent = a_character.transform;        // Changes the parent and child of the scroll transform so 
        m_parent.localPosition = Vector3.zero;          // that the scroll follows along in the characters hand, and
        m_parent.localRotation = Quaternion.identity;   // get the scroll pickup ready to activate.

        // The character keeps a reference to this component. Nothing here clears it on
        // UnequipSpell.
        a_character.EquippedSpell = this;
    }

    public virtual void UnequipSpell()
    {
        // Steps run in the reverse order of EquipSpell: detach, restore rotation, show the scroll,
        // then notify the Pickup component. The Pickup call happens after SetActive(true), so it
        // runs on an active object.
        m_parent.parent = null;                     // Changes the scroll pickup back into a non-holdable pickup,
        m_parent.localRotation = m_pickupRotation;  // now the scroll can be destroyed with 'B'. :D
        m_pickup.SetActive(true);
        m_pickup.GetComponent<Pickup>().AwakeFromContainer();
        if (GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule != null)
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.CurrentModule.UpdatePersistentObjectList(m_parent.gameObject, true);
    }

    /// <summary>
    /// Picks a hit effect by spell type. a_hitDir is used only for SPELL_HumbabaShard and a_player
    /// only in the default branch. Grouped cases share one effect, so four spit-style types share
    /// the spit particle and its sound.
    /// </summary>
    public virtual void SpawnHitParticle(Vector3 a_position, Player a_player, Vector3 a_hitDir)
    {
        switch (m_spellType)
        {
            case SpellType.SPELL_HumbabaShard:
                ParticleManager.SpawnHumbabaShardHitParticle(a_position, a_hitDir);
                break;
            case SpellType.SPELL_FlySpitNormal:
            case SpellType.SPELL_FlySpitSine:
            case SpellType.SPELL_SonOfGruntyFly:
            case SpellType.SPELL_LivingSpit:
                ParticleManager.SpawnSpitHitParticle(a_position);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormSpitHit);
                break;
            case SpellType.SPELL_Grenade:
                ParticleManager.SpawnExplosionParticle(a_position);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BarrelExplode);
                break;
            case SpellType.SPELL_FinalBossSkadi:
            case SpellType.SPELL_IceAlchemistPot:
                // The unfreeze particle receives null as its second argument here, whatever was
                // hit.
                ParticleManager.SpawnSkadiUnfreezeParticle(a_position, null);
                break;
            default:
                // Every type without its own case, including SPELL_None, falls back to the generic
                // spell hit particle with false as the third argument.
                ParticleManager.SpawnSpellHitParticle(a_position, a_player, false);
                break;
        }
    }

    #region Spell Name, Flavor, Description, Icon, and Color functions
    public virtual string GetSpellName()
    {
        // The key is built from the enum member names. For example, type SPELL_Bullet at TIER_I
        // gives a key starting "SPELL_Bullet TIER_I ", which is passed to Localize.String.
        // Subclasses override this to supply real names.
        return Localize.String(m_spellType + " " + m_tier + " dont got no namez");
    }

    public virtual string GetSpellFlavorText()
    {
        // Returns the same literal for every spell unless overridden, and unlike the name and
        // description it does not go through Localize.String.
        return "Sweet, sweet, flavor text";
    }

    public virtual string GetSpellDescription()
    {
        return Localize.String(m_spellType + " " + m_tier + " dont got no descripun");
    }

    /// <summary>
    /// Loads once per instance and caches the result. Because of the "as" cast, a missing asset or
    /// a non-Texture2D asset leaves the field null, so the load repeats on every call until it
    /// succeeds.
    /// </summary>
    public virtual Texture2D GetSpellIcon()
    {
        if (m_spellIcon == null)
        {
            // Sets the icon to the corresponding spell icon.
            m_spellIcon = Resources.Load("CharacterPortraits/Portrait_Ghat") as Texture2D;
        }
        return m_spellIcon;
    }

    public Color GetSpellColor()
    {
        switch (m_tier)
        {
            // Components are in the 0 to 1 range with full alpha. TIER_None, TIER_Max and any
            // unlisted value fall to white.
            case SpellTier.TIER_I: { return new Color(0.173f, 0.451f, 0.075f, 1.0f); } //Tier 1 Spell - Green
            case SpellTier.TIER_II: { return new Color(0.224f, 0.714f, 0.898f, 1.0f); } //Tier 2 Spell - Blue
            case SpellTier.TIER_III: { return new Color(0.584f, 0.110f, 0.655f, 1.0f); } //Tier 3 Spell - Purple
            case SpellTier.TIER_Unique: { return new Color(1.0f, 0.541f, 0.0f, 1.0f); } //Unique Spell - Yellow-Orange
            default: { return Color.white; }
        }
    }

	/// <summary>
	/// Lazy static lookup. Resources.Load&lt;Texture2D&gt; returns null if the path is missing, so
	/// a failed load is retried on the next call for that type. Any type outside the fourteen cases
	/// throws, for example SPELL_None or SPELL_Astral.
	/// </summary>
	public static Texture2D GetIcon (SpellType a_type)
	{
		switch (a_type)
		{
		    case SpellType.SPELL_Bullet:
			    if (s_soulShardIcon == null)
                {
                    s_soulShardIcon = Resources.Load<Texture2D>("SpellIcons/Bullet_Portrait");
			    }
			    return s_soulShardIcon;

		    case SpellType.SPELL_Turret:
			    if (s_genesisIcon == null)
                {
                    s_genesisIcon = Resources.Load<Texture2D>("SpellIcons/Turret_Portrait");
			    }
			    return s_genesisIcon;

		    case SpellType.SPELL_Boomerang:
			    if (s_magicChakramIcon == null)
                {
                    s_magicChakramIcon = Resources.Load<Texture2D>("SpellIcons/Boomerang_Portrait");
			    }
			    return s_magicChakramIcon;

		    case SpellType.SPELL_Burst:
			    if (s_arcaneVolleyIcon == null)
                {
                    s_arcaneVolleyIcon = Resources.Load<Texture2D>("SpellIcons/Burst_Portrait");
			    }
			    return s_arcaneVolleyIcon;

		    case SpellType.SPELL_Shotgun:
			    if (s_barrageIcon == null)
                {
                    s_barrageIcon = Resources.Load<Texture2D>("SpellIcons/Shotgun_Portrait");
			    }
			    return s_barrageIcon;

		    case SpellType.SPELL_Stopper:
			    if (s_astralMineIcon == null)
                {
                    s_astralMineIcon = Resources.Load<Texture2D>("SpellIcons/Mine1_Portrait");
			    }
			    return s_astralMineIcon;

		    case SpellType.SPELL_Bursterang:
			    if (s_chakramVolleyIcon == null)
                {
                    s_chakramVolleyIcon = Resources.Load<Texture2D>("SpellIcons/Bursterang_Portrait");
			    }
			    return s_chakramVolleyIcon;

		    case SpellType.SPELL_Shotgunerang:
			    if (s_chakramBarrageIcon == null)
                {
                    s_chakramBarrageIcon = Resources.Load<Texture2D>("SpellIcons/Shotgunerang_Portrait");
			    }
			    return s_chakramBarrageIcon;

		    case SpellType.SPELL_Grenade:
			    if (s_grenadeIcon == null)
                {
                    s_grenadeIcon = Resources.Load<Texture2D>("SpellIcons/Grenade_Portrait");
			    }
			    return s_grenadeIcon;

		    case SpellType.SPELL_Bomb:
			    if (s_powderKegsIcon == null)
                {
                    s_powderKegsIcon = Resources.Load<Texture2D>("SpellIcons/Bomb_Portrait");
			    }
			    return s_powderKegsIcon;

		    case SpellType.SPELL_Spawner:
			    if (s_pillarOfFlamesIcon == null)
                {
                    s_pillarOfFlamesIcon = Resources.Load<Texture2D>("SpellIcons/FirePillar_Portrait");
			    }
			    return s_pillarOfFlamesIcon;

		    case SpellType.SPELL_LivingSpit:
			    if (s_livingSpitIcon == null)
                {
                    s_livingSpitIcon = Resources.Load<Texture2D>("SpellIcons/LivingSpit_Portrait");
			    }
			    return s_livingSpitIcon;

		    case SpellType.SPELL_Totgun:
			    if (s_shaktiBarrageIcon == null)
                {
                    s_shaktiBarrageIcon = Resources.Load<Texture2D>("SpellIcons/TotgunT4_Portrait");
			    }
			    return s_shaktiBarrageIcon;

		    case SpellType.SPELL_Turst:
			    if (s_shaktiVolleyIcon == null)
                {
                    s_shaktiVolleyIcon = Resources.Load<Texture2D>("SpellIcons/TurstT4_Portrait");
			    }
			    return s_shaktiVolleyIcon;

		    // Throwing rather than returning null forces callers to pass only the listed types.
		    // GetName, GetDescription and GetFlavor cover the same fourteen types and throw the
		    // same message.
		    default: throw new System.Exception("没有定义静态的法术图标：" + a_type);
		}
	}

	/// <summary>
	/// The strings here are localization keys, not final text. Localize.String maps each key to the
	/// display text.
	/// </summary>
	public static string GetName(SpellType a_type)
	{
		switch (a_type)
		{
		    case SpellType.SPELL_Bullet:
		        return Localize.String("灵魂碎片");

		    case SpellType.SPELL_Turret:
		        return Localize.String("战轮");

		    case SpellType.SPELL_Boomerang:
		        return Localize.String("魔法手里剑");

		    case SpellType.SPELL_Burst:
		        return Localize.String("奥术齐射");

		    case SpellType.SPELL_Shotgun:
		        return Localize.String("雾弹");

		    case SpellType.SPELL_Stopper:
		        return Localize.String("精神地雷");

		    case SpellType.SPELL_Bursterang:
		        return Localize.String("手里剑齐射");

		    case SpellType.SPELL_Shotgunerang:
		        return Localize.String("手里剑墙");

		    case SpellType.SPELL_Grenade:
		        return Localize.String("精神榴弹");

		    case SpellType.SPELL_Bomb:
		        return Localize.String("火药桶");

		    case SpellType.SPELL_Spawner:
		        return Localize.String("火焰之柱");

		    case SpellType.SPELL_LivingSpit:
		        return Localize.String("生存唾液");

		    case SpellType.SPELL_Totgun:
		        return Localize.String("夏克提弹幕");

		    case SpellType.SPELL_Turst:
		        return Localize.String("夏克提齐射");

		    default: throw new System.Exception("没有定义静态的法术图标：" + a_type);
		}
	}
	
	/// <summary>
	/// Covers the same types in the same order as GetIcon and GetName. A type added to one of these
	/// static methods needs a case in all four, or the missing lookup throws.
	/// </summary>
	public static string GetDescription(SpellType a_type)
	{
		switch (a_type)
		{
		    case SpellType.SPELL_Bullet:
                return Localize.String("简单、快速的移动法术");

		    case SpellType.SPELL_Turret:
                return Localize.String("一定几率随机发射投弹");

		    case SpellType.SPELL_Boomerang:
                return Localize.String("发射回到施术者的回旋镖");

		    case SpellType.SPELL_Burst:
                return Localize.String("乱射投弹");

		    case SpellType.SPELL_Shotgun:
                return Localize.String("发射圆锥投弹");

		    case SpellType.SPELL_Stopper:
                return Localize.String("施放能够停在某个位置的法术，伤害接触到的敌人。");

		    case SpellType.SPELL_Bursterang:
                return Localize.String("发射回到施术者的乱投弹");

		    case SpellType.SPELL_Shotgunerang:
                return Localize.String("发射回到施术者的圆锥投弹");

		    case SpellType.SPELL_Grenade:
                return Localize.String("发射接触时区域爆炸的投弹");

		    case SpellType.SPELL_Bomb:
                return Localize.String("召唤足够强大的炸弹…请小心");

		    case SpellType.SPELL_Spawner:
                return Localize.String("召唤火墙，敌人经过时造成伤害");

		    case SpellType.SPELL_LivingSpit:
                return Localize.String("召唤有生命的唾沫球伤害敌人");

		    case SpellType.SPELL_Totgun:
                return Localize.String("发射夏克提一定几率产生圆锥投弹");

		    case SpellType.SPELL_Turst:
                return Localize.String("发射夏克提一定几率产生一束投弹");

		    default: throw new System.Exception("没有定义静态的法术图标：" + a_type);
		}
	}

	/// <summary>
	/// Static flavor lookup keyed by type. Instance code calls GetSpellFlavorText instead, which
	/// this class does not route through this method.
	/// </summary>
	public static string GetFlavor(SpellType a_type)
	{
		switch (a_type)
		{
		    case SpellType.SPELL_Bullet:
                return Localize.String("最先学习的简单、优雅、致命的法术之一");

		    case SpellType.SPELL_Turret:
                return Localize.String("魔法使用者施展法术时必须小心，否则就会失去职业。");

		    case SpellType.SPELL_Boomerang:
                return Localize.String("“哈！它想我了！”著名的遗言");

		    case SpellType.SPELL_Burst:
                return Localize.String("许多兽兵死于这个法术，被无止境的投弹气流悬于空中。");

		    case SpellType.SPELL_Shotgun:
                return Localize.String("对付不能攻击的敌人的最好办法就是不管他。");

		    case SpellType.SPELL_Stopper:
                return Localize.String("小心一点。");

		    case SpellType.SPELL_Bursterang:
                return Localize.String("不知道他们什么时候开始、结束的，也不知道他们去哪里，或者他们从哪里来。绝不部分人没时间想这些问题。");

		    case SpellType.SPELL_Shotgunerang:
                return Localize.String("做法师跟做杂耍的差不多。飞轮很显然就是杂耍。");

		    case SpellType.SPELL_Grenade:
                return Localize.String("一个聪明的人会反对榴弹但是只有傻子才会支持。");

		    case SpellType.SPELL_Bomb:
                return Localize.String("当法术碰上更传统的破坏手段，你最终的结果就像这样。");

		    case SpellType.SPELL_Spawner:
                return Localize.String("“一点魔力不会伤到任何人”难道不是一般人会说的么。");

		    case SpellType.SPELL_LivingSpit:
                return Localize.String("对一个巨大的食肉的蠕虫来说，人对它的胃来说也不太糟糕。");

		    case SpellType.SPELL_Totgun:
                return Localize.String("...夏克提出现，短时间内天空因为魔法和死亡闪光。");

		    case SpellType.SPELL_Turst:
                return Localize.String("迦多铎卡伽害怕的唯一法术…");

		    default: throw new System.Exception("没有定义静态的法术图标：" + a_type);
		}
	}
    #endregion
}
