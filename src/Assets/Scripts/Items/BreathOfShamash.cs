/*
 * Breath item that, for Player users only, spawns a particle and plays a sound. It then sets the
 * player invulnerable and attaches a ShamashBreathEffect initialised with INVULNERABLE_TIME.
 */
using System;
using UnityEngine;

public class BreathOfShamash : Breath
{
    /// <summary>
    /// Public, unlike the other breath constants here, and also used in the description text.
    /// </summary>
    public const float INVULNERABLE_TIME = 8.0f;

    public BreathOfShamash()
    {
        m_type = BreathType.BREATH_Shamash;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("让你无敌，持续") + INVULNERABLE_TIME + Localize.String("秒");
    }

    public override void UseItem(Character a_character)
    {
        // Non-player users get nothing, since SetInvulnerable is a Player method.
        if (a_character != null && a_character is Player)
        {
            ParticleManager.SpawnShamashBreathParticle(a_character.collider.bounds.center, a_character.AilmentParticleSpawnPoint.gameObject);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ShamashBreath);
            (a_character as Player).SetInvulnerable();
            // SetInvulnerable runs before the effect is attached and handed INVULNERABLE_TIME.
            ShamashBreathEffect _cmp = a_character.gameObject.AddComponent<ShamashBreathEffect>();
            _cmp.Initialize(INVULNERABLE_TIME);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：暂时无敌");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathShamashIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathShamashIcon") as Texture2D;
        }
        return s_icon;
    }
}
