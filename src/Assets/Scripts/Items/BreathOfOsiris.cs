/*
 * Breath item that spawns a particle at the user's hand, creates two spirits at the top corners of
 * the user's collider and plays a win sound.
 */
using UnityEngine;

public class BreathOfOsiris : Breath
{
    public BreathOfOsiris()
    {
        m_type = BreathType.BREATH_Osiris;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("产生2个灵魂");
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
            ParticleManager.SpawnOsirisGetSpirit(_spawnSource);
            // One spirit goes at the top-right and one at the top-left of the collider bounds,
            // both with z 0, so the two appear at different x positions. The description's count
            // of two depends on there being exactly these two calls.
            LootManager.GetSpirit(new Vector3(a_character.collider.bounds.max.x, a_character.collider.bounds.max.y, 0.0f), false, false);
            LootManager.GetSpirit(new Vector3(a_character.collider.bounds.min.x, a_character.collider.bounds.max.y, 0.0f), false, false);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：产生灵魂");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathOsirisIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathOsirisIcon") as Texture2D;
        }
        return s_icon;
    }
}
