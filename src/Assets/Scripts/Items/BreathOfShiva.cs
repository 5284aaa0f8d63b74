/*
 * Breath item that attaches a ShivaBreathEffect to the user, configured with a 10-second duration,
 * a 0.05 rate and 50 damage.
 */
using System;
using UnityEngine;

public class BreathOfShiva : Breath
{
    /// <summary>
    /// Used only by UseItem; unlike the Hachiman and Loki descriptions, this one carries no
    /// duration.
    /// </summary>
    private const float BEAM_DURATION = 10.0f;
    private const float DAMAGE_RATE = 0.05f;
    private const int DAMAGE_AMOUNT = 50;

    public BreathOfShiva()
    {
        m_type = BreathType.BREATH_Shiva;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("睁开第三只眼，焚烧恶者。");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            ShivaBreathEffect _cmp = a_character.gameObject.AddComponent<ShivaBreathEffect>();
            // Argument order is user, duration, rate, damage. DAMAGE_AMOUNT is an int while the
            // other two are floats.
            _cmp.Initialize(a_character, BEAM_DURATION, DAMAGE_RATE, DAMAGE_AMOUNT);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：第三只眼！");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathShivaIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathShivaIcon") as Texture2D;
        }
        return s_icon;
    }
}
