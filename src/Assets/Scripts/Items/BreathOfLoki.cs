/*
 * Breath item that attaches a LokiBreathEffect to the user. The effect is configured with the
 * quake duration, stagger rate and intensity, with float.PositiveInfinity as the last argument.
 */
using System;
using UnityEngine;

public class BreathOfLoki : Breath
{
    /// <summary>
    /// Also printed in the description, so the text and the effect's length stay in sync.
    /// </summary>
    private const float QUAKE_DURATION = 8.0f;
    private const float QUAKE_INTENSITY = 2.0f;
    private const float STAGGER_RATE = 2.5f;

    public BreathOfLoki()
    {
        m_type = BreathType.BREATH_Loki;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("震地，让所有敌人动摇，持续") + QUAKE_DURATION + Localize.String("秒");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            LokiBreathEffect _cmp = a_character.gameObject.AddComponent<LokiBreathEffect>();
            // Argument order is user, duration, stagger rate, intensity, then the infinite value.
            // STAGGER_RATE and QUAKE_INTENSITY are both floats, so swapping them would still
            // compile.
            _cmp.Initialize(a_character, QUAKE_DURATION, STAGGER_RATE, QUAKE_INTENSITY, float.PositiveInfinity);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：地震！");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathLokiIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathLokiIcon") as Texture2D;
        }
        return s_icon;
    }
}
