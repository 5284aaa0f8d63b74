/*
 * Consumable breath item: using it on a character spawns a dodge particle and plays two sounds,
 * then grants both a spell buff and a weapon buff for BUFF_TIME seconds. The icon is loaded from
 * Resources on first request and cached in a static field shared by GetIcon and GetBreathIcon.
 */
using System;
using UnityEngine;

public class BreathOfHachiman : Breath
{
    /// <summary>
    /// Shared by the description text and both buff calls, so the shown duration and the applied
    /// duration stay the same.
    /// </summary>
    private const float BUFF_TIME = 8.0f;

    public BreathOfHachiman()
    {
        m_type = BreathType.BREATH_Hachiman;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("你的伤害翻倍，持续") + BUFF_TIME + Localize.String("秒");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            ParticleManager.SpawnHachimanDodgeEffect(a_character.transform.position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HachimanSpellUp);
            // The spell buff and the weapon buff are separate calls, each preceded by its own
            // sound.
            a_character.GiveHachimanSpellBuffEffect(BUFF_TIME);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HachimanMeleeUp);
            a_character.GiveHachimanWeaponBuffEffect(BUFF_TIME);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：暂时获得双倍伤害");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathHachimanIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathHachimanIcon") as Texture2D;
        }
        return s_icon;
    }
}
