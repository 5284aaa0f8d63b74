// Test helpers of the Items area: a blessing put in a slot, a breath taken, a spell cast at the
// Grunt ahead, all with the keyboard.
using System;
using UnityEngine;
using Xunit;

public static partial class Play
{
    // Drops the blessing at the hero's feet, takes it with melee and puts it in the first slot
    // a_side of the body slot (Left: weapon, Right: spell; None: the body slot)
    public static void Bless(Func<Vector3, Pickup> a_loot, KeyCode a_side)
    {
        Drop(a_loot);
        Tap(KeyCode.Y);
        // Waits for the blessing choice before pressing, so the side press is not lost.
        Assert.True(Until(() => Host.ScreenText().Contains("选择你的祝福")));
        if (a_side != KeyCode.None)
        {
            // One press moves the choice one slot away from the body slot; KeyCode.None leaves it
            // on the body slot.
            Press(a_side);
        }
        Press(KeyCode.LeftShift);
        Press(KeyCode.LeftShift);
        Assert.True(Until(() => Manager.State == GameManager.GameState.STATE_Active && Hero().StateMachine.IsIdle));
    }

    // In spell stance, aimed right with the keys (eight-way aiming), one tap of melee: a cast
    public static void CastRight()
    {
        Cast(KeyCode.RightArrow);
    }

    // The same, aimed with the arrow key given
    public static void Cast(KeyCode a_aim)
    {
        SettingsManager.SetEightWayAiming(true);
        // The stance key and the aim are held three frames before the melee tap, so both are down
        // when the tap comes. ReleaseAllInput then lets go of both together.
        Host.SetKey(KeyCode.V, true);
        Host.SetKey(a_aim, true);
        Frames(3);
        Tap(KeyCode.Y);
        Host.ReleaseAllInput();
    }

    // Loot of a "Loot/..." prefab, made at a point as LootManager makes it
    public static Func<Vector3, Pickup> Loot(string a_path)
    {
        return a_point =>
        {
            // GetComponentInChildren: the Pickup may sit on a child of the prefab's root.
            Pickup pickup = (UnityEngine.Object.Instantiate(Resources.Load(a_path), a_point, Quaternion.identity) as GameObject).GetComponentInChildren<Pickup>();
            pickup.AwakeFromContainer();
            return pickup;
        };
    }

    // Uses the breath with a tap made at the frame a_phase of the six-frame cycle of physics steps
    // (at 60 frames a second, a physics step each fiftieth); true once the hero uses it
    public static bool UseBreathAtPhase(int a_phase)
    {
        for (int i = 0; i < 10; ++i)
        {
            // Rounding Time.time × 60 gives the frame count: at 1.5 s that is 90, which is phase
            // 0. Each wait lasts at most six frames, and a phase outside 0–5 never matches.
            Until(() => Mathf.RoundToInt(Time.time * 60.0f) % 6 == a_phase, 6);
            Tap(KeyCode.T);
            // Checked straight after the tap. Ten tries give up with false.
            if (Hero().StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_UseItem)
            {
                return true;
            }
        }
        return false;
    }
}
