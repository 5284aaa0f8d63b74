/*
 * Breath item that plays an immunity particle and two sounds on the user, then adds two hearts'
 * worth of armored health.
 */
using System;
using UnityEngine;

public class BreathOfItzli : Breath
{
    /// <summary>
    /// Counted in hearts; UseItem multiplies by 100 to get health units, so 2 hearts become 200.
    /// </summary>
    private const int ARMORED_HEARTS_GIVEN = 2;

    public BreathOfItzli()
    {
        m_type = BreathType.BREATH_Itzli;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        // The heart count is concatenated into the text, so changing the constant also updates the
        // description.
        return Localize.String("给你") + ARMORED_HEARTS_GIVEN + Localize.String("护甲心脏");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            // Spawned at the collider's centre rather than the transform origin, with the
            // character's game object passed along.
            ParticleManager.SpawnItzliImmuneParticle(a_character.collider.bounds.center, a_character.gameObject, true);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ItzliBody);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ArmorHearts);
            a_character.AdjustArmoredHealth(ARMORED_HEARTS_GIVEN * 100);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：给你护甲心脏。");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathItzliIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathItzliIcon") as Texture2D;
        }
        return s_icon;
    }
}
