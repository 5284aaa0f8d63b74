// Test helpers of the Bosses area: the hero walks into a boss room beyond the start and fights as
// a player does, walking up to the nearest foe, turning to it and swinging, and launching it
// where a throw helps.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public static partial class Play
{
    // How long the hero's spell takes to climb a unit up a diagonal
    private const float SPELL_FLIGHT = 0.04f;

    // Walks into the boss room of the file (under Modules/BossRooms) beyond the start room, with
    // the hero's health and weapon damage raised
    public static Module EnterBossRoom(string a_file, int a_health, int a_damage)
    {
        Player hero = Hero();
        hero.MaxHealth = a_health;
        hero.CurrentHealth = a_health;
        hero.EquippedMeleeWeapon.m_damage = a_damage;
        return EnterBeyondStart("Modules/BossRooms/" + a_file, Module.ModuleType.MODULE_BossLevelOne);
    }

    // The end of a boss room: the boss's bit (or its harder variant's) saved, the room open, the
    // boss bar gone, the boss chest dropped and the level exit shown
    public static void AssertBossRoomEnded(Module a_room, BossType a_boss, BossType a_alt)
    {
        // Either bit passes, so the harder variant ends the room too.
        Assert.NotEqual(0, PlayerPrefs.GetInt("BDFK") & ((1 << (int)a_boss) | (1 << (int)a_alt)));
        Assert.False(a_room.ForceLock);
        Assert.False(Manager.GUI.ActiveBossBar);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BossChest>());
        Assert.True(FloorExit(Direction.DIRECTION_Special, ExitPoints.TransitionType.TRANSITION_Level).gameObject.activeInHierarchy);
    }

    // Whether a_target lies beyond a_foe as the hero faces it, far enough for the foe to gather
    // speed when launched but within a_reach, and low enough for it to fly into
    public static bool Beyond(Enemy a_foe, Vector3 a_target, float a_reach)
    {
        // Positive when the target is on the far side of the foe from the hero. Hero 0, foe 5,
        // target 15 gives 10.
        float ahead = (a_target.x - a_foe.transform.position.x) * Mathf.Sign(a_foe.transform.position.x - Hero().transform.position.x);
        // More than 6 units gives the foe room to gather speed.
        return ahead > 6.0f && ahead < a_reach && a_target.y > 0.5f && a_target.y < 8.0f;
    }

    // Fights the nearest living enemy in sight (not hidden) that a_target picks until a_done
    // holds, one move a round:
    // walks to it (and, with a_cast, casts up at it when it is out of reach above), faces it,
    // parries its swing, and otherwise swings; a staggered foe that a_launch says yes to is
    // launched with the power swing, one it says no to is held until it says yes (null: it is
    // beaten down); false if a_done did not come within a_rounds rounds
    public static bool FightUntil(Func<bool> a_done, Func<Enemy, bool?> a_launch = null, Func<Enemy, bool> a_target = null, int a_rounds = 1000, bool a_cast = false)
    {
        Player hero = Hero();
        // A parry, then a blow: a foe that keeps attacking (a spitting worm) is not parried for ever
        bool parried = false;
        for (int i = 0; i < a_rounds && !a_done(); ++i)
        {
            // Nearest by x only. A foe with a disabled collider counts as hidden; one with no
            // collider counts as seen.
            Enemy foe = UnityEngine.Object.FindObjectsOfType<Enemy>().Where(a_enemy => a_enemy.CurrentHealth > 0 && (a_enemy.collider == null || a_enemy.collider.enabled) && (a_target == null || a_target(a_enemy))).OrderBy(a_enemy => Mathf.Abs(a_enemy.transform.position.x - hero.transform.position.x)).FirstOrDefault();
            if (foe == null)
            {
                // With no foe, 10 frames pass, and the round still counts toward a_rounds.
                Frames(10);
                continue;
            }
            float dx = foe.transform.position.x - hero.transform.position.x;
            KeyCode toward = dx > 0.0f ? KeyCode.RightArrow : KeyCode.LeftArrow;
            // a_launch is asked only about a staggered foe; otherwise the result is null, which
            // means a plain swing.
            bool? launch = a_launch != null && foe.IsStaggered ? a_launch(foe) : null;
            float dy = foe.transform.position.y - hero.transform.position.y;
            if (a_cast && dy > 5.0f)
            {
                // Out of reach above: a spell cast up at it from as far to its side as it is high,
                // where it will be when the spell gets there
                float x = foe.transform.position.x + foe.GetComponent<CharacterController>().velocity.x * dy * SPELL_FLIGHT;
                // The spell climbs a diagonal, so the hero casts from dy to one side. The hero
                // stays on its own side unless that spot is within 2 units of the wall.
                float side = Mathf.Abs(x - dy * Mathf.Sign(dx)) < Prefabs.ROOM_HALF_WIDTH - 2.0f ? -Mathf.Sign(dx) : Mathf.Sign(dx);
                float spot = x + side * dy - hero.transform.position.x;
                if (Mathf.Abs(spot) > 1.0f)
                {
                    // Long holds when more than 5 away, single frames when close.
                    Hold(spot > 0.0f ? KeyCode.RightArrow : KeyCode.LeftArrow, Mathf.Abs(spot) > 5.0f ? 8 : 1);
                    continue;
                }
                // Aims back toward the foe from the chosen side.
                KeyCode aim = side < 0.0f ? KeyCode.RightArrow : KeyCode.LeftArrow;
                Host.SetKey(KeyCode.V, true);
                Host.SetKey(KeyCode.UpArrow, true);
                Host.SetKey(aim, true);
                Frames(3);
                Tap(KeyCode.Y);
                Host.SetKey(aim, false);
                Host.SetKey(KeyCode.UpArrow, false);
                // Keys are released in reverse order, after the Y tap.
                Host.SetKey(KeyCode.V, false);
                Until(a_done, 10);
            }
            else if (Mathf.Abs(dx) > 4.0f)
            {
                // Beyond 4 units, walks 5 frames closer before doing anything else.
                Hold(toward, 5);
            }
            else if ((dx > 0.0f) != (hero.Forward == Character.ForwardDirection.FORWARD_Right))
            {
                // A tap turns the hero to the foe without closing in.
                Tap(toward);
            }
            else if (foe.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack && !parried)
            {
                Tap(KeyCode.A);
                Until(a_done, 8);
                parried = true;
                continue;
            }
            else
            {
                parried = false;
                // Z is the power swing that launches; None holds the foe; Y is the ordinary swing.
                // The waits that follow are 30, 2 and 14 frames.
                Tap(launch == true ? KeyCode.Z : launch == false ? KeyCode.None : KeyCode.Y);
                Until(a_done, launch == true ? 30 : launch == false ? 2 : 14);
            }
        }
        // Checked once more, so a_done reached in the last round still counts.
        return a_done();
    }
}
