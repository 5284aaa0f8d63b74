/*
 * Breath item that spawns a compass particle at the top of the user's collider, plays a sound and
 * sets a static MinimapManager flag that reveals the whole map.
 */
using System;
using UnityEngine;

public class BreathOfKamoho : Breath
{
    public BreathOfKamoho()
    {
        m_type = BreathType.BREATH_Kamoho;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("当前地图全开。");
    }

    public override void UseItem(Character a_character)
    {
        // Positioned at the collider's top edge, with z forced to 0.
        ParticleManager.SpawnKamohoCompass(new Vector3(a_character.transform.position.x, a_character.collider.bounds.max.y, 0.0f));
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KamohoBody);
        // This is a static flag, so the reveal is global and not tied to this character.
        MinimapManager.RevealEntireMap = true;
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：当前地图全开");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathKamohoIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathKamohoIcon") as Texture2D;
        }
        return s_icon;
    }
}
