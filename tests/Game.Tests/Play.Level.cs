// Test helpers of the Level area: walking the floor through its exits with the keyboard, and
// clearing rooms of enemies.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public static partial class Play
{
    public static LevelManager Level
    {
        get { return Manager.Level; }
    }

    // The exit of the current room that leads in a direction (or the special one of a transition)
    public static ExitPoints FloorExit(Direction a_direction, ExitPoints.TransitionType a_transition = ExitPoints.TransitionType.TRANSITION_Normal)
    {
        // First throws when the room has no exit with that direction and transition.
        return Level.CurrentModule.GeometryInstance.GetComponentsInChildren<ExitPoints>().First(a_exit => a_exit.m_controlDirection == a_direction && a_exit.m_transitionType == a_transition);
    }

    // Taps a key until the condition holds, as a player presses again when a press is missed
    // (the game reads some presses in the physics step, which not every frame has)
    public static bool PressUntil(KeyCode a_key, Func<bool> a_condition, int a_tries = 10)
    {
        for (int i = 0; i < a_tries; ++i)
        {
            Host.SetKey(a_key, true);
            // The key is down for exactly one step, then up. Each try waits up to four frames, so
            // ten tries take about 50 frames at most.
            Host.Step();
            Host.SetKey(a_key, false);
            if (Until(a_condition, 4))
            {
                return true;
            }
        }
        return false;
    }

    // Reads a cutscene: accepts each line once it is shown, until the condition holds
    public static bool ReadUntil(Func<bool> a_condition, int a_maxFrames = 6000)
    {
        for (int i = 0; i < a_maxFrames; i += 10)
        {
            if (a_condition())
            {
                return true;
            }
            Tap(KeyCode.LeftShift);
            Frames(8);
        }
        // One last check after the final pass.
        return a_condition();
    }

    // Leaves the floor as the level exit does and waits until the next floor is playing
    public static void NextFloor()
    {
        GameManager manager = Manager;
        // Taken before the change, because the wait compares against the old floor plus one.
        int floor = manager.LevelNum;
        manager.ChangeLevel(GameManager.LevelChangeType.CHANGE_NextLevel);
        Assert.True(Until(() => Manager.LevelNum == floor + 1 && Manager.State == GameManager.GameState.STATE_Active, 3000));
    }

    // The direction of a neighbouring room, or None
    public static Direction DirectionTo(Module a_from, Module a_to)
    {
        // Gives None when a_to is not adjacent, or when a_from is a leaf for which Neighbours
        // yields nothing.
        return Neighbours(a_from).Where(a_next => a_next.Key == a_to).Select(a_next => a_next.Value).DefaultIfEmpty(Direction.DIRECTION_None).First();
    }

    // Whether the background music of the type is playing
    public static bool MusicPlaying(SoundType a_music)
    {
        UnityEngine.Object clip = Resources.Load(a_music.GetBGMPath());
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(a_source => a_source.isPlaying && a_source.clip == clip);
    }

    // Whether the sound effect of the type is on an audio source
    public static bool EffectGiven(SoundType a_sound)
    {
        UnityEngine.Object clip = Resources.Load(a_sound.GetSFXPath());
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(a_source => a_source.clip == clip);
    }

    // Kills every hostile left in the room with a blow from the first hero, again while more
    // come (split or hatched)
    public static void ClearRoom()
    {
        // At most five rounds, twenty frames apart. Enemies that are born from deaths get struck
        // in the next round; anything spawned after the fifth round is left alive.
        for (int i = 0; i < 5 && Level.CurrentModule.EnemyCount > 0; ++i)
        {
            // A copy is walked, so enemies leaving EnemyList as they die do not disturb the loop.
            foreach (GameObject enemy in Level.CurrentModule.EnemyList.ToList())
            {
                // Destroyed objects compare equal to null in Unity. Entries without an Enemy are
                // skipped.
                if (enemy != null && enemy.GetComponent<Enemy>() != null)
                {
                    enemy.GetComponent<Enemy>().TakeDamage(Hero(), DamageType.DAMAGE_Melee, 1000000, 0, Vector3.zero, 0.0f);
                }
            }
            Frames(20);
        }
    }

    // Walks the first hero toward the exit with the arrow keys until a_arrived
    public static void WalkOnto(ExitPoints a_exit, Func<bool> a_arrived)
    {
        Player hero = Hero();
        float x = a_exit.collider.bounds.center.x;
        // The direction is chosen once, so the hero must not start past the exit on the far side.
        KeyCode key = x < hero.transform.position.x ? KeyCode.LeftArrow : KeyCode.RightArrow;
        Host.SetKey(key, true);
        bool reached = Until(a_arrived, 600);
        Host.SetKey(key, false);
        Assert.True(reached, "the hero did not reach the exit at " + x);
    }

    // Goes through the room's exit in a direction as a player does: walks into a side exit, or
    // walks to a depth exit and presses up or down there (melee on an astral pad); then waits
    // until the next room plays
    public static void GoThrough(Direction a_direction)
    {
        Module from = Level.CurrentModule;
        // An astral exit in the direction wins over the normal one. FloorExit throws if neither
        // exists.
        ExitPoints exit = Level.CurrentModule.GeometryInstance.GetComponentsInChildren<ExitPoints>().FirstOrDefault(a_exit => a_exit.m_controlDirection == a_direction && a_exit.m_transitionType == ExitPoints.TransitionType.TRANSITION_Astral) ?? FloorExit(a_direction);
        if (a_direction == Direction.DIRECTION_Left || a_direction == Direction.DIRECTION_Right)
        {
            WalkOnto(exit, () => Level.CurrentModule != from);
        }
        else
        {
            // A depth exit counts as reached within 1.5 units on x of its centre.
            WalkOnto(exit, () => Mathf.Abs(Hero().transform.position.x - exit.collider.bounds.center.x) < 1.5f);
            Frames(10);
            bool astral = exit.m_transitionType == ExitPoints.TransitionType.TRANSITION_Astral;
            KeyCode key = a_direction == Direction.DIRECTION_Forward ? KeyCode.UpArrow : KeyCode.DownArrow;
            // On an astral pad the arrow key is set up and melee is tapped instead. Otherwise the
            // arrow is held until the room changes.
            Host.SetKey(key, !astral);
            // For a normal exit, PressUntil is skipped. Either way the room must change within 120
            // frames.
            bool left = (!astral || PressUntil(KeyCode.Y, () => Hero().StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_RoomTransition)) && Until(() => Level.CurrentModule != from, 120);
            Host.SetKey(key, false);
            Assert.True(left, "the exit " + a_direction + " did not take the hero out of the room");
        }
        // Playing: active, or held by the room's own cutscene
        Assert.True(Until(() => Manager.State != GameManager.GameState.STATE_Transitioning, 600));
    }

    // Walks to the room's altar exit of the transition and presses melee there; the room it leads to
    public static Module UseAltar(ExitPoints.TransitionType a_transition)
    {
        // Takes the first exit of that transition type; throws when the room has none.
        return UseAltar(Level.CurrentModule.GeometryInstance.GetComponentsInChildren<ExitPoints>().First(a_exit => a_exit.m_transitionType == a_transition).gameObject);
    }

    // Walks to the altar and presses melee there; the room it leads to, once it plays
    public static Module UseAltar(GameObject a_altar)
    {
        Module from = Level.CurrentModule;
        WalkTo(a_altar.transform.position.x);
        Assert.True(TapUntil(KeyCode.Y, () => Hero().StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_RoomTransition));
        Assert.True(Until(() => Level.CurrentModule != from && Manager.State == GameManager.GameState.STATE_Active, 600), "the altar did not lead on");
        Frames(2);
        return Level.CurrentModule;
    }

    // Walks from room to room, clearing each, along the shortest way to the first room that
    // matches; returns it
    public static Module WalkToRoom(Func<Module, bool> a_target)
    {
        // CameFrom doubles as the visited set. The start maps to a null parent, which ends the
        // walk back.
        Dictionary<Module, KeyValuePair<Module, Direction>> cameFrom = new Dictionary<Module, KeyValuePair<Module, Direction>>();
        Queue<Module> open = new Queue<Module>();
        open.Enqueue(Level.CurrentModule);
        cameFrom[Level.CurrentModule] = new KeyValuePair<Module, Direction>(null, Direction.DIRECTION_None);
        Module found = null;
        while (open.Count > 0 && found == null)
        {
            Module room = open.Dequeue();
            if (a_target(room))
            {
                found = room;
                break;
            }
            foreach (KeyValuePair<Module, Direction> next in Neighbours(room))
            {
                if (!cameFrom.ContainsKey(next.Key))
                {
                    cameFrom[next.Key] = new KeyValuePair<Module, Direction>(room, next.Value);
                    open.Enqueue(next.Key);
                }
            }
        }
        // Fails before moving when no reachable room matches.
        Assert.NotNull(found);
        List<Direction> steps = new List<Direction>();
        // Follows parents back from the target. Inserting at the front puts the steps in order
        // from the start: start→A (Right)→B (Forward) gives [Right, Forward].
        for (Module room = found; cameFrom[room].Key != null; room = cameFrom[room].Key)
        {
            steps.Insert(0, cameFrom[room].Value);
        }
        foreach (Direction step in steps)
        {
            // Each room on the way is cleared before it is left. The target room itself is not
            // cleared.
            ClearRoom();
            GoThrough(step);
        }
        return Level.CurrentModule;
    }

    private static IEnumerable<KeyValuePair<Module, Direction>> Neighbours(Module a_room)
    {
        Module[,] grid = Level.Modules;
        // A floor's boss room is a leaf; the astral floor's boss rooms lie on the way
        bool floorBoss = a_room.Type >= Module.ModuleType.MODULE_BossLevelOne && a_room.Type <= Module.ModuleType.MODULE_BossLevelEight;
        // Off-map and locked rooms can be found as targets, but the search never continues through
        // them.
        if (floorBoss || a_room.Type == Module.ModuleType.MODULE_AstralFinalBoss || a_room.IsOffMap || a_room.IsLocked)
        {
            yield break;
        }
        if (a_room.HasExitLeft)
        {
            // The grid is indexed [X, Z]: left and right change X, while forward is Z+1 and back
            // is Z-1.
            yield return new KeyValuePair<Module, Direction>(grid[a_room.X - 1, a_room.Z], Direction.DIRECTION_Left);
        }
        if (a_room.HasExitRight)
        {
            yield return new KeyValuePair<Module, Direction>(grid[a_room.X + 1, a_room.Z], Direction.DIRECTION_Right);
        }
        if (a_room.HasExitForward)
        {
            yield return new KeyValuePair<Module, Direction>(grid[a_room.X, a_room.Z + 1], Direction.DIRECTION_Forward);
        }
        if (a_room.HasExitBack)
        {
            yield return new KeyValuePair<Module, Direction>(grid[a_room.X, a_room.Z - 1], Direction.DIRECTION_Back);
        }
    }
}
