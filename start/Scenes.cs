// The scenes and prefabs the Unity project would hold, built from the game's own components with
// the names, child names and tags the code looks up. Art stays blank (Resources' placeholders).
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene's objects inside lambdas that Host runs on load, all under inactive roots that
/// are switched on at the end, so components wake with their fields already set.
/// </summary>
public static class Scenes
{
    public const string SPLASH = "Splash";
    public static readonly string[] SCENES = { SPLASH, "Title", "Tutorial", "GameLevel", "GameOver", "Victory", "BattleRoom" };

    // The heroes in select order (GameManager.m_players)
    public static readonly Type[] HEROES = { typeof(Memnon), typeof(Theseus), typeof(Gilgamesh), typeof(Chulainn), typeof(Ghat), typeof(Midas), typeof(Hanuman) };

    public static void Register()
    {
        // Each scene builds its own main camera; only the level-like scenes pass true for the
        // follow camera and effect children, and every scene but iTweenSample calls Persistent.
        Host.RegisterScene(SPLASH, () => { Camera(false); Persistent(); Root("SplashScreen").AddComponent<SplashScreen>(); });
        Host.RegisterScene("Title", () => { Camera(false); Persistent(); Title(); });
        Host.RegisterScene("Tutorial", () => { Camera(true); Persistent(); MinimapCamera(); });
        Host.RegisterScene("GameLevel", () => { Camera(true); Persistent(); MinimapCamera(); });
        Host.RegisterScene("GameOver", () => { Camera(false); Persistent(); FadingScreen<GameOverScreen>(); });
        Host.RegisterScene("Victory", () => { Camera(false); Persistent(); FadingScreen<VictoryScreen>(); });
        Host.RegisterScene("BattleRoom", () => { Camera(true); Persistent(); BattleRoom(); });
        // Built entirely by Prefabs.ITweenSample, with no camera or GameManager root from here.
        Host.RegisterScene("iTweenSample", Prefabs.ITweenSample);
        // Scene builders run only when Host loads a scene, which Program does after Register
        // returns, so the prefabs and axes below exist before any builder runs.
        Prefabs.Register();
        // The project's Input Manager: an axis for each button, named as InputManager reads it
        foreach (ButtonType button in Enum.GetValues(typeof(ButtonType)))
        {
            // A button that ToKeyCode rejects, or whose name is shorter than the prefix, throws
            // and is skipped here.
            try
            {
                // The axis is the enum name minus "BUTTON_", so a value named BUTTON_A would bind
                // the axis "A".
                Host.BindAxis(button.ToString().Substring("BUTTON_".Length), button.ToKeyCode());
            }
            catch (Exception)
            {
                // Analog axes and triggers are set by the host as values
            }
        }
    }

    /// <summary>
    /// Without a tag the object keeps Unity's default tag.
    /// </summary>
    public static GameObject Root(string a_name, string a_tag = null)
    {
        GameObject go = new GameObject(a_name);
        if (a_tag != null)
        {
            go.tag = a_tag;
        }
        return go;
    }

    public static GameObject Child(GameObject a_parent, string a_name, string a_tag = null)
    {
        GameObject go = Root(a_name, a_tag);
        go.transform.parent = a_parent.transform;
        // The child sits on its parent's origin; callers move it afterwards when the code needs an
        // offset.
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public static T Add<T>(GameObject a_object) where T : Component
    {
        // Blanking right after AddComponent fills the art fields before the object is activated,
        // so the component wakes with them set.
        T component = a_object.AddComponent<T>();
        Blank(component);
        return component;
    }

    // Fills the asset fields a scene would have set (textures, fonts, movies, styles) with blanks.
    public static void Blank(object a_component)
    {
        // Only public instance fields are filled; private and static fields stay as they are.
        foreach (FieldInfo field in a_component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A field already holding a value keeps it, so initializers and earlier assignments
            // win.
            if (field.GetValue(a_component) != null)
            {
                continue;
            }
            // GUIStyle is not a UnityEngine.Object, so IsArt would miss it; it gets a fresh
            // default style.
            if (field.FieldType == typeof(GUIStyle))
            {
                field.SetValue(a_component, new GUIStyle());
            }
            else if (IsArt(field.FieldType))
            {
                field.SetValue(a_component, Resources.Load("Blank/" + field.Name, field.FieldType));
            }
            else if (field.FieldType.IsArray && IsArt(field.FieldType.GetElementType()))
            {
                // Art arrays (hearts, bars, pot looks): eight blanks
                Array art = Array.CreateInstance(field.FieldType.GetElementType(), 8);
                for (int i = 0; i < art.Length; ++i)
                {
                    // Element i loads "Blank/" plus the field name plus i, e.g. a field m_hearts
                    // gets Blank/m_hearts0 through Blank/m_hearts7.
                    art.SetValue(Resources.Load("Blank/" + field.Name + i, field.FieldType.GetElementType()), i);
                }
                field.SetValue(a_component, art);
            }
        }
    }

    private static bool IsArt(Type a_type)
    {
        // Assets such as Texture2D, Material or AudioClip count as art; Components and GameObjects
        // do not, so links to scene objects and prefabs stay null.
        return typeof(UnityEngine.Object).IsAssignableFrom(a_type) && !typeof(Component).IsAssignableFrom(a_type) && a_type != typeof(GameObject);
    }

    // The "GameManager"-tagged root, kept by DontDestroyOnLoad; only the first scene holds it.
    private static void Persistent()
    {
        // A root left from an earlier scene is found by its tag, so reloading a scene does not
        // build a second one.
        if (GameObject.FindWithTag("GameManager") != null)
        {
            return;
        }
        GameObject root = Root("GameManager", "GameManager");
        // Kept inactive until every HUD and all heroes are in place, so no GameManager component
        // wakes on a half-built tree.
        root.SetActive(false);
        GameObject gui = Child(root, "GUIManager");
        Add<GUIManager>(gui);
        Add<PlayerHUD>(Child(gui, "PlayerHUD"));
        Add<MiniMap>(Child(gui, "MiniMap"));
        Add<AspectHUD>(Child(gui, "AspectHUD"));
        Add<AspectEquipConflictHUD>(Child(gui, "AspectEquipConflictHUD"));
        Add<WeaponHUD>(Child(gui, "WeaponHUD"));
        Add<MessageHUD>(Child(gui, "MessageHUD"));
        Add<SpellHUD>(Child(gui, "SpellHUD"));
        Add<PausedHUD>(Child(gui, "PausedHUD"));
        Add<StatsHUD>(Child(gui, "StatsHUD"));
        Add<SettingsHUD>(Child(gui, "SettingsHUD"));
        Add<BossHealthBar>(Child(gui, "BossHealthBar"));
        Add<PlayerInfoHUD>(Child(gui, "PlayerInfoHUD"));
        Add<ControlsHUD>(Child(gui, "ControlsHUD"));
        // Added without Blank, so its public fields keep whatever AddComponent gives them.
        root.AddComponent<Steamworks>();
        GameManager manager = Add<GameManager>(root);
        // GameObject arrays are not art, so Blank leaves them null; they are set here by hand.
        manager.m_preLoadMeshes = new GameObject[0];
        manager.m_players = new GameObject[HEROES.Length];
        for (int i = 0; i < HEROES.Length; ++i)
        {
            // m_players follows HEROES' order, the order the title's icon arrays use too.
            manager.m_players[i] = Prefabs.Hero(HEROES[i]);
        }
        root.SetActive(true);
    }

    private static void Camera(bool a_inLevel)
    {
        GameObject camera = Root("Main Camera", "MainCamera");
        // Inactive while its effects are added, then switched on once.
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        Add<Fade>(camera);
        if (a_inLevel)
        {
            Add<CameraFollow>(camera);
            camera.AddComponent<ScreenOverlay>();
            camera.AddComponent<Bloom>();
            camera.AddComponent<GlobalFog>();
            camera.AddComponent<NoiseAndGrain>();
            camera.AddComponent<Vignetting>();
            // Child cameras for render layers, each with its own effects, named as the code looks
            // them up.
            GameObject player = Child(camera, "4_Player");
            player.AddComponent<Camera>();
            player.AddComponent<GlowEffect>();
            GameObject middle = Child(camera, "12_MidgroundPerspective");
            middle.AddComponent<Camera>();
            middle.AddComponent<Blur>();
            GameObject back = Child(camera, "13_BackPerspective");
            back.AddComponent<Camera>();
            back.AddComponent<SunShafts>();
            back.AddComponent<ColorCorrectionEffect>();
            back.AddComponent<Blur>();
            Add<SeasonalEffects>(camera);
        }
        camera.SetActive(true);
    }

    private static void MinimapCamera()
    {
        GameObject camera = Root("Minimap Camera", "MinimapCamera");
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        // The minimap camera also follows, via its own CameraFollow.
        Add<MinimapManager>(camera);
        Add<CameraFollow>(camera);
        camera.SetActive(true);
    }

    private static void Title()
    {
        GameObject title = Root("TitleScreen");
        title.SetActive(false);
        GameObject logo = Child(title, "Logo");
        logo.AddComponent<MeshRenderer>();
        // The nested path the title code walks to reach the glow's renderer.
        Child(Child(Child(logo, "ASTRAL_Swirls"), "GlowContainer"), "Glow").AddComponent<MeshRenderer>();
        TitleScreen screen = Add<TitleScreen>(title);
        screen.m_logo = logo;
        screen.m_playerOneSpawnPoint = Child(title, "P1Spawn").transform;
        screen.m_playerOneMoveToPoint = Child(title, "P1MoveTo").transform;
        screen.m_playerTwoSpawnPoint = Child(title, "P2Spawn").transform;
        screen.m_playerTwoMoveToPoint = Child(title, "P2MoveTo").transform;
        // Each icon array runs parallel to HEROES, one entry per hero.
        screen.m_characterUnlockedIcons = Icons("Unlocked");
        screen.m_characterLockedIcons = Icons("Locked");
        screen.m_characterSelectorIcons = Icons("Selector");
        // The credits movie: blank, two minutes long
        screen.m_creditsMovie = Host.MakeMovie("Credits", 120.0f);
        title.SetActive(true);
    }

    private static Texture2D[] Icons(string a_kind)
    {
        Texture2D[] icons = new Texture2D[HEROES.Length];
        for (int i = 0; i < icons.Length; ++i)
        {
            // E.g. kind "Locked" and Memnon load Blank/LockedMemnon; the as cast gives null if the
            // load is not a Texture2D.
            icons[i] = Resources.Load("Blank/" + a_kind + HEROES[i].Name, typeof(Texture2D)) as Texture2D;
        }
        return icons;
    }

    // A screen that fades in: the screen's class beside its Fade
    private static void FadingScreen<T>() where T : MonoBehaviour
    {
        // Named after the screen's class, e.g. "GameOverScreen".
        GameObject screen = Root(typeof(T).Name);
        screen.SetActive(false);
        // The Fade goes on before the screen, so both are on the object when it is activated.
        Add<Fade>(screen);
        Add<T>(screen);
        screen.SetActive(true);
    }

    private static void BattleRoom()
    {
        GameObject room = Root("BattleRoom");
        room.SetActive(false);
        // The four camera bounds are found by tag; all sit at the room's origin since Child zeroes
        // their positions.
        Child(room, "BottomBoundary", "BottomCameraBoundary");
        Child(room, "TopBoundary", "TopCameraBoundary");
        Child(room, "LeftBoundary", "LeftCameraBoundary");
        Child(room, "RightBoundary", "RightCameraBoundary");
        // FillBattleRoom sets up the BattleRoomGUI while the room is still inactive.
        Prefabs.FillBattleRoom(Add<BattleRoomGUI>(room));
        room.SetActive(true);
    }
}
