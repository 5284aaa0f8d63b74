/*
 * Breath item that plays a sound and attaches a LyssaBreathEffect to the user. The effect receives
 * the user, a spawn point, a 40-unit search radius and a 15-second duration.
 */
using UnityEngine;

public class BreathOfLyssa : Breath
{
    /// <summary>
    /// Radius passed to the effect; unlike the Hermes and Lugh searches, this one is bounded.
    /// </summary>
    private const float SEARCH_RADIUS = 40.0f;
    /// <summary>
    /// Also printed in the description, so the text tracks the effect's length.
    /// </summary>
    private const float EFFECT_DURATION = 15.0f;

    public BreathOfLyssa()
    {
        m_type = BreathType.BREATH_Lyssa;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("让敌人陷入疯狂，让玩家进入嗜血状态，持续") + EFFECT_DURATION + Localize.String("秒。击杀敌人能恢复生命值。");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            Vector3 _spawnSource = Vector3.zero;
            // Players cast from the left hand; other characters use their transform position.
            if (a_character is Player)
            {
                _spawnSource = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _spawnSource = a_character.transform.position;
            }

            SoundManager.PlayOneShotAudioClip(SoundType.SOUnD_LyssaBody);
            LyssaBreathEffect _cmp = a_character.gameObject.AddComponent<LyssaBreathEffect>();
            // The spawn point is computed here and handed over, so the effect itself does not
            // depend on the user being a Player.
            _cmp.Initialize(a_character, _spawnSource, SEARCH_RADIUS, EFFECT_DURATION);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：野兽模式！");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathLyssaIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathLyssaIcon") as Texture2D;
        }
        return s_icon;
    }
}
