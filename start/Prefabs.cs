// The prefabs the Unity project would hold, where the game's code looks for a component on what
// it loads or instantiates: built from the game's own components, with blank art.
using System;
using UnityEngine;

public static partial class Prefabs
{
    // Resource folders (ResourcePaths, the game's index of Resources/) holding art other than prefabs
    private static readonly string[] TEXTURES = { "AspectIcons", "BreathIcons", "CharacterPortraits", "ControllerIcons", "RandomIcons", "SpellIcons", "SpiritIcons", "WeaponIcons", "Particle/Textures", "SeasonalAssets/Textures", "Minimap/MinimapIcons/" };

    public static void Register()
    {
        foreach (string folder in TEXTURES)
        {
            Blanks(folder, typeof(Texture2D));
        }
        Blanks("Audio", typeof(AudioClip));
        Blanks("Minimap/Materials", typeof(Material));
        RegisterFrontEnd();
        RegisterLevel();
        RegisterEnemies();
        RegisterCombat();
        RegisterLoot();
        RegisterItems();
        RegisterContainers();
        RegisterRooms();
        RegisterGods();
        RegisterBosses();
        RegisterAstral();
        RegisterSummary();
        RegisterTools();
        RegisterTutorial();
        Host.RegisterResource("AspectObjects/EyeOfBalor", Prefab("EyeOfBalor", typeof(MeshRenderer), typeof(EyeOfBalor)));
        Host.RegisterResource("Minimap/MinimapIcons/MinimapIcon", Prefab("MinimapIcon", typeof(GUITexture), typeof(MinimapIcon)));
    }

    // Each area's prefabs, in its own file (Prefabs.<Area>.cs); an area may load what those
    // before it registered
    static partial void RegisterFrontEnd();
    static partial void RegisterLevel();
    static partial void RegisterEnemies();
    static partial void RegisterCombat();
    static partial void RegisterLoot();
    static partial void RegisterItems();
    static partial void RegisterContainers();
    static partial void RegisterRooms();
    static partial void RegisterGods();
    static partial void RegisterBosses();
    static partial void RegisterAstral();
    static partial void RegisterSummary();
    static partial void RegisterTools();
    static partial void RegisterTutorial();

    private static void Blanks(string a_folder, Type a_type)
    {
        foreach (string path in ResourcePaths.FilepathsInDirectoryRecursive(a_folder))
        {
            Host.RegisterResource(path, Resources.Load(path, a_type));
        }
    }

    public static GameObject Prefab(string a_name, params Type[] a_components)
    {
        GameObject prefab = Host.CreatePrefab(a_name);
        foreach (Type type in a_components)
        {
            Scenes.Blank(prefab.AddComponent(type));
        }
        return prefab;
    }

    public static GameObject Child(GameObject a_parent, string a_name, params Type[] a_components)
    {
        GameObject child = Scenes.Child(a_parent, a_name);
        foreach (Type type in a_components)
        {
            Scenes.Blank(child.AddComponent(type));
        }
        return child;
    }

    // A hero: its Player class with the CharacterController, Movement and InputManager it needs,
    // the child points the code reads, and a start weapon and spell.
    public static GameObject Hero(Type a_heroType)
    {
        GameObject hero = Prefab(a_heroType.Name, typeof(CharacterController), a_heroType, typeof(Movement), typeof(InputManager), typeof(Animation));
        hero.tag = "Player";
        // The game takes the transform as the feet
        CharacterController controller = hero.GetComponent<CharacterController>();
        controller.center = new Vector3(0.0f, controller.height / 2.0f, 0.0f);
        Child(Child(hero, "mesh"), "Renderer", typeof(SkinnedMeshRenderer));
        // The bones a taken pickup floats to: over the head, then into the hips
        Child(hero, "head").transform.localPosition = new Vector3(0.0f, 3.0f, 0.0f);
        Child(hero, "Hips").transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
        GameObject castPoint = Child(hero, "SpellCastPoint");
        // The casting hand, high enough that a spell aimed up starts above the floor
        castPoint.transform.localPosition = new Vector3(0.0f, controller.height, 0.0f);
        GameObject indicator = Child(hero, "Indicator", typeof(MeshRenderer), typeof(Indicator));
        indicator.tag = "Indicator";
        Player player = hero.GetComponent<Player>();
        player.m_leftHand = Child(hero, "LeftHand").transform;
        player.m_weaponEquipPoint = Child(hero, "WeaponEquipPoint").transform;
        player.m_headPoint = Child(hero, "HeadPoint").transform;
        InputManager input = hero.GetComponent<InputManager>();
        input.m_castDirectionArrow = Child(hero, "CastDirectionArrow", typeof(MeshRenderer));
        input.m_spellCastPoint = castPoint;
        HeroPieces(hero);
        Weapon.WeaponType weaponType;
        Enum.TryParse("TYPE_" + (a_heroType == typeof(Gilgamesh) ? "Gil" : a_heroType.Name), out weaponType);
        player.m_startWeapon = Weapon(weaponType);
        player.m_startSpell = Spell(typeof(Spell_Bullet));
        Arm(player);
        return hero;
    }

    // A weapon as the loot holds it: the pickup beside the weapon under one root
    public static GameObject Weapon(Weapon.WeaponType a_type, Type a_weaponClass = null)
    {
        GameObject root = Prefab("Weapon_" + a_type);
        PickupTrigger(Child(root, "PickupCollider", typeof(SphereCollider), typeof(Pickup_Weapon)));
        GameObject weapon = Child(root, "Weapon", typeof(BoxCollider), a_weaponClass ?? typeof(Weapon), typeof(MeshRenderer));
        weapon.GetComponent<Collider>().isTrigger = true;
        weapon.GetComponent<Weapon>().m_weaponType = a_type;
        return root;
    }

    // A spell as the loot holds it: the spell with its scroll pickup, and its projectile
    public static GameObject Spell(Type a_spellType)
    {
        GameObject spell = Prefab(a_spellType.Name, a_spellType);
        PickupTrigger(Child(spell, "SPELL_Scroll", typeof(SphereCollider), typeof(MeshRenderer), typeof(Pickup_Spell)));
        spell.GetComponent<Spell>().m_spellProjectile = SpellProjectile(a_spellType.Name + "Projectile");
        return spell;
    }

    // A spell's projectile: SpellMovement on a trigger
    public static GameObject SpellProjectile(string a_name)
    {
        GameObject projectile = Prefab(a_name, typeof(SphereCollider), typeof(SpellMovement));
        projectile.GetComponent<Collider>().isTrigger = true;
        // Layer.SpellProjectiles, which the projectiles' own casts leave out
        projectile.layer = 9;
        return projectile;
    }
}
