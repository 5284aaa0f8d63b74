// Test helpers for the front end: the title screen's menus, driven with the keyboard.
using System;
using System.Linq;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

public static partial class Play
{
    public static TitleScreen Title
    {
        get { return UnityEngine.Object.FindObjectOfType<TitleScreen>(); }
    }

    // Starts at the splash screen as Boot does, in the given save folder, without waiting.
    public static void Splash(string a_dataFolder)
    {
        NewEngine(a_dataFolder);
        Host.LoadScene(Scenes.SPLASH);
        NewRun();
    }

    private static bool s_bootedOnce;

    // The game's static classes that keep scene objects (PersistentManager keeps the GameManager and
    // writes the first-start defaults; SoundManager keeps the GameManager and makes its audio sources;
    // ParticleManager keeps the particles the BattleRoom loads) set up once a process, at first use.
    // Each boot is a new run of the game, after Host.Reset took those objects: from the second boot
    // on, their static constructors run again.
    public static void NewRun()
    {
        // The first boot lets the runtime run these static constructors itself. Only later boots
        // re-run them, after Host.Reset has taken their objects.
        if (s_bootedOnce)
        {
            RunStaticConstructor(typeof(PersistentManager));
            RunStaticConstructor(typeof(SoundManager));
            RunStaticConstructor(typeof(ParticleManager));
        }
        s_bootedOnce = true;
    }

    private static void RunStaticConstructor(Type a_type)
    {
        // With skipVisibility true and the type's module as owner, the emitted call can reach a
        // private type initializer. A type without a static constructor has a null
        // TypeInitializer, and Emit throws on it.
        DynamicMethod method = new DynamicMethod("Rerun" + a_type.Name, null, Type.EmptyTypes, a_type.Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Call, a_type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        method.Invoke(null, null);
    }

    // From the title menu: moves down to the item (0 Start, 1 Tutorial, 2 Options, 3 Quit) and accepts.
    public static void ChooseTitleItem(int a_item)
    {
        // Each DownArrow moves one item down from Start, so a_item 0 accepts Start directly.
        for (int i = 0; i < a_item; ++i)
        {
            Press(KeyCode.DownArrow);
        }
        Press(KeyCode.LeftShift);
    }

    // From the title menu: opens Options and moves down to the item (0 Back, 1 Journal, 2 Settings,
    // 3 Controls, 4 Credits, 5 Delete) and accepts.
    public static void ChooseOption(int a_item)
    {
        ChooseTitleItem(2);
        // Waits for the Options list, so the down presses move in it and not in the title menu.
        Assert.True(Until(() => Host.ScreenText().Contains("选项\n")), "the options did not show");
        for (int i = 0; i < a_item; ++i)
        {
            Press(KeyCode.DownArrow);
        }
        Press(KeyCode.LeftShift);
    }

    // Whether the clip at the path is on an audio source (a menu sound is on one for the frame it plays in).
    public static bool ClipOnASource(string a_clipPath)
    {
        UnityEngine.Object clip = Resources.Load(a_clipPath);
        // Compares against the loaded asset itself. If nothing is at the path, the clip is null
        // and any source without a clip matches.
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(a_source => a_source.clip == clip);
    }
}
