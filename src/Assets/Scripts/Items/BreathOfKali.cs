/*
 * Breath item whose effect depends on the user's combined health and armor. At six hearts or fewer
 * it strips all armor and sets health to exactly six hearts. Above that it deals six hearts of
 * damage, taking it from armor first and sending any remainder to health. A particle and sounds
 * are played first in either case.
 */
using System;
using UnityEngine;

public class BreathOfKali : Breath
{
    private const int NUM_HEARTS_TO_HEAL = 6;
    private const int NUM_HEARTS_TO_DAMAGE = 6;

    public BreathOfKali()
    {
        m_type = BreathType.BREATH_Kali;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("拯救濒死者，但惩罚健康者。");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            // Particle origin is the player's left hand, or the transform position for other
            // characters.
            Vector3 _spawnSource = Vector3.zero;
            if (a_character is Player)
            {
                _spawnSource = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _spawnSource = a_character.transform.position;
            }

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KaliBody);
            ParticleManager.SpawnKaliAvoidDeathParticle(_spawnSource);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KaliBody);
            // The threshold is 600 units (6 × 100). Example: health 300 and armor 200 sum to 500,
            // so this branch runs; armor goes to 0 and health is adjusted by 600 − 300 = 300,
            // reaching 600.
            if ((a_character.CurrentHealth + a_character.CurrentArmorHealth) <= (NUM_HEARTS_TO_HEAL * 100))
            {
                a_character.CurrentArmorHealth = 0;
                a_character.AdjustHealth((NUM_HEARTS_TO_HEAL * 100) - a_character.CurrentHealth);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);
            }
            else
            {
                // Example: armor 250 is not above 600, so the else branch clears the 250 armor and
                // subtracts the remaining 350 from health. Armor of 800 would only drop to 200,
                // leaving health untouched.
                int _damageAmt = NUM_HEARTS_TO_DAMAGE * 100;
                if (_damageAmt < a_character.CurrentArmorHealth)
                {
                    a_character.CurrentArmorHealth -= _damageAmt;
                }
                else
                {
                    _damageAmt -= a_character.CurrentArmorHealth;
                    a_character.CurrentArmorHealth = 0;
                    a_character.AdjustHealth(-_damageAmt);
                }
            }
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：治疗深陷困境者");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathKaliIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathKaliIcon") as Texture2D;
        }
        return s_icon;
    }
}
