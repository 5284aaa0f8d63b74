using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FrontEndTests
{
    // The splash screen loads the title menu; Options, Credits plays and stops the credits; Quit ends the game
    [Fact]
    public void TitleMenuCreditsAndQuit()
    {
        Play.Boot();
        Assert.Equal("Title", Application.loadedLevelName);
        // The exact menu: four items, each ending in a newline.
        Assert.Equal("开始游戏\n教 程\n选 项\n退出\n", Host.ScreenText());
        Play.ChooseOption(4);
        MovieTexture credits = Play.Title.m_creditsMovie;
        // The credits are playing, and the options text has gone from the screen.
        Assert.True(Play.Until(() => credits.isPlaying && !Host.ScreenText().Contains("选项")));
        Play.Press(KeyCode.LeftShift);
        // Accept stops the credits and brings the options back.
        Assert.True(Play.Until(() => !credits.isPlaying && Host.ScreenText().Contains("选项")));
        Play.Press(KeyCode.Escape);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("开始游戏")));
        // Quit is the fourth title item, index 3 counting from 0.
        Play.ChooseTitleItem(3);
        Assert.True(Host.QuitRequested);
    }

    // Accept while the logo dissolves in shows the menu at once
    [Fact]
    public void AcceptDuringTheLogoDissolveShowsTheMenu()
    {
        // A fresh folder named from a new Guid, so no stored settings from other runs are read.
        Play.Splash(Path.Combine(Path.GetTempPath(), "ascendant-tests", Guid.NewGuid().ToString("N")));
        // Waits until the dissolve has started, so the accept lands in the middle of it.
        Assert.True(Play.Until(() => Play.Title != null && Play.Title.m_logo.renderer.material.GetFloat("_Dissolve") > 0.05f));
        Play.Tap(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("开始游戏"), 30));
    }

    // Theseus picked on the keyboard starts floor 1 in spring with him
    [Fact]
    public void ChoosingTheseusStartsFloorOne()
    {
        Play.Boot();
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("按开始加入")));
        Play.Press(KeyCode.RightArrow);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("提修斯")));
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Application.loadedLevelName == "GameLevel"));
        GameManager manager = Play.Manager;
        Assert.Equal(1, manager.NumPlayers);
        // Theseus is hero index 1; index 0 is Memnon, as the two-player test shows.
        Assert.Equal(1, manager.PlayerIndices[0]);
        Assert.Equal(InputType.INPUT_Keyboard, manager.PlayerInputs[0]);
        Assert.True(Play.Until(() => manager.LevelNum == 1));
        Assert.Equal(LevelManager.LevelType.LEVEL_Spring, manager.Level.LevelTheme);
        Assert.NotNull(manager.ActivePlayers[0].GetComponent<Theseus>());
        Assert.Equal(0, Player.CurrentInfluence);
    }

    // A locked hero (Gilgamesh on a fresh save) refuses selection with the fail sound
    [Fact]
    public void LockedHeroRefusesSelection()
    {
        Play.Boot();
        Play.ChooseTitleItem(0);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("按开始加入")));
        Play.Press(KeyCode.RightArrow);
        // Two steps right from the first hero reach Gilgamesh.
        Play.Press(KeyCode.RightArrow);
        Play.Frames(30);
        // The key is held for one frame so the fail sound is checked on the frame it starts.
        Host.SetKey(KeyCode.LeftShift, true);
        Play.Frames(1);
        Assert.True(Play.ClipOnASource(SoundType.SOUND_Fail.GetSFXPath()));
        Host.SetKey(KeyCode.LeftShift, false);
        Play.Frames(300);
        // Long after the refusal, the game has still not left the title.
        Assert.Equal("Title", Application.loadedLevelName);
        Assert.Contains("按开始加入", Host.ScreenText());
    }

    // A pad joining on the hero select gives a second player with its own hero and device
    [Fact]
    public void SecondDeviceJoinsAsPlayerTwo()
    {
        Play.Boot();
        Play.ChooseTitleItem(0);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("按开始加入")));
        Play.Press(KeyCode.JoystickButton0);
        // The pad never moves its cursor, so its player gets hero index 0.
        Play.Press(KeyCode.JoystickButton0);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Application.loadedLevelName == "GameLevel"));
        GameManager manager = Play.Manager;
        Assert.Equal(2, manager.NumPlayers);
        // The keyboard that chose from the title stays player one.
        Assert.Equal(new[] { 1, 0 }, manager.PlayerIndices);
        Assert.Equal(new[] { InputType.INPUT_Keyboard, InputType.INPUT_JoystickOne }, manager.PlayerInputs);
        Assert.True(Play.Until(() => manager.LevelNum == 1));
        Assert.NotNull(manager.ActivePlayers[0].GetComponent<Theseus>());
        Assert.NotNull(manager.ActivePlayers[1].GetComponent<Memnon>());
    }

    // Music at 0.5 and 1366x768 are stored, applied, and applied again on the next start
    [Fact]
    public void SettingsSurviveASecondRun()
    {
        Play.Boot();
        string save = Host.PersistentDataPath;
        Play.ChooseOption(2);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("音乐音量")));
        // Seven steps down must land exactly on 0.5.
        for (int i = 0; i < 7; ++i)
        {
            Play.Press(KeyCode.LeftArrow);
        }
        // The stored value and the manager's value must agree.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MVEK"), 3);
        Assert.Equal(0.5f, SettingsManager.MusicVolume, 3);
        UnityEngine.Object intro = Resources.Load(SoundType.SOUND_Intro.GetBGMPath());
        // The intro music that is playing now has the new volume, not just the stored setting.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a_source => a_source.clip == intro && Math.Abs(a_source.volume - 0.5f) < 0.001f);
        for (int i = 0; i < 3; ++i)
        {
            Play.Press(KeyCode.DownArrow);
        }
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        // Three rows down and two steps right pick resolution choice 2, which is 1366x768.
        Assert.Equal(2, PlayerPrefs.GetInt("SRNK"));
        Assert.Equal(1366, Screen.width);
        Assert.Equal(768, Screen.height);

        // Restarting on the same save folder reads back what the first start wrote.
        Play.Splash(save);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("开始游戏")));
        Assert.Equal(0.5f, SettingsManager.MusicVolume, 3);
        Assert.Equal(1366, Screen.width);
        Assert.Equal(768, Screen.height);
    }

    // Keyboard Jump rebound to Q is stored and answers Q; restoring the defaults brings the HUD's own back
    [Fact]
    public void RebindingJumpToQ()
    {
        Play.Boot();
        Play.ChooseOption(3);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("重新绑定按键")));
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("按任何键绑定到")));
        // Up, down, left, right, melee, launch, jump, parry, dashes, stance, item, map, pause, accept, cancel:
        // Escape goes to both pause and cancel, as the HUD takes a key bound elsewhere
        KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Y, KeyCode.Z, KeyCode.Q, KeyCode.A, KeyCode.W, KeyCode.R, KeyCode.V, KeyCode.T, KeyCode.P, KeyCode.Escape, KeyCode.LeftShift, KeyCode.Escape };
        foreach (KeyCode key in keys)
        {
            Play.Press(key);
        }
        // The prompt is gone once the last key is bound.
        Assert.DoesNotContain("按任何键绑定到", Host.ScreenText());
        Play.Press(KeyCode.Escape);
        Assert.Equal(2, PlayerPrefs.GetInt("KBJK"));
        // Pause and cancel share one stored key.
        Assert.Equal(PlayerPrefs.GetInt("KBPSK"), PlayerPrefs.GetInt("KBCK"));
        JumpProbe probe = new GameObject("JumpProbe").AddComponent<JumpProbe>();
        Play.Frames(30);
        // No jump shows up unless a key is pressed.
        Assert.False(probe.m_jumped);
        Play.Press(KeyCode.Q);
        Assert.True(probe.m_jumped);

        // Back on the options, still on Controls
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("恢复默认值")));
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.Escape);
        // The defaults put Jump back on Spacebar.
        Assert.Equal((int)ButtonType.BUTTON_Keyboard_Spacebar, PlayerPrefs.GetInt("KBJK"));
    }

    private class JumpProbe : MonoBehaviour
    {
        public bool m_jumped;

        private void Update()
        {
            // The flag latches, so a press seen in any one frame stays true.
            m_jumped |= InputManager.PressingJump(InputType.INPUT_Keyboard);
        }
    }

    // A discovered breath page shows its text, an undiscovered one does not; leaving a page marks it viewed
    [Fact]
    public void JournalShowsDiscoveredBreathAndMarksItViewed()
    {
        Play.Boot();
        // Marked before the journal opens, so the page shows as discovered.
        PersistentManager.SetJournalBreathDiscovered(Breath.BreathType.BREATH_Agni);
        Play.ChooseOption(1);
        Play.Press(KeyCode.R);
        Assert.True(Play.Until(() => Host.ScreenText().Contains(JournalPage.PAGE_BreathOfAgni.GetName())));
        Assert.Contains(JournalPage.PAGE_BreathOfAgni.GetDescription(), Host.ScreenText());
        // While the page is shown it is not yet marked viewed; that happens on leaving it.
        Assert.Equal(0, PlayerPrefs.GetInt("JBVK"));
        Play.Press(KeyCode.RightArrow);
        Assert.True(Play.Until(() => Host.ScreenText().Contains(JournalPage.PAGE_BreathOfItzli.GetName())));
        Assert.DoesNotContain(JournalPage.PAGE_BreathOfItzli.GetDescription(), Host.ScreenText());
        Assert.Equal(1 << ((int)JournalPage.PAGE_BreathOfAgni - 24), PlayerPrefs.GetInt("JBVK"));
        Play.Press(KeyCode.Escape);
        // Leaving the undiscovered Itzli page marks nothing, so only Agni's bit stays set.
        Assert.Equal(1 << ((int)JournalPage.PAGE_BreathOfAgni - 24), PlayerPrefs.GetInt("JBVK"));
    }

    // Confirming the delete leaves the first-start save: Memnon, Theseus and six blessings, Hanuman the god
    [Fact]
    public void DeletingSaveDataLeavesTheFirstStartSave()
    {
        Play.Boot();
        // Data the delete has to undo.
        PersistentManager.SetGilgameshUnlocked(true);
        StoryManager.SetAstralBoss(BossType.BOSS_Memnon);
        Play.ChooseOption(5);
        // The dialog starts on "no"; one step right picks "yes".
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        Assert.Equal(1, PlayerPrefs.GetInt("MNUK"));
        Assert.Equal(1, PlayerPrefs.GetInt("TSUK"));
        Assert.Equal(0, PlayerPrefs.GetInt("GMUK"));
        Assert.Equal(1086, PlayerPrefs.GetInt("ATUK"));
        Assert.False(PlayerPrefs.HasKey("CGSK"));
        Assert.Equal(BossType.BOSS_Hanuman, StoryManager.GetAstralBoss());
        // After the delete, Hanuman is the astral boss but is still not unlocked.
        Assert.False(PersistentManager.GetHanumanUnlocked());
    }

    // Declining the delete (accept on "no", or cancel) keeps the save
    [Fact]
    public void DecliningTheDeleteKeepsTheSave()
    {
        Play.Boot();
        PersistentManager.SetGilgameshUnlocked(true);
        Play.ChooseOption(5);
        // Accept on "no" declines, and the next accept opens the dialog again.
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.RightArrow);
        // Cancel declines even with "yes" selected.
        Play.Press(KeyCode.Escape);
        Assert.Equal(1, PlayerPrefs.GetInt("GMUK"));
        Assert.Contains("选项", Host.ScreenText());
    }
}
