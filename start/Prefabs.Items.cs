// The items' prefabs (Items area): the custom spells that blessings and the Linkblade cast
// ("CustomSpells/Spell_*"), the objects blessings and breaths make ("AspectObjects/*"), the parts
// of the particle effects that ParticleManager's callers take off them (Gran Bwa's leaves, Tiamat's
// wave), the season title cards ("SeasonTitles/*"), the fire bomb's fires and the hero's own
// pieces; built from the game's own components with blank art.
using System;
using UnityEngine;

public static partial class Prefabs
{
    static partial void RegisterItems()
    {
        // The Linkblade's beam flies from its cast point, a little over the hand (a guess)
        MasterSword linkblade = ((GameObject)Resources.Load("Loot/UniqueWeapons/Linkblade")).GetComponentInChildren<MasterSword>();
        linkblade.m_castPoint = Child(linkblade.gameObject, "CastPoint").transform;
        linkblade.m_castPoint.localPosition = new Vector3(0.0f, 2.0f, 0.0f);
        Host.RegisterResource("CustomSpells/Spell_Linkblade", CustomSpell(typeof(Spell_Linkblade), 1));
        // The designer values of the custom spells (guesses): Lugh's spear, Shiva's great blow,
        // Tiamat's wave (short-lived, it flies a little way)
        Spell spear = CustomSpell(typeof(Spell_LughSpear), 100).GetComponent<Spell>();
        spear.m_staggerDamage = 20;
        spear.m_lifetime = 1.0f;
        Host.RegisterResource("CustomSpells/Spell_LughSpear", spear.gameObject);
        Host.RegisterResource("CustomSpells/Spell_Shiva", CustomSpell(typeof(Spell_Shiva), 500));
        Spell wave = CustomSpell(typeof(Spell_Tiamat), 150).GetComponent<Spell>();
        wave.m_lifetime = 1.0f;
        Host.RegisterResource("CustomSpells/Spell_Tiamat", wave.gameObject);

        Host.RegisterResource("AspectObjects/BalorShockwave", Prefab("BalorShockwave", typeof(BalorShockwave)));
        // Balor's leech: a trigger that meets its caster (its size a guess), with its trail
        GameObject leach = Prefab("BalorManaLeach", typeof(SphereCollider), typeof(ParticleSystem), typeof(BalorSpellLeach));
        leach.GetComponent<Collider>().isTrigger = true;
        Host.RegisterResource("AspectObjects/BalorManaLeach", leach);
        Host.RegisterResource("AspectObjects/RaijinChain", Prefab("RaijinChain", typeof(RaijinChain)));
        // The weapon's rain is scaled to its storm's size; the spell's small one covers what it hit (a guess)
        Host.RegisterResource("AspectObjects/TlalocWeaponRain", Rain(typeof(TlalocWeaponRain), Vector3.one));
        Host.RegisterResource("AspectObjects/TlalocSpellRain", Rain(typeof(TlalocSpellRain), new Vector3(10.0f, 10.0f, 4.0f)));
        // The Kali head's two looks: art
        foreach (string side in new[] { "AspectObjects/KALI_Left", "AspectObjects/KALI_Right" })
        {
            Host.RegisterResource(side, Resources.Load(side, typeof(Texture2D)));
        }

        // Gran Bwa's leaves on what a weapon hit (a trigger around it, its size a guess) and on
        // what a spell rooted; Tiamat's wave under what her dash launched
        GameObject leaves = EffectParticle("SpellEffects/Weapon/GranBwa", typeof(CapsuleCollider), typeof(GranBwaWeapon));
        CapsuleCollider patch = leaves.GetComponent<CapsuleCollider>();
        patch.isTrigger = true;
        patch.radius = 4.0f;
        patch.height = 8.0f;
        EffectParticle("SpellEffects/Spell/GranBwa", typeof(GranBwaSpell));
        EffectParticle("SpellEffects/Player/Tiamat", typeof(TiamatPlayerWave));
        // The casting glow's two systems, and the systems under Kali's head that SpellCastParticle plays
        Child(Child(EffectParticle("CombatEffects/SpellCast/Glow"), "FX_SpellCastGlow", typeof(ParticleSystem)), "FX_SpellCastGlowLarge", typeof(ParticleSystem));
        GameObject kaliCast = Child(EffectParticle("SpellEffects/Spell/Kali").transform.FindChild("KALI_Head").gameObject, "FX_SpellCastParticles", typeof(ParticleSystem));
        Child(kaliCast, "FX_SpellCastGlowLarge", typeof(ParticleSystem));
        Child(kaliCast, "FX_SpellCastGlow", typeof(ParticleSystem));

        // A floor's title card: its dissolving card and the camera that shows it (one for every season)
        GameObject title = Prefab("SeasonTitle", typeof(MeshRenderer));
        Child(title, "IntroCamera", typeof(Camera), typeof(SeasonIntroRenderCamera));
        foreach (string path in ResourcePaths.FilepathsInDirectoryRecursive("SeasonTitles"))
        {
            Host.RegisterResource(path, title);
        }

        // The fires a thrown fire bomb leaves where it breaks (how many: a guess)
        WormSpit fireBomb = ((GameObject)Resources.Load(ProjectileType.PROJECTILE_FireBomb.ResourcePath())).GetComponent<WormSpit>();
        fireBomb.ObjectSpawn = FirePrefab("Fire", 5.0f);
        fireBomb.m_spawnAmount = 3;

        // Influence comes to a hero who nears it (how near: a guess)
        GameObject magnet = Child((GameObject)Resources.Load("Loot/Influence"), "Magnet", typeof(SphereCollider), typeof(Pickup_Magnetism));
        magnet.GetComponent<SphereCollider>().isTrigger = true;
        magnet.GetComponent<SphereCollider>().radius = 8.0f;
    }

    // A hero's own pieces: the bars of health and mana over him
    private static void HeroPieces(GameObject a_hero)
    {
        GameObject bars = Child(a_hero, "HealthBar", typeof(PlayerHealthBar));
        foreach (string bar in new[] { "MeterForegroundHealth", "MeterForegroundMana", "MeterBackground" })
        {
            Child(bars, bar, typeof(GUITexture));
        }
        // The glow at the casting hand (and Kali's head over the hero when he casts)
        Child(a_hero.transform.FindChild("SpellCastPoint").gameObject, "SpellCastParticle", typeof(SpellCastParticle));
    }

    // A follower for sale (a pickup only buying takes): a Grunt that joins the hero who buys it (its price a guess)
    public static GameObject FollowerPickup()
    {
        GameObject follower = LootPickup("Follower", typeof(Pickup_Follower));
        Pickup_Follower pickup = follower.GetComponent<Pickup_Follower>();
        pickup.Follower = Grunt();
        pickup.m_forSale = true;
        pickup.m_price = 50;
        return follower;
    }

    // A custom spell: its class with its damage, and its projectile
    private static GameObject CustomSpell(Type a_spellType, int a_damage)
    {
        GameObject spell = Prefab(a_spellType.Name, a_spellType);
        spell.GetComponent<Spell>().m_spellDamage = a_damage;
        spell.GetComponent<Spell>().m_spellProjectile = SpellProjectile(a_spellType.Name + "Projectile");
        return spell;
    }

    // Tlaloc's rain: its trigger, the hail that falls and the cloud that dissolves in and out
    private static GameObject Rain(Type a_rainType, Vector3 a_size)
    {
        GameObject rain = Prefab(a_rainType.Name, typeof(BoxCollider), a_rainType);
        rain.GetComponent<BoxCollider>().isTrigger = true;
        rain.GetComponent<BoxCollider>().size = a_size;
        Child(rain, "Tlaloc_Hail", typeof(ParticleSystem), typeof(MeshRenderer));
        Child(rain, "TlalocWeaponCloud", typeof(MeshRenderer));
        return rain;
    }

    // The particle effect of "Particle/<a_folder>" with the components its callers take off it
    private static GameObject EffectParticle(string a_folder, params Type[] a_components)
    {
        string folder = ParticleManager.PARTICLE_ROOT + a_folder;
        string name = ResourcePaths.FilesInPath(folder)[0];
        GameObject particle = Particle(name);
        foreach (Type type in a_components)
        {
            Scenes.Blank(particle.AddComponent(type));
        }
        Host.RegisterResource(folder + "/" + name, particle);
        return particle;
    }
}
