// The tutorial played by keys from the title, through its eight rooms' lessons to its exit,
// with eight-way aiming (set in the options) so the arrows aim as a pad's stick does.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // Each lesson's text shows as it is met and another as it is cleared; leaving a lesson early
    // is refused; the last room's exit leads back to the title
    [Fact]
    public void TutorialPlaysThroughItsEightRoomsToTheTitle()
    {
        Play.Boot();
        // Options, settings, eight-way aiming (the ninth row): on
        Play.ChooseOption(2);
        Assert.True(Play.Until(() => Host.ScreenText().Contains("音乐音量")));
        // Eight presses down from the first row reach the ninth row, eight-way aiming.
        for (int i = 0; i < 8; ++i)
        {
            Play.Press(KeyCode.DownArrow);
        }
        // Left turns the row's value and shift confirms it; the setting is read back straight
        // after.
        Play.Press(KeyCode.LeftArrow);
        Play.Press(KeyCode.LeftShift);
        Assert.True(SettingsManager.GetEightWayAiming());
        // One escape leaves the settings and one leaves the options, back to the title menu.
        Play.Press(KeyCode.Escape);
        Play.Press(KeyCode.Escape);
        Shows("开始游戏");
        Play.ChooseTitleItem(1);
        Assert.True(Play.Until(() => Application.loadedLevelName == "Tutorial" && Play.Level.CurrentModule != null));
        // with Memnon, in the hard-wired first room, in spring
        Assert.NotNull(Play.Hero().GetComponent<Memnon>());
        Assert.Same(Play.Level.Modules[0, 2], Play.Level.CurrentModule);
        Assert.Equal(Module.ModuleType.MODULE_ExitRight, Play.Level.CurrentModule.Type);
        Assert.Equal(LevelManager.LevelType.LEVEL_Spring, Play.Level.LevelTheme);

        // 1: the god speaks while the hero stands, then the texts of the way to the right
        Shows("你什么都不记得了是吗?");
        Assert.True(Play.Until(() => Play.Hero().StateMachine.IsIdle));
        Walk(-12.0f);
        Shows("跳越…");
        Play.GoThrough(Direction.DIRECTION_Right);

        // 2: a pot launched at the dummy; the way back is barred until it breaks
        Walk(-24.0f);
        Shows("击飞罐子，打中他");
        Host.SetKey(KeyCode.LeftArrow, true);
        Play.Frames(120);
        Host.SetKey(KeyCode.LeftArrow, false);
        // After 120 frames of holding left the hero must still be in the second room, which shows
        // the way back is barred.
        Assert.Same(Play.Level.Modules[1, 2], Play.Level.CurrentModule);
        Walk(-20.0f);
        // Z is the power swing that launches, the same key StaggerAndLaunch uses.
        Play.Tap(KeyCode.Z);
        Shows("Good.");
        Play.GoThrough(Direction.DIRECTION_Right);

        // 3: attack a grunt until it staggers, launch it, finish it; twice
        Walk(-26.0f);
        Shows("攻击。");
        StaggerAndLaunch(Nearest(), KeyCode.None);
        Finish(Nearest());
        Shows("把敌人打得动摇…");
        Play.Frames(10);
        StaggerAndLaunch(Nearest(), KeyCode.None);
        // then, held in place, launch a staggered grunt into the ones behind it
        Shows("动摇…瞄准…击飞");
        while (!Host.ScreenText().Contains("Proceed."))
        {
            // the grunt to launch stands at the hero's right
            Assert.True(Play.Until(() => Nearest(Play.Hero().transform.position.x + 4.0f) != null && Mathf.Abs(Nearest(Play.Hero().transform.position.x + 4.0f).transform.position.x - Play.Hero().transform.position.x) < 6.0f, 600));
            StaggerAndLaunch(Nearest(Play.Hero().transform.position.x + 4.0f), KeyCode.RightArrow);
            Play.Frames(100);
        }
        while (Nearest() != null)
        {
            Finish(Nearest());
        }
        Play.GoThrough(Direction.DIRECTION_Forward);

        // 4: three magnet attacks over the blockers, then the chest
        Shows("闪烁攻击");
        foreach (KeyCode aim in new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftArrow })
        {
            Walk(12.0f);
            Host.SetKey(aim, true);
            Assert.True(Play.PressUntil(KeyCode.Y, () => Play.Hero().StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeMagnet));
            Host.SetKey(aim, false);
            Finish(Nearest());
        }
        Shows("很好。打开箱子。");
        Walk(-12.0f);
        Assert.True(Play.PressUntil(KeyCode.Y, () => UnityEngine.Object.FindObjectOfType<Chest>().IsOpening()));
        Play.Frames(200);
        Play.GoThrough(Direction.DIRECTION_Right);

        // 4.5: dash through the mage's bolt, from the left, the right and the left again; a bolt
        // parried instead is refused, and the mage, still standing, casts again
        Walk(-26.0f);
        Shows("冲刺通过投弹。");
        // A parry comes first so that the refusal text is shown before the dashes are made.
        Parry();
        Shows("不要招架");
        Shows("冲刺通过投弹。");
        foreach (KeyCode dash in new[] { KeyCode.R, KeyCode.W, KeyCode.R })
        {
            // The dash is made only when the bolt is within 5 units, close enough to pass through
            // it.
            Assert.True(Play.Until(() => Bolt() != null && Mathf.Abs(Bolt().transform.position.x - Play.Hero().transform.position.x) < 5.0f, 900));
            Play.Tap(dash);
            Assert.True(Play.Until(() => Bolt() == null, 120));
        }
        Shows("很好。继续。");
        Play.GoThrough(Direction.DIRECTION_Right);

        // 5: held by the bind trigger, parry the bubbles' mages
        Walk(-26.0f);
        Shows("招架攻击！");
        Parry();
        Shows("Good.");
        Shows("招架攻击！");
        Parry();
        // cast at the bubbles' mages, then at the fliers and worms
        foreach (string cleared in new[] { "很好。再来…", "Good." })
        {
            Shows("施法姿态。");
            Host.SetKey(KeyCode.V, true);
            Shows("施放法术。");
            Host.SetKey(KeyCode.RightArrow, true);
            // At most 40 casts, 40 frames apart; the loop stops as soon as the cleared text shows.
            for (int i = 0; i < 40 && !Host.ScreenText().Contains(cleared); ++i)
            {
                Play.Tap(KeyCode.Y);
                Play.Frames(40);
            }
            Host.SetKey(KeyCode.RightArrow, false);
            Host.SetKey(KeyCode.V, false);
            Shows(cleared);
        }
        // parry the third bubble's mage, two mages that fight, and the grunts of the land pieces
        for (int i = 0; i < 5; ++i)
        {
            Parry();
        }
        Shows("很好。继续。");
        Play.GoThrough(Direction.DIRECTION_Back);

        // 6: three spirits taken where they appear, the breath of Raijin, the blessing of Agni
        for (int i = 0; i < 3; ++i)
        {
            Assert.True(Play.Until(() => Item() != null, 300));
            Take(Item());
        }
        // the breath, used against the swarm
        Shows("当一切失去的时候，众神的吐息是最合适的。");
        Assert.True(Play.Until(() => Item() != null, 300));
        Take(Item());
        Shows("使用吐息！");
        Play.Frames(30);
        Play.Tap(KeyCode.T);
        // the blessing, and two waves of grunts to beat with it
        Shows("这是众神的赐福。要合理使用。");
        Assert.True(Play.Until(() => Item() != null, 300));
        Take(Item());
        Shows("选择你的祝福");
        Play.Press(KeyCode.LeftShift);
        Play.Press(KeyCode.LeftShift);
        Shows("战斗或死亡。杀掉所有的敌人然后离开。");
        // (its last word, "Proceed.", shows for a frame as the last one falls)
        Assert.True(Play.FightUntil(() => !Play.Level.CurrentModule.ForceLock));
        Play.GoThrough(Direction.DIRECTION_Back);

        // 7: the HUD, piece by piece; then the map: tapped on, on to the floor, off, and held
        Shows("开关地图，(轻按)");
        foreach (string next in new[] { "房间地图，(轻按)", "楼层地图，(轻按)", "按住" })
        {
            Play.Press(KeyCode.P);
            Shows(next);
        }
        // 40 frames of holding P count as a hold rather than a tap.
        Play.Hold(KeyCode.P, 40);
        Shows("很好");
        // the pause menu's character sheet, left with pause, and the menu left too
        Shows("打开 \"角色表\"");
        Play.Press(KeyCode.Escape);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.LeftShift);
        Shows("点击物品查看信息");
        Play.Press(KeyCode.Escape);
        Shows("继续");
        Play.Press(KeyCode.Escape);
        Shows("我只能教你这么多了。祝你好运。");
        // out by the exit to the title: stand on it and press down
        Walk(-Prefabs.SPECIAL_EXIT_X);
        Play.Frames(30);
        Host.SetKey(KeyCode.DownArrow, true);
        Assert.True(Play.Until(() => Application.loadedLevelName == "Title", 600));
        Host.SetKey(KeyCode.DownArrow, false);
    }

    // Parries what comes at the hero: a bolt about to reach him, or a grunt's swing
    private static void Parry()
    {
        Player hero = Play.Hero();
        Func<bool> swing = () => UnityEngine.Object.FindObjectsOfType<Grunt>().Any(a_grunt => a_grunt.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack);
        Assert.True(Play.Until(() => Bolt() != null && Mathf.Abs(Bolt().transform.position.x - hero.transform.position.x) < 3.0f || swing(), 1200));
        // a grunt's staff comes down on the hero some 34 frames into its swing, a parry lasts 12
        Play.Frames(swing() ? 26 : 0);
        Play.Tap(KeyCode.A);
        Assert.True(Play.Until(() => hero.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_ParryCounter, 30));
        Assert.True(Play.Until(() => hero.StateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_ParryCounter, 300));
    }

    // The item that lies in the room to be taken
    private static Pickup Item()
    {
        // An item once taken stays in the scene with ItemActivated set, so it is skipped; null
        // when none is left.
        return UnityEngine.Object.FindObjectsOfType<Pickup>().FirstOrDefault(a_item => !a_item.ItemActivated);
    }

    // Walks to the item and presses melee there (items bob up and down: within reach at the low
    // of each bob)
    private static void Take(Pickup a_item)
    {
        Walk(a_item.transform.position.x);
        Assert.True(Play.PressUntil(KeyCode.Y, () => a_item.ItemActivated, 40));
    }

    // The spell flying in the room, if any
    private static SpellMovement Bolt()
    {
        return UnityEngine.Object.FindObjectOfType<SpellMovement>();
    }

    // Waits until the screen shows the text
    private static void Shows(string a_text)
    {
        // 1800 frames to wait. On failure the message carries the screen's text.
        Assert.True(Play.Until(() => Host.ScreenText().Contains(a_text), 1800), "not shown: " + a_text + "\n" + Host.ScreenText());
    }

    // The living enemy nearest the hero, or a point along the floor
    private static Enemy Nearest()
    {
        return Nearest(Play.Hero().transform.position.x);
    }

    private static Enemy Nearest(float x)
    {
        // Only the x distance counts, and dead enemies are left out; the result is null when none
        // are alive.
        return UnityEngine.Object.FindObjectsOfType<Enemy>().Where(a_enemy => a_enemy.CurrentHealth > 0).OrderBy(a_enemy => Mathf.Abs(a_enemy.transform.position.x - x)).FirstOrDefault();
    }

    // Walks the hero with the arrows to x
    private static void Walk(float a_x)
    {
        // The direction is chosen once. Overshooting is not corrected, and the wait simply ends
        // after 600 frames.
        KeyCode key = a_x > Play.Hero().transform.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Host.SetKey(key, true);
        Play.Until(() => Mathf.Abs(Play.Hero().transform.position.x - a_x) < 0.5f, 600);
        Host.SetKey(key, false);
        Play.Frames(2);
    }

    // Swings three at a time (a combo), a_combos times or until a_until
    private static void Combos(int a_combos, Func<bool> a_until)
    {
        // a_until is checked before each combo, never between its three swings.
        for (int i = 0; i < a_combos && !a_until(); ++i)
        {
            for (int swing = 0; swing < 3; ++swing)
            {
                Play.Tap(KeyCode.Y);
                Play.Frames(20);
            }
            Play.Frames(20);
        }
    }

    // Swings at the enemy until it is staggered, then launches it with the power swing aimed as given
    private static void StaggerAndLaunch(Enemy a_enemy, KeyCode a_aim)
    {
        // The hero stands 4 units left of the enemy, so the tap right below faces him towards it.
        Walk(a_enemy.transform.position.x - 4.0f);
        // facing it (a hero held in place only turns)
        Play.Tap(KeyCode.RightArrow);
        Combos(16, () => a_enemy.IsStaggered);
        Assert.True(a_enemy.IsStaggered);
        Assert.True(Play.Until(() => Play.Hero().StateMachine.IsIdle, 300));
        // KeyCode.None means no aim; the key is then set up (false) rather than held.
        Host.SetKey(a_aim, a_aim != KeyCode.None);
        // Up to three power swings of 40 frames each, in case one misses.
        for (int i = 0; i < 3 && !a_enemy.WasLaunched; ++i)
        {
            Play.Tap(KeyCode.Z);
            Play.Until(() => a_enemy.WasLaunched, 40);
        }
        Host.SetKey(a_aim, false);
        Assert.True(a_enemy.WasLaunched);
        // Unity's overloaded == makes a destroyed enemy compare equal to null, so a launch that
        // kills it also ends this wait.
        Assert.True(Play.Until(() => a_enemy == null || a_enemy.CharacterMovement.Controller.isGrounded && Play.Hero().StateMachine.IsIdle, 600));
    }

    // Walks up to the enemy and swings until it falls
    private static void Finish(Enemy a_enemy)
    {
        // At most 10 approaches, in case the enemy is knocked away between combos.
        for (int i = 0; i < 10 && a_enemy != null && a_enemy.CurrentHealth > 0; ++i)
        {
            // The hero stands 3.5 units short of the enemy, on whichever side he is coming from.
            Walk(a_enemy.transform.position.x + (a_enemy.transform.position.x > Play.Hero().transform.position.x ? -3.5f : 3.5f));
            Combos(1, () => a_enemy == null || a_enemy.CurrentHealth <= 0);
        }
        Assert.True(a_enemy == null || a_enemy.CurrentHealth <= 0);
        Play.Frames(60);
    }
}
