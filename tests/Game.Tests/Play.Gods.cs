// Test helper of the Gods area: fights the room's enemies with the arrow keys and melee.
using System;
using System.Linq;
using UnityEngine;

public static partial class Play
{
    // Turns to the nearest living enemy, walks up to it and swings, until a_done holds (false if
    // it did not within a_maxFrames)
    public static bool FightUntil(Func<bool> a_done, int a_maxFrames)
    {
        Transform hero = Hero().transform;
        for (int frames = 0; frames < a_maxFrames; frames += 12)
        {
            if (a_done())
            {
                return true;
            }
            Enemy target = UnityEngine.Object.FindObjectsOfType<Enemy>().Where(a_enemy => a_enemy.CurrentHealth > 0).OrderBy(a_enemy => Math.Abs(a_enemy.transform.position.x - hero.position.x)).FirstOrDefault();
            if (target == null)
            {
                Frames(12);
                continue;
            }
            float distance = target.transform.position.x - hero.position.x;
            KeyCode toward = distance > 0.0f ? KeyCode.RightArrow : KeyCode.LeftArrow;
            if (Math.Abs(distance) > 4.0f)
            {
                Hold(toward, 11);
            }
            else
            {
                Tap(toward);
                Tap(KeyCode.Y);
                Frames(8);
            }
        }
        return a_done();
    }
}
