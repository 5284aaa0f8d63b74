// Test helper of the Summary area: starts a run with the heroes picked on the title's select screen.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public static partial class Play
{
    // From a fresh boot: one player on the keyboard picks the hero a_steps to the right of Memnon
    // and waits until floor 1 is playing.
    public static GameManager StartRun(int a_steps = 1)
    {
        Boot();
        return ChooseHero(a_steps);
    }

    // From the title menu: Start, then the hero a_steps to the right of Memnon, until floor 1 plays
    // (or without waiting)
    public static GameManager ChooseHero(int a_steps, bool a_wait = true)
    {
        Press(KeyCode.LeftShift);
        // The failure shows the scene and the screen text, to tell where the select screen was
        // missed.
        Assert.True(Until(() => Host.ScreenText().Contains("按开始加入")), "no select: " + Application.loadedLevelName + "\n" + Host.ScreenText());
        for (int i = 0; i < a_steps; ++i)
        {
            Press(KeyCode.RightArrow);
        }
        Press(KeyCode.LeftShift);
        // Without waiting, the manager is returned as soon as the hero is accepted.
        return a_wait ? WaitForFloorOne() : Manager;
    }

    public static GameManager WaitForFloorOne()
    {
        Assert.True(Until(() => Application.loadedLevelName == "GameLevel"), "no floor: " + Application.loadedLevelName + "\n" + Host.ScreenText());
        GameManager manager = Manager;
        // Playing once the start room has lowered the heroes onto its floor (it lets them go a
        // little above it: they stand still on the floor a moment later)
        Func<bool> playing = () => manager.LevelNum == 1 && manager.State == GameManager.GameState.STATE_Active && manager.ActivePlayers.All(a_hero => a_hero.GetComponent<Player>().StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle && a_hero.GetComponent<CharacterController>().isGrounded);
        // The first match can come as a hero touches down above the floor. The check is repeated a
        // frame later so the state has to hold.
        Assert.True(Until(playing, 3000));
        Frames(1);
        Assert.True(Until(playing, 300));
        return manager;
    }

    public static Player Hero(int a_index = 0)
    {
        // Throws for an index past the active players.
        return Manager.ActivePlayers[a_index].GetComponent<Player>();
    }

    // The hero takes a blow no armour or health survives, and the run waits for the Game Over screen's stats
    public static void DieToGameOver(int a_index = 0)
    {
        // There is no attacker; 10000 damage is above any armour or health.
        Hero(a_index).TakeDamage(null, DamageType.DAMAGE_Melee, 10000, 0, Vector3.zero, 0.0f);
        Assert.True(Until(() => Application.loadedLevelName == "GameOver"));
        // Waits for the stats text itself, not only the scene, so Stat can read it.
        Assert.True(Until(() => Host.ScreenText().Contains("杀死敌人数：")));
    }

    // A pad's button (ButtonType name without "BUTTON_", e.g. "Joystick_1_Button_7") pressed for one frame
    public static void PadTap(string a_button)
    {
        // Thirty frames before each press, so two taps in a row are half a second apart at 60
        // frames a second.
        Frames(30);
        Host.SetAxis(a_button, 1.0f);
        Host.Step();
        Host.SetAxis(a_button, 0.0f);
        Host.Step();
    }

    // From a fresh boot: the keyboard player picks the hero a_steps right of Memnon, a pad player
    // joins with Start and takes Memnon; waits until floor 1 plays with both.
    public static GameManager StartCoopRun(int a_steps = 1)
    {
        Boot();
        // The pad is named before Start is pressed, so it exists when the select screen opens.
        Host.SetJoystickNames("Pad");
        Press(KeyCode.LeftShift);
        Assert.True(Until(() => Host.ScreenText().Contains("按开始加入")));
        // Button 7 (Start) joins the pad player; button 0 then accepts Memnon for it.
        PadTap("Joystick_1_Button_7");
        PadTap("Joystick_1_Button_0");
        for (int i = 0; i < a_steps; ++i)
        {
            Press(KeyCode.RightArrow);
        }
        Press(KeyCode.LeftShift);
        return WaitForFloorOne();
    }
}
