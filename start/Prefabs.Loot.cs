// The loot prefabs LootManager loads (Resources "Loot/..."), chests and the chest particle: built
// from the game's own pickup, weapon, spell and chest components with the children their code
// reads. Amounts are the prefabs' field values; art stays blank. What a shop asks for each (in
// influence, and in health at the blood shop, multiples of 25 as Pickup rounds them) was a prefab
// value too, and is guessed: the full heart at 60, up to 150 for a blessing or unique weapon.
using System;
using UnityEngine;

public static partial class Prefabs
{
    private const float PICKUP_RADIUS = 2.0f;
    // The weapons of the tier folders (ResourcePaths) and the type each one carries
    private static readonly string[] WEAPON_NAMES = { "MemnonsRazor", "TheseussSword", "GilgameshsAxe", "ChulainnsBlade", "GhatsMace", "MidasTouch", "HanumansMace" };
    private static readonly Weapon.WeaponType[] WEAPON_TYPES = { global::Weapon.WeaponType.TYPE_Razor, global::Weapon.WeaponType.TYPE_NotchedSword, global::Weapon.WeaponType.TYPE_HeavyAxe, global::Weapon.WeaponType.TYPE_CurvedBlade, global::Weapon.WeaponType.TYPE_Mace, global::Weapon.WeaponType.TYPE_Finger, global::Weapon.WeaponType.TYPE_Gada };
    private static readonly string[] STAT_NAMES = { "MaxHealth", "MaxMana", "MeleeDamage", "SpellDamage", "StaggerDamage" };
    private static readonly StatBoost.BoostType[] STAT_TYPES = { StatBoost.BoostType.BOOST_MaxHealth, StatBoost.BoostType.BOOST_MaxMana, StatBoost.BoostType.BOOST_MeleePower, StatBoost.BoostType.BOOST_SpellPower, StatBoost.BoostType.BOOST_Stagger };

    static partial void RegisterLoot()
    {
        Host.RegisterResource("Loot/Key", Price(Key(1), 25, 25));
        // The code asks for both spellings
        GameObject keyRing = Price(Key(3), 60, 50);
        Host.RegisterResource("Loot/KeyRing", keyRing);
        Host.RegisterResource("Loot/Keyring", keyRing);
        // Guessed: the prefab's amount as LootManager's room loot (ROOM_LOOT_INFLUENCE_AMOUNT), which a
        // cleared room drops as it is; LootManager's other drops set their own
        GameObject influence = LootPickup("Influence", typeof(Pickup_Influence));
        influence.GetComponent<Pickup_Influence>().m_influenceAmount = 10;
        Host.RegisterResource("Loot/Influence", influence);
        Host.RegisterResource("Loot/HealthQuarter", Price(Heart(typeof(Pickup_Health), 25), 15, 25));
        Host.RegisterResource("Loot/HealthHalf", Price(Heart(typeof(Pickup_Health), 50), 30, 25));
        Host.RegisterResource("Loot/Health", Price(Heart(typeof(Pickup_Health), 100), 60, 50));
        Host.RegisterResource("Loot/ArmoredHealthQuarter", Price(Heart(typeof(Pickup_Armor), 25), 20, 25));
        Host.RegisterResource("Loot/ArmoredHealthHalf", Price(Heart(typeof(Pickup_Armor), 50), 40, 25));
        Host.RegisterResource("Loot/ArmoredHealth", Price(Heart(typeof(Pickup_Armor), 100), 75, 50));
        Host.RegisterResource("Loot/Milk", Price(StatOrb(StatBoost.BoostType.BOOST_Milk, 1), 50, 50));
        string[] tiers = { "I", "II", "III" };
        for (int tier = 0; tier < tiers.Length; ++tier)
        {
            for (int i = 0; i < STAT_NAMES.Length; ++i)
            {
                Host.RegisterResource("Loot/Tier" + tiers[tier] + "Stats/" + STAT_NAMES[i] + "_Tier" + tiers[tier], StatOrb(STAT_TYPES[i], tier + 1));
            }
        }

        // Weapons: tier I plain, tier II and III with the tier class that gives them spirits
        string[] generic = { "Axe", "Dagger", "Maul", "Spear", "Sword" };
        foreach (string name in generic)
        {
            Host.RegisterResource("Loot/TierIWeapons/" + name, Price(Weapon((global::Weapon.WeaponType)Enum.Parse(typeof(global::Weapon.WeaponType), "TYPE_" + name)), 50, 50));
        }
        for (int i = 0; i < WEAPON_NAMES.Length; ++i)
        {
            Host.RegisterResource("Loot/TierIWeapons/" + WEAPON_NAMES[i], Price(Weapon(WEAPON_TYPES[i]), 50, 50));
            Host.RegisterResource("Loot/TierIIWeapons/" + WEAPON_NAMES[i] + " 1", Price(Weapon(WEAPON_TYPES[i], typeof(Weapon_TierII)), 75, 75));
            Host.RegisterResource("Loot/TierIIIWeapons/" + WEAPON_NAMES[i] + " 2", Price(Weapon(WEAPON_TYPES[i], typeof(Weapon_TierIII)), 100, 100));
        }
        Host.RegisterResource("Loot/UniqueWeapons/TheKey", Weapon(global::Weapon.WeaponType.TYPE_UniqueKey, typeof(KeySword)));
        Host.RegisterResource("Loot/UniqueWeapons/SwordOfFortuna", Weapon(global::Weapon.WeaponType.TYPE_UniqueFortuna, typeof(SwordOfFortuna)));
        Host.RegisterResource("Loot/UniqueWeapons/ItzlisHandblade", Weapon(global::Weapon.WeaponType.TYPE_UniqueItzli, typeof(ItzliDagger)));
        Host.RegisterResource("Loot/UniqueWeapons/Linkblade", Weapon(global::Weapon.WeaponType.TYPE_UniqueLinkblade, typeof(MasterSword)));
        Host.RegisterResource("Loot/UniqueWeapons/TheTwig", Weapon(global::Weapon.WeaponType.TYPE_UniqueTwig, typeof(TheTwig)));
        GameObject hand = Weapon(global::Weapon.WeaponType.TYPE_UniqueHand, typeof(HandOfHumbaba));
        Child(hand.transform.FindChild("Weapon").gameObject, "EffectChild");
        Host.RegisterResource("Loot/UniqueWeapons/HandOfHumbaba", hand);
        Host.RegisterResource("Loot/UniqueWeapons/CrystalMace", Weapon(global::Weapon.WeaponType.TYPE_UniqueCrystalMace, typeof(CrystalMace)));
        Host.RegisterResource("Loot/UniqueWeapons/AxeOfMightyHeroes", Weapon(global::Weapon.WeaponType.TYPE_UniqueAxeOfMightyHeroes, typeof(AxeOfMightyHeroes)));
        GameObject masher = Weapon(global::Weapon.WeaponType.TYPE_UniqueMasher, typeof(Masher));
        Child(masher.transform.FindChild("Weapon").gameObject, "1Spikes", typeof(MasherSpikes));
        Host.RegisterResource("Loot/UniqueWeapons/TheMasher", masher);
        foreach (string name in ResourcePaths.FilesInPath("Loot/UniqueWeapons"))
        {
            Price((GameObject)Resources.Load("Loot/UniqueWeapons/" + name), 150, 150);
        }

        // Spells by tier (the folder's names: "2" marks the higher tier of a kind)
        TieredSpell("Loot/TierISpells/", global::Spell.SpellTier.TIER_I, 50, typeof(Spell_Boomerang), typeof(Spell_Burst), typeof(Spell_Shotgun), typeof(Spell_Stopper), typeof(Spell_Turret));
        TieredSpell("Loot/TierIISpells/", global::Spell.SpellTier.TIER_II, 75, typeof(Spell_Boomerang), typeof(Spell_Bullet), typeof(Spell_Bursterang), typeof(Spell_Shotgunerang), typeof(Spell_Stopper), typeof(Spell_Turret));
        TieredSpell("Loot/TierIIISpells/", global::Spell.SpellTier.TIER_III, 100, typeof(Spell_Burst), typeof(Spell_Bursterang), typeof(Spell_Shotgun), typeof(Spell_Shotgunerang), typeof(Spell_Stopper));
        TieredSpell("Loot/UniqueSpells/", global::Spell.SpellTier.TIER_Unique, 125, typeof(Spell_Bomb), typeof(Spell_Grenade), typeof(Spell_LivingSpit), typeof(Spell_Totgun), typeof(Spell_Turst));
        GameObject pillar = Price(Spell(typeof(Spell_Spawner)), 125, 125);
        pillar.GetComponent<Spell>().m_tier = global::Spell.SpellTier.TIER_Unique;
        Host.RegisterResource("Loot/UniqueSpells/Spell_FirePillar", pillar);

        // Blessings and breaths: the pickup makes its god's class from the type it carries
        foreach (Aspect.AspectType type in Enum.GetValues(typeof(Aspect.AspectType)))
        {
            if (type == Aspect.AspectType.ASPECT_Invalid || type == Aspect.AspectType.ASPECT_Max)
            {
                continue;
            }
            string god = type.ToString().Substring("ASPECT_".Length);
            GameObject aspect = Price(LootPickup(god + "Aspect", typeof(Pickup_Aspect)), 150, 100);
            aspect.GetComponent<Pickup_Aspect>().m_aspectType = type;
            Host.RegisterResource(type == Aspect.AspectType.ASPECT_Fortuna ? "Loot/FortunaAspect" : "Loot/Aspects/" + god + "Aspect", aspect);
        }
        foreach (Breath.BreathType type in Enum.GetValues(typeof(Breath.BreathType)))
        {
            if (type == Breath.BreathType.BREATH_None || type == Breath.BreathType.BREATH_Max)
            {
                continue;
            }
            string name = "BreathOf" + type.ToString().Substring("BREATH_".Length);
            GameObject breath = Price(LootPickup(name, typeof(Pickup_Breath)), 75, 50);
            breath.GetComponent<Pickup_Breath>().m_breathType = type;
            Host.RegisterResource(type == Breath.BreathType.BREATH_Fortuna ? "Loot/BreathOfFortuna" : "Loot/Breaths/" + name, breath);
        }

        // A spirit: the pickup beside the Spirit, whose colours go to "Outer" and "Outer/Inner"
        GameObject spirit = Price(LootPickup("Spirit", typeof(Spirit), typeof(Pickup_Spirit)), 100, 75);
        Child(Child(spirit, "Outer", typeof(MeshRenderer)), "Inner", typeof(MeshRenderer));
        Host.RegisterResource("Loot/Spirit", spirit);

        GameObject chestOpen = Prefab("FX_ChestOpen");
        Child(chestOpen, "FX_ChestGlow", typeof(MeshRenderer));
        Host.RegisterResource("Particle/ItemEffects/ChestOpen/FX_ChestOpen", chestOpen);
    }

    // A pickup: its trigger collider and renderer on the root with the pickup components
    public static GameObject LootPickup(string a_name, params Type[] a_components)
    {
        GameObject pickup = Prefab(a_name, typeof(SphereCollider), typeof(MeshRenderer));
        PickupTrigger(pickup);
        foreach (Type type in a_components)
        {
            Scenes.Blank(pickup.AddComponent(type));
        }
        return pickup;
    }

    // A pickup floats three units over the floor (Pickup.m_optimalPositionFromGround): its trigger reaches the hero below
    public static void PickupTrigger(GameObject a_pickup)
    {
        SphereCollider trigger = a_pickup.GetComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = PICKUP_RADIUS;
    }

    // What a shop asks for the loot, in influence and in health
    private static GameObject Price(GameObject a_loot, int a_price, int a_bloodPrice)
    {
        Pickup pickup = a_loot.GetComponentInChildren<Pickup>();
        pickup.m_price = a_price;
        pickup.m_bloodPrice = a_bloodPrice;
        return a_loot;
    }

    private static GameObject Key(int a_amount)
    {
        GameObject key = LootPickup(a_amount == 1 ? "Key" : "KeyRing", typeof(Pickup_Key));
        key.GetComponent<Pickup_Key>().m_keyAmount = a_amount;
        return key;
    }

    private static GameObject Heart(Type a_pickupType, int a_amount)
    {
        GameObject heart = LootPickup((a_pickupType == typeof(Pickup_Armor) ? "ArmoredHealth" : "Health") + a_amount, a_pickupType);
        if (a_pickupType == typeof(Pickup_Armor))
        {
            heart.GetComponent<Pickup_Armor>().m_armorGain = a_amount;
        }
        else
        {
            heart.GetComponent<Pickup_Health>().m_healthGain = a_amount;
        }
        return heart;
    }

    private static GameObject StatOrb(StatBoost.BoostType a_type, int a_amount)
    {
        GameObject orb = LootPickup(a_type.ToString(), typeof(Pickup_StatBoost));
        Pickup_StatBoost boost = orb.GetComponent<Pickup_StatBoost>();
        boost.m_boostType = a_type;
        boost.m_boostAmount = a_amount;
        return orb;
    }

    private static void TieredSpell(string a_folder, Spell.SpellTier a_tier, int a_price, params Type[] a_spellTypes)
    {
        foreach (Type type in a_spellTypes)
        {
            GameObject spell = Price(Spell(type), a_price, a_price);
            spell.GetComponent<Spell>().m_tier = a_tier;
            Host.RegisterResource(a_folder + type.Name, spell);
        }
    }

    // A chest in its "SeasonalContainer" root (which the chest knocks up), with the effect point
    public static GameObject ChestPrefab(Type a_chestType, bool a_locked)
    {
        GameObject root = Prefab(a_chestType.Name, typeof(Rigidbody));
        root.tag = "SeasonalContainer";
        root.GetComponent<Rigidbody>().isKinematic = true;
        GameObject chest = Child(root, "Chest", typeof(BoxCollider), typeof(Animation), a_chestType);
        chest.GetComponent<Collider>().isTrigger = true;
        chest.GetComponent<Chest>().m_isLocked = a_locked;
        Scenes.Child(root, "EffectSpawnPoint", "EffectSpawnPoint");
        return root;
    }
}
