using System.IO;
using UnityEngine;
using Xunit;

public class SummaryTests
{
    // The value printed on the line after a label of the screen
    private static string After(string a_label)
    {
        string[] lines = Host.ScreenText().Split('\n');
        // Label lines must match whole.
        int index = System.Array.IndexOf(lines, a_label);
        // Null when the label is missing or is the last line.
        return index >= 0 && index + 1 < lines.Length ? lines[index + 1] : null;
    }

    // The last hero's death leaves a death shot and shows the run's stats; Restart begins
    // floor 1 again with the same hero
    [Fact]
    public void LastDeathShowsTheRunSummaryAndRestarts()
    {
        GameManager manager = Play.StartRun();
        Player hero = Play.Hero();
        GameObject grunt = (GameObject)Object.Instantiate(Prefabs.Grunt(), hero.transform.position + Vector3.right * 3.0f, Quaternion.identity);
        // Two frames let the grunt come into play before it is hit.
        Play.Frames(2);
        // One 10000 hit kills the grunt, giving one kill and a highest hit of 10000.
        hero.DealMeleeDamage(grunt.GetComponent<Character>(), DamageType.DAMAGE_Melee, 10000, 0, Vector3.zero, 0.0f);
        Play.DieToGameOver();
        Assert.True(File.Exists(Application.persistentDataPath + GameManager.DEATH_SHOT_STRING));
        Assert.Equal("1", After("杀死敌人数："));
        Assert.NotEqual("0", After("总伤害："));
        // The screen shows total damage as GameStats formats it.
        Assert.Equal(GameStats.GetDamageDealt(0), After("总伤害："));
        // "n0" groups digits by the current culture, for example "10,000" under en-US.
        Assert.Equal(10000.ToString("n0"), After("最高伤害："));
        // RightArrow moves to Restart.
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        Play.WaitForFloorOne();
        // The hero chosen before is kept: index 1, Theseus.
        Assert.Equal(1, manager.PlayerIndices[0]);
        Assert.NotNull(manager.ActivePlayers[0].GetComponent<Theseus>());
        // The new run starts its kill count from zero.
        Assert.Equal("0", GameStats.GetKills(0));
    }

    // Quit on the Game Over screen returns to the title
    [Fact]
    public void QuitOnGameOverReturnsToTitle()
    {
        Play.StartRun();
        Play.DieToGameOver();
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Application.loadedLevelName == "Title"));
        Assert.True(Play.Until(() => Host.ScreenText().Contains("开始游戏")));
    }

    // 3000 lifetime influence and a god other than Midas: the next Game Over unlocks Midas,
    // shows his slide, and the select screen then lets him be picked
    [Fact]
    public void LifetimeInfluenceUnlocksMidas()
    {
        Play.Boot();
        // The lifetime influence is set exactly at the threshold, so reaching it is enough.
        PlayerPrefs.SetInt("TIEK", UnlockManager.INFLUENCE_AMOUNT_TO_UNLOCK_MIDAS);
        Play.ChooseHero(1);
        Play.DieToGameOver();
        Assert.Equal(1, PlayerPrefs.GetInt("MPSUK"));
        Assert.Equal(1, PlayerPrefs.GetInt("MSUK"));
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("解锁的角色：")));
        Assert.Contains("迈达斯", Host.ScreenText());
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("开始游戏")));
        GameManager manager = Play.ChooseHero(5);
        Assert.Equal(5, manager.PlayerIndices[0]);
        Assert.NotNull(Play.Hero().GetComponent<Midas>());
    }

    // The reigning god's hero (Hanuman by default) is locked again at the Game Over, with the lock slide
    [Fact]
    public void ReigningGodsHeroIsLockedAtGameOver()
    {
        Play.Boot();
        // Hanuman is unlocked first so that the lock at Game Over can be seen.
        PersistentManager.SetHanumanUnlocked(true);
        Play.ChooseHero(1);
        Play.DieToGameOver();
        Assert.False(PersistentManager.GetHanumanUnlocked());
        Play.Press(KeyCode.LeftShift);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("锁定人物")));
        Assert.Contains("哈努曼", Host.ScreenText());
    }

    // Under Midas, no amount of influence unlocks him; Ghat comes with the fifth distinct spell, not before
    [Fact]
    public void UnlockThresholdsAndTheReigningGod()
    {
        Play.Boot();
        StoryManager.SetAstralBoss(BossType.BOSS_Midas);
        PlayerPrefs.SetInt("TIEK", 5000);
        UnlockManager.Reset();
        Assert.DoesNotContain(UnlockType.UNLOCK_MidasPlayer, UnlockManager.Unlocks);
        Spell.SpellType[] spells = { Spell.SpellType.SPELL_Bullet, Spell.SpellType.SPELL_Turret, Spell.SpellType.SPELL_Boomerang, Spell.SpellType.SPELL_Burst, Spell.SpellType.SPELL_Shotgun };
        // Four distinct spells, then a repeat of the first. A repeat does not count toward the
        // five.
        for (int i = 0; i < 4; ++i)
        {
            PersistentManager.SetSpellEquipped(spells[i]);
        }
        PersistentManager.SetSpellEquipped(spells[0]);
        Assert.DoesNotContain(UnlockType.UNLOCK_GhatPlayer, UnlockManager.Unlocks);
        // The fifth distinct spell.
        PersistentManager.SetSpellEquipped(spells[4]);
        Assert.Contains(UnlockType.UNLOCK_GhatPlayer, UnlockManager.Unlocks);
        // UnlockList applies the pending unlocks: Ghat is unlocked, while Midas, reigning, stays
        // locked.
        UnlockManager.UnlockList();
        Assert.True(PersistentManager.GetGhatUnlocked());
        Assert.False(PersistentManager.GetMidasUnlocked());
    }

    // Start pauses (time stops, the HUD takes input), once a discovery has slid away too; Resume
    // lets time run again; Info shows the hero's equipment; Quit asks, Decline goes back to the menu,
    // Quit to title loads the title
    [Fact]
    public void PauseMenuStopsTimeShowsInfoAndQuits()
    {
        GameManager manager = Play.StartRun();
        manager.GUI.SendDiscoveryText(JournalPage.PAGE_Razor);
        // Pausing waits until the discovery message has gone.
        Assert.True(Play.Until(() => !MessageHUD.DiscoveryActive));
        Play.Press(KeyCode.Escape);
        Assert.Equal(0.0f, Time.timeScale);
        Assert.Equal(GameManager.GameState.STATE_ActiveHUD, manager.State);
        Assert.Contains("暂停", Host.ScreenText());
        // The first pause item, Resume.
        Play.Press(KeyCode.LeftShift);
        Assert.Equal(1.0f, Time.timeScale);
        Assert.Equal(GameManager.GameState.STATE_Active, manager.State);

        Play.Press(KeyCode.Escape);
        // Info is the item below Resume.
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.LeftShift);
        Player hero = Play.Hero();
        Assert.Contains(hero.EquippedMeleeWeapon.GetWeaponName(), Host.ScreenText());
        Assert.Contains(hero.EquippedSpell.GetSpellName(), Host.ScreenText());
        // Escape leaves Info for the pause menu, and time stays stopped.
        Play.Press(KeyCode.Escape);
        Assert.Contains("暂停", Host.ScreenText());
        Assert.Equal(0.0f, Time.timeScale);

        // Four steps down reach Quit.
        for (int i = 0; i < 4; ++i)
        {
            Play.Press(KeyCode.DownArrow);
        }
        Play.Press(KeyCode.LeftShift);
        Assert.Contains("退出游戏？", Host.ScreenText());
        // The prompt's first choice, Decline.
        Play.Press(KeyCode.LeftShift);
        Assert.DoesNotContain("退出游戏？", Host.ScreenText());
        Assert.Contains("暂停", Host.ScreenText());
        // In the prompt, one step right is Restart and two is Quit to title.
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        Assert.Equal(1.0f, Time.timeScale);
        Assert.True(Play.Until(() => Application.loadedLevelName == "Title"));
    }

    // Restart in the pause menu's quit prompt begins floor 1 again with the same hero
    [Fact]
    public void RestartFromPauseBeginsFloorOne()
    {
        // Hero 0 is expected back as Memnon after the restart.
        GameManager manager = Play.StartRun(0);
        Play.Press(KeyCode.Escape);
        // Up from the first item reaches Quit.
        Play.Press(KeyCode.UpArrow);
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.LeftShift);
        // The level number reads 0 while the restart is under way.
        Assert.True(Play.Until(() => manager.LevelNum == 0));
        Play.WaitForFloorOne();
        Assert.NotNull(Play.Hero().GetComponent<Memnon>());
    }

    // One of two heroes falls and the run goes on; on the next floor the survivor at the start
    // room's altar brings the same hero back with the same blessing, sharing half of the survivor's health
    [Fact]
    public void FallenPartnerIsRevivedAtAnAltar()
    {
        GameManager manager = Play.StartCoopRun();
        Player survivor = Play.Hero(0);
        Player fallen = Play.Hero(1);
        Aspect blessing = new AspectOfAgni();
        blessing.OnPlayerEquip(fallen);
        // The blessing is equipped and placed in the first slot by hand, so the revived hero can
        // be checked for it.
        fallen.PlayerAspects[0] = blessing;
        fallen.TakeDamage(null, DamageType.DAMAGE_Melee, 10000, 0, Vector3.zero, 0.0f);
        // 600 frames pass to show that one death alone does not end the run.
        Play.Frames(600);
        Assert.Equal(1, manager.DeadPlayers);
        Assert.Equal(1, manager.LivingPlayers());
        Assert.Equal("GameLevel", Application.loadedLevelName);

        manager.ChangeLevel(GameManager.LevelChangeType.CHANGE_NextLevel);
        Assert.True(Play.Until(() => manager.LevelNum == 2 && manager.State == GameManager.GameState.STATE_Active, 3000));
        // The survivor's health is read just before the revive. The two heroes together must then
        // hold the same amount, for example 600 split into 300 and 300.
        int health = survivor.CurrentHealth;
        Play.WalkTo(Prefabs.RESURRECTION_ALTAR_X);
        Assert.True(Play.TapUntil(KeyCode.Y, () => manager.DeadPlayers == 0));
        Play.Frames(2);
        Player revived = Play.Hero(1);
        // The revived hero is a new object of the same hero type.
        Assert.NotSame(fallen, revived);
        Assert.IsType<Memnon>(revived);
        Assert.Equal(Aspect.AspectType.ASPECT_Agni, revived.PlayerAspects[0].Type);
        Assert.Equal(0, manager.DeadPlayers);
        Assert.Equal(health, revived.CurrentHealth + survivor.CurrentHealth);
    }

    // With two heroes the run ends when the second falls; the Game Over stats page turns to player two
    [Fact]
    public void BothHeroesDownEndsTheRun()
    {
        Play.StartCoopRun();
        // Player two falls first; DieToGameOver(0) then ends the run with player one.
        Play.Hero(1).TakeDamage(null, DamageType.DAMAGE_Melee, 10000, 0, Vector3.zero, 0.0f);
        Play.Frames(2);
        Play.DieToGameOver(0);
        Assert.Contains("提修斯", Host.ScreenText());
        // R turns the stats page to the next player.
        Play.Press(KeyCode.R);
        Assert.Contains("门农", Host.ScreenText());
        Assert.DoesNotContain("提修斯", Host.ScreenText());
    }

    // Tapping Map cycles the minimap room view, floor view, off and back; holding it shows the
    // floor map with its legend while time stands still, and letting go returns to play
    [Fact]
    public void MapKeyCyclesTheMinimapAndHoldShowsTheFloorMap()
    {
        GameManager manager = Play.StartRun();
        // The start room is clear, so the auto toggle has turned to the floor view
        MinimapManager.MinimapState[] cycle = { MinimapManager.MinimapState.STATE_RoomMap, MinimapManager.MinimapState.STATE_LevelMap, MinimapManager.MinimapState.STATE_Off };
        // The auto toggle may have left any of the three views, so the cycle is checked from the
        // one it left.
        int state = System.Array.IndexOf(cycle, SettingsManager.MinimapState);
        Assert.True(state >= 0);
        for (int i = 1; i <= 3; ++i)
        {
            Play.Press(KeyCode.P);
            // Starting from LevelMap (1), the taps give Off, RoomMap, then LevelMap again.
            Assert.Equal(cycle[(state + i) % 3], SettingsManager.MinimapState);
        }

        // Held, not tapped: only holding shows the floor map.
        Host.SetKey(KeyCode.P, true);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("当前房间"), 60));
        Assert.Contains("首领室", Host.ScreenText());
        Assert.Equal(GameManager.GameState.STATE_ActiveHUD, manager.State);
        Assert.Equal(0.0f, Time.timeScale);
        Host.SetKey(KeyCode.P, false);
        Assert.True(Play.Until(() => manager.State == GameManager.GameState.STATE_Active, 5));
        Assert.DoesNotContain("当前房间", Host.ScreenText());
        // The three taps brought the view back, and the hold did not change it.
        Assert.Equal(cycle[state], SettingsManager.MinimapState);
    }
}
