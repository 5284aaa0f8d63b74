// The enemies (Enemies area): every "Characters/Enemies/<Name>" prefab the game loads, built
// from its own enemy class and AI with the children, fields, spells and projectiles their code
// reads; the projectiles they throw ("Weapons/Projectiles/..."), the poison cloud, the egg,
// "Misc/DamageText"; the Waypoint points of the rooms and the archetype mixes of their enemy
// spawn points. One public builder per family, for the bosses, fight rooms and tutorial.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
    // The floor's waypoints: a walkable line from wall to wall, this far apart, this high
    public const float WAYPOINT_SPACING = 8.0f;
    public const float WAYPOINT_Y = 1.0f;

    // The archetype mixes of a plain room's three spawn points (ENEMY_SPAWN_X): ground fighters,
    // fliers and ranged, the large ones and the worms; each point spawns one of its mix
    public static readonly ArchetypeSpawner.Archetype[][] ENEMY_MIXES =
    {
        new[] { ArchetypeSpawner.Archetype.GroundEnemySmall, ArchetypeSpawner.Archetype.Grunt, ArchetypeSpawner.Archetype.GruntMage, ArchetypeSpawner.Archetype.Suicide, ArchetypeSpawner.Archetype.Stalker, ArchetypeSpawner.Archetype.DemonPot },
        new[] { ArchetypeSpawner.Archetype.FlyingEnemy, ArchetypeSpawner.Archetype.SmallGroundOrFlying, ArchetypeSpawner.Archetype.RangedEnemy, ArchetypeSpawner.Archetype.Fly, ArchetypeSpawner.Archetype.SpitFly, ArchetypeSpawner.Archetype.MamaFly, ArchetypeSpawner.Archetype.Alchemist },
        new[] { ArchetypeSpawner.Archetype.GroundEnemyLarge, ArchetypeSpawner.Archetype.WormEnemy, ArchetypeSpawner.Archetype.Worm, ArchetypeSpawner.Archetype.SpitWorm, ArchetypeSpawner.Archetype.Brute },
    };

    private const string ENEMIES = "Characters/Enemies/";

    static partial void RegisterEnemies()
    {
        foreach (ProjectileType projectile in new[] { ProjectileType.PROJECTILE_WormSpit, ProjectileType.PROJECTILE_FlySpit, ProjectileType.PROJECTILE_BruteRock, ProjectileType.PROJECTILE_BruteBomb, ProjectileType.PROJECTILE_FireBomb, ProjectileType.PROJECTILE_DissolvePot })
        {
            Host.RegisterResource(projectile.ResourcePath(), Projectile(projectile));
        }
        Host.RegisterResource("Misc/DamageText", Prefab("DamageText", typeof(GUIText), typeof(DamageText)));

        // Flies: the small and common ones, the burning one, the love bugs that split in two,
        // the spitting one and the mother that lays eggs (health guessed)
        GameObject flySmall = EnemyAt(FlyPrefab("FlySmall", EnemyType.ENEMY_SmallFly, typeof(Fly), 60));
        GameObject fly = EnemyAt(FlyPrefab("Fly", EnemyType.ENEMY_Fly, typeof(Fly), 120));
        GameObject fireFly = EnemyAt(FlyPrefab("FireFly", EnemyType.ENEMY_FireFly, typeof(Fly), 150));
        EnemyAt(FlyPrefab("FlySmallSerket", EnemyType.ENEMY_SmallFlySerket, typeof(Fly), 60));
        EnemyAt(LoveBug("LoveBugSmall", EnemyType.ENEMY_LovebugSmall, 60, EnemyType.ENEMY_SmallFly));
        EnemyAt(LoveBug("LoveBug", EnemyType.ENEMY_Lovebug, 120, EnemyType.ENEMY_Fly));
        EnemyAt(LoveBug("LoveBugBurning", EnemyType.ENEMY_LovebugFire, 150, EnemyType.ENEMY_FireFly));
        EnemyAt(SpitFlyPrefab("SpitFly", EnemyType.ENEMY_SpitFly, 150));
        GameObject egg = EggPrefab("FlyEgg", flySmall);
        EnemyAt(MamaFlyPrefab("MamaFly", EnemyType.ENEMY_MamaFly, typeof(MamaFly), 400, egg));
        EnemyAt(MamaFlyPrefab("MiniBossMamaFly", EnemyType.ENEMY_MamaFly, typeof(MamaFly), 800, egg));
        EnemyAt(MamaFlyPrefab("MiniBossMamaFlySister", EnemyType.ENEMY_BossSister, typeof(SisterFly), 1000, EggPrefab("SisterFlyEgg", fly)));
        EnemyAt(MamaFlyPrefab("MiniBossMamaFlySisterP", EnemyType.ENEMY_BossPoisonSister, typeof(SisterFly), 1000, EggPrefab("SisterFireFlyEgg", fireFly)));

        // Grunt mages and the grunts of the bosses, blessings and weapons
        EnemyAt(GruntMagePrefab("GruntMage", EnemyType.ENEMY_GruntMage, 150));
        EnemyAt(GruntMagePrefab("ShieldGruntMage", EnemyType.ENEMY_ShieldGruntMage, 250));
        EnemyAt(GruntMagePrefab("ShieldGruntMageTiamat", EnemyType.ENEMY_ShieldGruntMage, 250));
        EnemyAt(GruntMagePrefab("GruntMageLabAssistant", EnemyType.ENEMY_GruntMage, 150));
        EnemyAt(GruntPrefab("ShieldGruntTiamat", EnemyType.ENEMY_ShieldGrunt, 300));
        EnemyAt(GruntPrefab("GruntLabAssistant", EnemyType.ENEMY_Grunt, 200));
        EnemyAt(GruntPrefab("MegaGrunt", EnemyType.ENEMY_Grunt, 1000));

        // Worms: the biting one, the spitting ones (one, three at a time, the big one)
        EnemyAt(WormPrefab("Worm", 300));
        EnemyAt(SpitWormPrefab("SpitWorm", 250, 1));
        EnemyAt(SpitWormPrefab("SpitWorm3Way", 250, 3));
        EnemyAt(SpitWormPrefab("MegaSpitWorm", 800, 3));

        // Grunts with bombs on their backs, and the one that bursts into flame
        EnemyAt(SuicideGruntPrefab("SuicideGrunt", EnemyType.ENEMY_SuicideGrunt, typeof(SuicideGrunt), 100));
        EnemyAt(SuicideGruntPrefab("SuicideGruntFast", EnemyType.ENEMY_SuicideGruntFast, typeof(SuicideGrunt), 100));
        EnemyAt(SuicideGruntPrefab("BurningSuicideGrunt", EnemyType.ENEMY_SuicideGrunt, typeof(BurningSuicideGrunt), 150));
        EnemyAt(SuicideGruntPrefab("MegaSuicideGrunt", EnemyType.ENEMY_SuicideGrunt, typeof(MegaSuicideGrunt), 600));

        EnemyAt(AlchemistPrefab("Alchemist", typeof(Alchemist), 200));
        EnemyAt(AlchemistPrefab("IceAlchemist", typeof(IceAlchemist), 200));
        EnemyAt(AlchemistPrefab("LightningAlchemist", typeof(LightningAlchemist), 200));
        EnemyAt(StalkerPrefab("Stalker", EnemyType.ENEMY_Stalker, 250));
        EnemyAt(StalkerPrefab("ShieldStalker", EnemyType.ENEMY_ShieldStalker, 400));
        EnemyAt(BrutePrefab("Brute", 800));
        EnemyAt(BrutePrefab("MiniBossBrute", 1600));
        // Gilgamesh's friend, who comes to fight at the hero's side (a brute: guessed)
        EnemyAt(BrutePrefab("Enkidu", 800));
        EnemyAt(DemonPotPrefab());
        EnemyAt(FrozenOrbPrefab());
        EnemyAt(AstralTearPrefab());
        EnemyAt(TestDummyPrefab("TestDummy", 1000));
        EnemyAt(TestDummyPrefab("HealthyTestDummy", 100000));
    }

    // Registers an enemy under "Characters/Enemies/<its name>"
    private static GameObject EnemyAt(GameObject a_enemy)
    {
        Host.RegisterResource(ENEMIES + a_enemy.name, a_enemy);
        return a_enemy;
    }

    // An enemy of a family on EnemyPrefab's body: its class, AI (if any) and movement, its type,
    // an Animation (the clips its code plays), the designer's stats its Start reads (guessed:
    // health as given, 25 melee and ranged power, half a second of knockback, 0.3 s dashes)
    // and the weapon of its own body it fights with (a_range: its reach)
    public static GameObject EnemyBody(string a_name, EnemyType a_type, Type a_class, Type a_ai, int a_health, Weapon.WeaponType a_weapon, float a_range, Type a_movement = null)
    {
        GameObject enemy = EnemyPrefab(a_name, a_class, a_ai, a_movement);
        enemy.AddComponent<Animation>();
        Enemy body = enemy.GetComponent<Enemy>();
        body.m_type = a_type;
        foreach (KeyValuePair<string, object> stat in new Dictionary<string, object> { { "m_eMaxHealth", a_health }, { "m_eMeleePower", 25 }, { "m_eRangedPower", 25 }, { "m_eKnockbackTime", 0.5f }, { "m_eDashTime", 0.3f } })
        {
            System.Reflection.FieldInfo field = a_class.GetField(stat.Key);
            if (field != null)
            {
                field.SetValue(body, stat.Value);
            }
        }
        // The weapon's times and push as the Grunt's staff; its damage the melee power
        global::Weapon weapon = Child(enemy, "Weapon", typeof(global::Weapon)).GetComponent<global::Weapon>();
        weapon.m_weaponType = a_weapon;
        weapon.m_damage = 25;
        weapon.m_range = a_range;
        weapon.m_launchFactor = 20;
        weapon.m_windUpTime = 0.5f;
        weapon.m_swingTime = 0.3f;
        weapon.m_followUpTime = 0.4f;
        return enemy;
    }

    private static Transform Part(GameObject a_parent, string a_name, Vector3 a_position, params Type[] a_components)
    {
        GameObject part = Child(a_parent, a_name, a_components);
        part.transform.localPosition = a_position;
        return part.transform;
    }

    // A trigger box on a_parent, a_size big around its centre, on the layer casts ignore
    private static GameObject Trigger(GameObject a_parent, string a_name, Vector3 a_size, params Type[] a_components)
    {
        List<Type> types = new List<Type> { typeof(BoxCollider) };
        types.AddRange(a_components);
        GameObject box = Child(a_parent, a_name, types.ToArray());
        box.layer = 2;
        BoxCollider collider = box.GetComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = a_size;
        return box;
    }

    // The head a hit in the air lands on and the launch collider under the body, both turned
    // off while a worm or alchemist hides
    private static void HeadAndLaunchCollider(GameObject a_enemy)
    {
        GameObject head = Trigger(a_enemy, "Head", new Vector3(2.0f, 2.0f, 2.0f), typeof(EnemyHead));
        head.tag = "EnemyCollider";
        head.layer = 11;
        head.transform.localPosition = new Vector3(0.0f, 3.5f, 0.0f);
        LaunchCollider(a_enemy);
    }

    // The launch collider under the body ("ChildCollider", as the bosses look it up) that hurts
    // the foes a launched enemy flies into; spells and sight pass through it
    public static void LaunchCollider(GameObject a_enemy)
    {
        GameObject launch = Trigger(a_enemy, "ChildCollider", new Vector3(2.0f, 4.0f, 2.0f), typeof(EnemyLaunchCollider));
        launch.tag = "EnemyCollider";
        launch.transform.localPosition = new Vector3(0.0f, 2.0f, 0.0f);
    }

    // A spell of the enemy's: the spell, its scroll and its projectile; a_damage per hit
    private static GameObject EnemySpell(Type a_spellType, int a_damage, float a_speed)
    {
        GameObject spell = Spell(a_spellType);
        Spell body = spell.GetComponent<Spell>();
        body.m_spellDamage = a_damage;
        body.m_staggerDamage = 10;
        body.m_speed = a_speed;
        body.m_lifetime = 3.0f;
        return spell;
    }

    // A fly: its class and AI on FlyMovement without gravity, the spine whose two bones give the
    // way its head points (forward and down), and the counter of the walls it bumps into
    public static GameObject FlyPrefab(string a_name, EnemyType a_type, Type a_class, int a_health, Type a_ai = null)
    {
        GameObject fly = EnemyBody(a_name, a_type, a_class, a_ai ?? typeof(AI_Fly), a_health, global::Weapon.WeaponType.TYPE_Generic, 10.0f, typeof(FlyMovement));
        CharacterController controller = fly.GetComponent<CharacterController>();
        controller.height = 2.0f;
        controller.center = new Vector3(0.0f, 1.0f, 0.0f);
        Movement movement = fly.GetComponent<Movement>();
        // Flies float (no gravity) and fly faster than a grunt walks: guessed
        movement.m_gravity = 0.0f;
        movement.m_moveSpeed = 14.0f;
        Transform spine1 = Part(Child(Child(fly, "joints"), "Hips"), "spine1", new Vector3(0.0f, 1.0f, 0.0f));
        Part(spine1.gameObject, "spine2", new Vector3(0.0f, -1.0f, 1.0f));
        GameObject counter = Trigger(fly, "WallCounter", new Vector3(2.5f, 2.5f, 2.5f), typeof(TriggerTaggedCounter));
        counter.GetComponent<TriggerTaggedCounter>().m_tag = "Seasonal";
        return fly;
    }

    // A love bug: a fly with an egg on its back (joints2) that splits off a fly of a_spawnType
    private static GameObject LoveBug(string a_name, EnemyType a_type, int a_health, EnemyType a_spawnType)
    {
        GameObject bug = FlyPrefab(a_name, a_type, typeof(FlyLovebug), a_health);
        Child(bug.transform.Find("joints/Hips").gameObject, "joints2", typeof(MeshRenderer));
        bug.GetComponent<FlyLovebug>().m_spawnType = a_spawnType;
        return bug;
    }

    // The spitting fly: its spit cast point under the head, and its spits (straight, then waving
    // from floor 5)
    public static GameObject SpitFlyPrefab(string a_name, EnemyType a_type, int a_health)
    {
        GameObject fly = FlyPrefab(a_name, a_type, typeof(SpitFly), a_health, typeof(AI_SpitFly));
        fly.transform.FindChild("Weapon").GetComponent<global::Weapon>().m_weaponType = global::Weapon.WeaponType.TYPE_Staff;
        SpitFly spitter = fly.GetComponent<SpitFly>();
        spitter.m_spitCastPoint = Part(fly, "SpitCastPoint", new Vector3(0.0f, 0.5f, 1.0f)).gameObject;
        spitter.m_spitSpeed = 30.0f;
        spitter.m_startSpell = EnemySpell(typeof(Spell_FlySpitNormal), 25, 30.0f);
        spitter.m_spellUpgrade = EnemySpell(typeof(Spell_FlySpitSine), 25, 30.0f);
        Spell_FlySpitSine sine = spitter.m_spellUpgrade.GetComponent<Spell_FlySpitSine>();
        sine.m_sinePeriod = 0.5f;
        sine.m_sineAmplitude = 2.0f;
        return fly;
    }

    // A mother fly (or a Sister): lays a_egg from its birth point under the body
    public static GameObject MamaFlyPrefab(string a_name, EnemyType a_type, Type a_class, int a_health, GameObject a_egg)
    {
        GameObject mama = FlyPrefab(a_name, a_type, a_class, a_health, typeof(AI_MamaFly));
        MamaFly body = mama.GetComponent<MamaFly>();
        body.m_egg = a_egg;
        body.m_babyEnemy = a_egg.GetComponent<Egg>().m_hatchling;
        body.m_birthPoint = Part(mama, "BirthPoint", new Vector3(0.0f, -0.5f, 0.0f)).gameObject;
        mama.GetComponent<AI_MamaFly>().m_isSister = a_class == typeof(SisterFly);
        return mama;
    }

    // An egg that hatches a_hatchling: a body that falls, tagged as the container it is
    public static GameObject EggPrefab(string a_name, GameObject a_hatchling)
    {
        GameObject egg = Prefab(a_name, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(Egg));
        egg.tag = "SeasonalContainer";
        egg.GetComponent<Egg>().m_hatchling = a_hatchling;
        return egg;
    }

    // A grunt mage: the grunt's stats, the end of its staff it casts from, its bolt
    public static GameObject GruntMagePrefab(string a_name, EnemyType a_type, int a_health)
    {
        GameObject mage = EnemyBody(a_name, a_type, typeof(GruntMage), typeof(AI_GruntMage), a_health, global::Weapon.WeaponType.TYPE_Staff, 6.0f);
        GruntMage body = mage.GetComponent<GruntMage>();
        // The end of its staff, held at its middle: it aims from there at the middle of its foe (guessed)
        body.m_castPoint = Part(mage, "CastPoint", new Vector3(0.0f, 2.0f, 1.5f));
        body.m_startSpell = EnemySpell(typeof(Spell_GruntMage), 25, 30.0f);
        LaunchCollider(mage);
        return mage;
    }

    // The worm: head and launch collider, the sand it guards (WormTerritory) and the poison it
    // leaves on hard floors
    public static GameObject WormPrefab(string a_name, int a_health)
    {
        GameObject worm = EnemyBody(a_name, EnemyType.ENEMY_Worm, typeof(Worm), typeof(AI_Worm), a_health, global::Weapon.WeaponType.TYPE_Generic, 6.0f);
        HeadAndLaunchCollider(worm);
        // The worm's pivot sits a unit under the ground it rises from (it sinks it so)
        worm.GetComponent<CharacterController>().center += Vector3.up;
        Trigger(worm, "Territory", Vector3.one, typeof(WormTerritory));
        Worm body = worm.GetComponent<Worm>();
        body.m_rayEndPoint = Part(worm, "RayEndPoint", new Vector3(0.0f, 4.0f, 6.0f));
        body.m_hardPoisonSpawn = PoisonCloudPrefab();
        return worm;
    }

    // A poison cloud: a trigger that poisons and slows who stands in it for its lifetime
    public static GameObject PoisonCloudPrefab()
    {
        GameObject cloud = Prefab("PoisonCloud", typeof(SphereCollider), typeof(ParticleSystem), typeof(PoisonCloud));
        cloud.GetComponent<SphereCollider>().isTrigger = true;
        cloud.GetComponent<SphereCollider>().radius = 4.0f;
        // Five seconds of poison: guessed
        cloud.GetComponent<PoisonCloud>().m_lifetime = 5.0f;
        return cloud;
    }

    // A spitting worm: head and launch collider, the spit and where it leaves the mouth, and
    // how many spits it fires at a time
    public static GameObject SpitWormPrefab(string a_name, int a_health, int a_spits)
    {
        GameObject worm = EnemyBody(a_name, EnemyType.ENEMY_SpitWorm, typeof(SpitWorm), typeof(AI_SpitWorm), a_health, global::Weapon.WeaponType.TYPE_Generic, 6.0f);
        HeadAndLaunchCollider(worm);
        SpitWorm body = worm.GetComponent<SpitWorm>();
        body.m_spitProjectile = Resources.Load(ProjectileType.PROJECTILE_WormSpit.ResourcePath()) as GameObject;
        body.m_spitCastPoint = Part(worm, "SpitCastPoint", new Vector3(0.0f, 4.0f, 1.0f)).gameObject;
        // The force per unit of distance that lands a spit on a target 15 to 20 units away: guessed
        body.m_spitRange = 33.0f;
        body.m_spitMinRange = 5.0f;
        body.ProjectileCount = a_spits;
        return worm;
    }

    // A suicide grunt: the bomb on its back that it lights when it reaches the hero; the burning
    // one has the fire it bursts into instead
    public static GameObject SuicideGruntPrefab(string a_name, EnemyType a_type, Type a_class, int a_health)
    {
        GameObject grunt = EnemyBody(a_name, a_type, a_class, typeof(AI_SuicideGrunt), a_health, global::Weapon.WeaponType.TYPE_Staff, 4.0f);
        if (a_class == typeof(BurningSuicideGrunt))
        {
            GameObject fire = Trigger(grunt, "Ignition", new Vector3(4.0f, 4.0f, 4.0f), typeof(ParticleSystem));
            fire.transform.localPosition = new Vector3(0.0f, 2.0f, 0.0f);
            fire.SetActive(false);
            grunt.GetComponent<BurningSuicideGrunt>().m_ignitionObjects = new[] { fire };
            return grunt;
        }
        if (a_name.Contains("Fast"))
        {
            // The fast one runs half again as fast: guessed
            grunt.GetComponent<Movement>().m_moveSpeed *= 1.5f;
        }
        GameObject bomb = Child(grunt, "Backpack", typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(Barrel));
        bomb.transform.localPosition = new Vector3(0.0f, 2.5f, -1.0f);
        bomb.GetComponent<BoxCollider>().isTrigger = true;
        bomb.GetComponent<Rigidbody>().isKinematic = true;
        bomb.GetComponent<Barrel>().m_isBackpack = true;
        return grunt;
    }

    // An alchemist (fire, ice or lightning): head and launch collider, the hand it throws from,
    // its spell (thrown from floor 9, or frost for the ice one); the lightning one's storm zone
    public static GameObject AlchemistPrefab(string a_name, Type a_class, int a_health)
    {
        GameObject alchemist = EnemyBody(a_name, EnemyType.ENEMY_Alchemist, a_class, typeof(AI_Alchemist), a_health, global::Weapon.WeaponType.TYPE_Generic, 6.0f);
        HeadAndLaunchCollider(alchemist);
        Alchemist body = alchemist.GetComponent<Alchemist>();
        body.m_throwOrigin = Part(alchemist, "ThrowOrigin", new Vector3(0.0f, 4.0f, 1.0f));
        body.m_throwSpeed = 30.0f;
        body.m_startSpell = EnemySpell(typeof(Spell_Bullet), 25, 30.0f);
        if (a_class == typeof(LightningAlchemist))
        {
            // The storm it calls down reaches 15 units either side of it, whichever way it turns: guessed
            GameObject zone = Trigger(alchemist, "LightningZone", new Vector3(30.0f, 10.0f, 30.0f));
            zone.transform.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
            zone.SetActive(false);
            alchemist.GetComponent<LightningAlchemist>().m_damageZone = zone;
        }
        return alchemist;
    }

    // A stalker (or of a_class, a kind of stalker): the point it throws its stars from, its
    // stars, how many and how far
    public static GameObject StalkerPrefab(string a_name, EnemyType a_type, int a_health, Type a_class = null)
    {
        GameObject stalker = EnemyBody(a_name, a_type, a_class ?? typeof(Stalker), typeof(AI_Stalker), a_health, global::Weapon.WeaponType.TYPE_Staff, 6.0f);
        Stalker body = stalker.GetComponent<Stalker>();
        body.m_castPoint = Part(stalker, "CastPoint", new Vector3(0.0f, 3.0f, 1.0f));
        body.m_startSpell = EnemySpell(typeof(Spell_NinjaStar), 25, 40.0f);
        body.m_projectile = body.m_startSpell.GetComponent<Spell>().m_spellProjectile;
        body.m_castRange = 30.0f;
        body.m_projectileCount = 3;
        stalker.GetComponent<AI_Stalker>().MagnetRange = 15.0f;
        // The trimmings its AI recolours from level 5
        stalker.GetComponent<AI_Stalker>().m_dooDads = new[] { Child(stalker, "DooDad", typeof(MeshRenderer)) };
        // Its dash carries it 20 units (half a second at 40 a second), past the slash it sweeps
        // 8 units ahead of it: guessed
        body.m_eDashTime = 0.5f;
        stalker.GetComponent<Movement>().m_dashSpeed = 40.0f;
        return stalker;
    }

    // A brute: where it throws barrels and rocks from, the barrel and the rock, its shockwave,
    // and the ground it guards (WormTerritory); with a_ai, another mind than the brute's own
    public static GameObject BrutePrefab(string a_name, int a_health, Type a_ai = null)
    {
        GameObject brute = EnemyBody(a_name, EnemyType.ENEMY_Brute, typeof(Brute), a_ai ?? typeof(AI_Brute), a_health, global::Weapon.WeaponType.TYPE_Staff, 8.0f);
        CharacterController controller = brute.GetComponent<CharacterController>();
        controller.height = 6.0f;
        controller.radius = 1.5f;
        controller.center = new Vector3(0.0f, 3.0f, 0.0f);
        Brute body = brute.GetComponent<Brute>();
        body.m_castPoint = Part(brute, "CastPoint", new Vector3(0.0f, 5.0f, 1.5f));
        body.ThrowPoint = Part(brute, "ThrowPoint", new Vector3(0.0f, 7.0f, 0.0f));
        body.ThrownObject = Resources.Load(ProjectileType.PROJECTILE_BruteBomb.ResourcePath()) as GameObject;
        body.m_startSpell = EnemySpell(typeof(Spell_BruteRock), 50, 30.0f);
        // Throws from 10 to 40 units at a rising angle; a shockwave of 20 units in half a second
        body.ThrowMinRange = 10.0f;
        body.ThrowRange = 40.0f;
        body.ThrowHeightAngleScale = 20.0f;
        body.ThrowSpeed = 30.0f;
        body.ShockwaveMaxLength = 20.0f;
        body.ShockwaveTotalTime = 0.5f;
        body.ShockwaveTimestep = 0.05f;
        Trigger(brute, "Territory", Vector3.one, typeof(WormTerritory));
        AI_Brute ai = brute.GetComponent<AI_Brute>();
        if (ai == null)
        {
            return brute;
        }
        ai.InMeleeRangeMeleeChance = 0.6f;
        ai.InMeleeRangeShockwaveChance = 0.2f;
        ai.InMeleeRangeThrowChance = 0.2f;
        ai.InEngagementShockwaveChance = 0.3f;
        ai.InEngagementThrowChance = 0.5f;
        ai.InEngagementThrowOnlyChance = 0.2f;
        ai.ShockwaveRange = 20.0f;
        // Each quarter of its health lost it may (from floor 7) go berserk, one time in two: guessed
        ai.BerserkCheckHPAmount = a_health / 4;
        ai.BerserkChance = 0.5f;
        // What it wears from level 7, hidden before
        ai.m_dooDad = Child(brute, "DooDad", typeof(MeshRenderer));
        ai.m_dooDad.SetActive(false);
        return brute;
    }

    // The demon pot: no AI of its own; it throws from its lid when the hero comes within its
    // trigger (DemonPotCollider); its looks and the animations it plays on its "Renderer"
    public static GameObject DemonPotPrefab()
    {
        GameObject pot = EnemyBody("DemonPot", EnemyType.ENEMY_DemonPot, typeof(DemonPot), null, 150, global::Weapon.WeaponType.TYPE_Generic, 4.0f);
        pot.transform.FindChild("Renderer").gameObject.AddComponent<Animation>();
        DemonPot body = pot.GetComponent<DemonPot>();
        body.m_castPoint = Part(pot, "CastPoint", new Vector3(0.0f, 4.0f, 0.0f));
        // It lobs (its spell falls) a magic ball (the ball whose sounds are the demon pot's) that
        // hops about where it lands, some 15 units off at 18 a second: guessed
        body.m_startSpell = EnemySpell(typeof(Spell_Spawner), 25, 18.0f);
        body.m_startSpell.GetComponent<Spell_Spawner>().SpawnObject = MagicBall();
        // It wakes when the hero comes within 25 units, whichever way it turns
        Trigger(pot, "Sight", new Vector3(50.0f, 20.0f, 50.0f), typeof(DemonPotCollider));
        return pot;
    }

    // The demon pot's magic ball: hops about for its lifetime, hurting whom it touches
    public static GameObject MagicBall()
    {
        GameObject ball = Prefab("MagicBall", typeof(SphereCollider), typeof(Rigidbody), typeof(DancingSlimeball));
        ball.tag = "CleanUp";
        ball.GetComponent<DancingSlimeball>().m_magicBall = true;
        // Heavy enough (guessed) that a hop lands before the next one; it is set down facing out of
        // the ground it lands on, its body on that ground
        ball.GetComponent<Rigidbody>().mass = 3.0f;
        ball.GetComponent<SphereCollider>().center = new Vector3(0.0f, 0.0f, 0.5f);
        Trigger(ball, "DamageZone", new Vector3(2.0f, 2.0f, 2.0f), typeof(DamageZone)).transform.localPosition = new Vector3(0.0f, 0.0f, 0.5f);
        return ball;
    }

    // Humbaba's frozen orb: drifts (FlyMovement, no gravity) and shoots its shots in bursts
    public static GameObject FrozenOrbPrefab()
    {
        GameObject orb = EnemyBody("FrozenOrb", EnemyType.ENEMY_FrozenOrb, typeof(FrozenOrb), typeof(AI_FrozenOrb), 200, global::Weapon.WeaponType.TYPE_Generic, 4.0f, typeof(FlyMovement));
        orb.GetComponent<Movement>().m_gravity = 0.0f;
        orb.GetComponent<FrozenOrb>().m_startSpell = EnemySpell(typeof(Spell_Bullet), 25, 30.0f);
        AI_FrozenOrb ai = orb.GetComponent<AI_FrozenOrb>();
        ai.m_shotDelay = 1.0f;
        ai.m_shots = 3;
        return orb;
    }

    // Humbaba's astral tear: hangs where it opens and shoots down every three seconds
    public static GameObject AstralTearPrefab()
    {
        GameObject tear = EnemyBody("AstralTear", EnemyType.ENEMY_AstralTear, typeof(AstralTear), typeof(AI_AstralTear), 300, global::Weapon.WeaponType.TYPE_Generic, 4.0f);
        tear.GetComponent<Movement>().m_gravity = 0.0f;
        tear.GetComponent<AstralTear>().m_startSpell = EnemySpell(typeof(Spell_Bullet), 25, 30.0f);
        return tear;
    }

    // A training dummy; the healthy one shows its health and stagger over its head
    private static GameObject TestDummyPrefab(string a_name, int a_health)
    {
        GameObject dummy = EnemyPrefab(a_name, typeof(TestDummy), typeof(DummyAI));
        dummy.GetComponent<TestDummy>().m_eMaxHealth = a_health;
        if (a_health > 1000)
        {
            GameObject bar = Child(dummy, "HealthBar", typeof(EnemyHealthBar));
            foreach (string meter in new[] { "MeterForegroundHealth", "MeterForegroundStagger", "MeterBackground" })
            {
                Child(bar, meter, typeof(GUITexture));
            }
        }
        return dummy;
    }

    // A thrown projectile (spit, rock, bomb, pot): a falling body with its trigger and WormSpit
    public static GameObject Projectile(ProjectileType a_type)
    {
        string path = a_type.ResourcePath();
        GameObject projectile = Prefab(path.Substring(path.LastIndexOf('/') + 1), typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(WormSpit));
        projectile.layer = 9;
        projectile.GetComponent<SphereCollider>().isTrigger = true;
        projectile.GetComponent<SphereCollider>().radius = 0.75f;
        WormSpit spit = projectile.GetComponent<WormSpit>();
        spit.m_type = a_type;
        // 25 damage and stagger, bombs bursting 8 units wide: guessed
        spit.m_spitDamage = 25;
        spit.m_spitStagger = 25;
        spit.m_explosionRadius = 8;
        spit.m_explosionPower = 30;
        // A thrown rock or bomb is held in the hand without hitting until the thrower lets it go
        projectile.GetComponent<SphereCollider>().enabled = a_type.IsSpit();
        return projectile;
    }

    // The waypoints of a room's floor: a line from wall to wall at a_y, each walkable to the next
    public static Waypoint[] Waypoints(GameObject a_room, float a_halfWidth, float a_y)
    {
        List<Waypoint> points = new List<Waypoint>();
        for (float x = -a_halfWidth + WAYPOINT_SPACING / 2.0f; x < a_halfWidth; x += WAYPOINT_SPACING)
        {
            Waypoint point = Part(a_room, "Waypoint", new Vector3(x, a_y, 0.0f), typeof(Waypoint)).GetComponent<Waypoint>();
            point.JumpableLinks = new GameObject[0];
            point.JumpValues = new float[0];
            point.UnreachableLinks = new Waypoint[0];
            points.Add(point);
        }
        for (int i = 0; i < points.Count; ++i)
        {
            List<GameObject> links = new List<GameObject>();
            if (i > 0)
            {
                links.Add(points[i - 1].gameObject);
            }
            if (i + 1 < points.Count)
            {
                links.Add(points[i + 1].gameObject);
            }
            points[i].WalkableLinks = links.ToArray();
        }
        return points.ToArray();
    }
}
