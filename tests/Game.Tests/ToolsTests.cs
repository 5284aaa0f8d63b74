using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests
{
    private const string ITWEEN_URL = "http://itween.pixelplacement.com";

    // A death ends the run through ACH_DIE and the death stats; with the Steam flag off the
    // Steam interface is never made, so nothing is sent and nothing fails on the way.
    [Fact]
    public void ADeathReportsNothingToSteam()
    {
        List<string> log = Play.BootAt(Scenes.SPLASH);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("开始游戏")));
        // The first shift picks the title's start item, and the second joins at the join screen.
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("按开始加入")));
        Play.Press(KeyCode.LeftShift);
        GameManager manager = Play.Manager;
        Assert.True(Play.Until(() => manager.LevelNum == 1));
        Player hero = manager.ActivePlayers[0].GetComponent<Player>();
        Play.Frames(60);
        // One hit of 10000 is relied on to end the run; the GameOver scene loading below proves it
        // did.
        hero.TakeDamage(null, DamageType.DAMAGE_Spikes, 10000, 0, Vector3.zero, 0.0f);
        Assert.True(Play.Until(() => Application.loadedLevelName == "GameOver"));
        Play.Frames(30);
        Assert.False(Config.s_steamBuild);
        Assert.Null(Steamworks.SteamInterface);
        // Every log line is checked, so a Steam call made anywhere in the run fails the test.
        Assert.DoesNotContain(log, a_line => a_line.Contains("Steam") || a_line.Contains("Achievements.") || a_line.Contains("Stats.") || a_line.Contains("Leaderboards."));
    }

    // With an English catalogue and an English OS, the title menu is in English
    [Fact]
    public void AnEnglishCatalogueTranslatesTheTitleMenu()
    {
        // A fresh folder per test keeps catalogues written by other tests or runs from being read.
        string dir = Path.Combine(Path.GetTempPath(), "ascendant-tests", Guid.NewGuid().ToString("N"));
        Play.WriteCatalogue(dir, "en", new Dictionary<string, string> { { "开始游戏", "Start Game" } });
        CultureInfo original = CultureInfo.CurrentCulture;
        try
        {
            Play.UseLocale(new CultureInfo("en-US"), dir);
            Play.BootAt(Scenes.SPLASH);
            Assert.True(Play.Until(() => Host.ScreenText().Contains("Start Game")));
            Assert.DoesNotContain("开始游戏", Host.ScreenText());
        }
        finally
        {
            // The culture is put back even when an assert fails, so later tests see the OS locale;
            // null drops the catalogue folder.
            Play.UseLocale(original, null);
        }
    }

    // Without a catalogue for the OS culture, or without the entry in it, the msgid comes back
    [Fact]
    public void AMissingCatalogueOrEntryGivesTheMsgid()
    {
        string dir = Path.Combine(Path.GetTempPath(), "ascendant-tests", Guid.NewGuid().ToString("N"));
        Play.WriteCatalogue(dir, "en", new Dictionary<string, string> { { "开始游戏", "Start Game" } });
        CultureInfo original = CultureInfo.CurrentCulture;
        try
        {
            Play.UseLocale(new CultureInfo("fr-FR"), dir);
            // Only an "en" catalogue exists, so fr-FR finds none.
            Assert.Equal("开始游戏", Localize.String("开始游戏"));
            Play.UseLocale(new CultureInfo("en-GB"), dir);
            // en-GB uses the "en" catalogue, since none is named for its region.
            Assert.Equal("Start Game", Localize.String("开始游戏"));
            // The catalogue lacks this entry, so the msgid is returned.
            Assert.Equal("设置", Localize.String("设置"));
        }
        finally
        {
            Play.UseLocale(original, null);
        }
    }

    // The BattleRoom panel's arrows (screen points of BattleRoomGUI's buttons)
    private static readonly Vector2 HERO_PREVIOUS = new Vector2(35, 40);
    /// <summary>
    /// These points follow BattleRoomGUI's layout; moving its buttons breaks the clicks.
    /// </summary>
    private static readonly Vector2 COUNT_LESS = new Vector2(35, 130);
    private static readonly Vector2 COUNT_MORE = new Vector2(215, 130);
    private static readonly Vector2 DIFFICULTY_LESS = new Vector2(35, 150);
    private static readonly Vector2 DIFFICULTY_MORE = new Vector2(215, 150);
    private static readonly Vector2 THEME_NEXT = new Vector2(215, 270);
    private static readonly Vector2 LEVEL_MORE = new Vector2(215, 290);
    private static readonly Vector2 WITH_ENEMIES = new Vector2(215, 310);

    private static void Click(Vector2 a_point, int a_times = 1)
    {
        for (int i = 0; i < a_times; ++i)
        {
            Play.Click(a_point.x, a_point.y);
        }
    }

    // In the BattleRoom the panel spawns a hero and shows his stats, 3 enemies at level 5
    // that the room counts, a pickup, and re-themes the room to spring
    [Fact]
    public void TheBattleRoomSpawnsAHeroThreeEnemiesAtLevelFiveAndAPickup()
    {
        Play.BootAt("BattleRoom");
        GameManager manager = Play.Manager;
        Module room = manager.Level.CurrentModule;
        Assert.NotNull(room.EnemyList);
        Play.ClickButton("出现大量新玩家");
        Player hero = manager.ActivePlayers[0].GetComponent<Player>();
        Assert.True(Play.Until(() => Host.ScreenText().Contains("当前江口：" + hero.CurrentHealth) && hero.CurrentHealth > 0));
        Assert.Contains("名字：" + hero.CharacterName, Host.ScreenText());
        // The count starts at 1, so two clicks make 3; difficulty starts at 1, so four clicks make
        // 5.
        Click(COUNT_MORE, 2);
        Click(DIFFICULTY_MORE, 4);
        Play.ClickButton("出现大量新敌人");
        Play.Frames(60);
        Assert.Equal(3, room.EnemyList.Count);
        Assert.All(room.EnemyList, a_enemy => Assert.Equal(5, a_enemy.GetComponent<Enemy>().DifficultyLevel));
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Grunt>().Length);
        Play.ClickButton("Spawn New Pickup");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Pickup_Health>());
        Click(THEME_NEXT);
        Play.ClickButton("更改主题");
        Assert.Equal(LevelManager.LevelType.LEVEL_Spring, manager.Level.LevelTheme);
    }

    // The panel's choices wrap round (heroes) or stop at their ends (count 0, difficulty 1 to 9)
    [Fact]
    public void TheBattleRoomChoicesWrapOrStopAtTheirEnds()
    {
        Play.BootAt("BattleRoom");
        // Going back from the first hero wraps round to the last, Hanuman.
        Click(HERO_PREVIOUS);
        Play.ClickButton("出现大量新玩家");
        Assert.NotNull(Play.Manager.ActivePlayers[0].GetComponent<Hanuman>());
        Click(DIFFICULTY_LESS);
        Assert.Contains("关卡:1", Host.ScreenText());
        // Ten clicks from 1 would reach 11, but the difficulty stops at 9.
        Click(DIFFICULTY_MORE, 10);
        Assert.Contains("关卡:9", Host.ScreenText());
        // Two clicks down from 1 stop at 0, so no enemy spawns.
        Click(COUNT_LESS, 2);
        Play.ClickButton("出现大量新敌人");
        Play.Frames(30);
        Assert.Empty(Play.Manager.Level.CurrentModule.EnemyList);
    }

    // Spawning again replaces the hero and the enemies spawned before
    [Fact]
    public void TheBattleRoomReplacesWhatItSpawnedBefore()
    {
        Play.BootAt("BattleRoom");
        Play.ClickButton("出现大量新玩家");
        GameObject first = Play.Manager.ActivePlayers[0];
        Play.ClickButton("出现大量新玩家");
        Assert.NotSame(first, Play.Manager.ActivePlayers[0]);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Player>());
        Play.ClickButton("出现大量新敌人");
        Play.Frames(30);
        Play.ClickButton("出现大量新敌人");
        Play.Frames(30);
        Assert.Single(Play.Manager.Level.CurrentModule.EnemyList);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Grunt>());
    }

    // Re-theming with enemies sets the floor number and fills the room from its spawn points
    [Fact]
    public void TheBattleRoomReThemesWithEnemiesAtTheChosenLevel()
    {
        Play.BootAt("BattleRoom");
        Play.ClickButton("出现大量新玩家");
        Click(WITH_ENEMIES);
        // The level starts at 1, so two clicks choose floor 3.
        Click(LEVEL_MORE, 2);
        Play.ClickButton("更改主题");
        Play.Frames(10);
        Assert.Equal(3, Play.Manager.LevelNum);
        Assert.Equal(LevelManager.LevelType.LEVEL_Winter, Play.Manager.Level.LevelTheme);
        Assert.NotEmpty(Play.Manager.Level.CurrentModule.EnemyList);
    }

    // The sample scene's cube moves towards x = 2 and back, the other turns and back, and
    // the info panel's link opens the iTween site
    [Fact]
    public void TheITweenSamplesMoveTurnAndOpenTheSite()
    {
        Play.BootAt("iTweenSample");
        Transform mover = GameObject.Find("MoveSample").transform;
        Transform turner = GameObject.Find("RotateSample").transform;
        List<float> moves = new List<float>();
        List<float> turns = new List<float>();
        for (int i = 0; i < 150; ++i)
        {
            Play.Frames(1);
            moves.Add(mover.position.x);
            turns.Add(Quaternion.Angle(Quaternion.identity, turner.rotation));
        }
        // The maximum marks the far end of the move; the smallest value after it shows the return.
        int moved = moves.IndexOf(moves.Max());
        // Equal to two decimal places.
        Assert.Equal(2.0f, moves[moved], 2);
        Assert.True(moves.Skip(moved).Min() < 0.01f, "the cube did not come back");
        int turned = turns.IndexOf(turns.Max());
        Assert.True(turns[turned] >= 90.0f, "the cube did not turn a quarter");
        Assert.True(turns.Skip(turned).Min() < 1.0f, "the cube did not turn back");
        Assert.Contains("iTween can spin, shake, punch, move", Host.ScreenText());
        Play.ClickButton(ITWEEN_URL);
        // Exactly one URL may be opened, and it must be this one.
        Assert.Equal(new[] { ITWEEN_URL }, Host.OpenedUrls);
    }
}
