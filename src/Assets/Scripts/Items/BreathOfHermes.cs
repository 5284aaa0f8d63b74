/*
 * Breath item that, for a Player user, attaches a HermesBreathEffect to the player. The effect
 * repeatedly strikes every enemy found in a sphere centred on the player's left hand. Users that
 * are not a Player get no effect.
 */
using System;
using UnityEngine;

public class BreathOfHermes : Breath
{
    // Static Variables
    private const float SEARCH_RADIUS = float.PositiveInfinity;
    /// <summary>
    /// Number of strike rounds the effect runs; each round hits every collected enemy once.
    /// </summary>
    private const int COMBO_LENGTH = 5;
    private static Texture2D s_icon;

    public BreathOfHermes()
    {
        m_type = BreathType.BREATH_Hermes;
    }

    public override string GetDescription()
    {
        return Localize.String("幻影攻击命中周围全部敌人。");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            // The effect needs a Player for m_leftHand and for MeleeDamage, so other characters
            // are ignored.
            if (a_character is Player)
            {
                HermesBreathEffect _cmp = a_character.gameObject.AddComponent<HermesBreathEffect>();
                _cmp.Initialize(a_character as Player, (a_character as Player).m_leftHand.position, SEARCH_RADIUS, COMBO_LENGTH);
            }
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：攻击附近敌人");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathHermesIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathHermesIcon") as Texture2D;
        }
        return s_icon;
    }
}
