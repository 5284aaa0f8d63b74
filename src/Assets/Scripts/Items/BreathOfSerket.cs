/*
 * Breath item that plays two sounds and attaches a SerketBreathEffect to the user. The effect
 * spawns five flies at the user's hand or position and gives them the user's faction.
 */
using UnityEngine;

public class BreathOfSerket : Breath
{
    /// <summary>
    /// Number of flies the effect spawns; it spawns them one every 0.1 seconds.
    /// </summary>
    private const int NUM_FLIES_TO_SPAWN = 5;

    public BreathOfSerket()
    {
        m_type = BreathType.BREATH_Serket;
    }

    // Static Variables
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        return Localize.String("召唤有毒苍蝇为你战斗。");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            Vector3 _spawnSource = Vector3.zero;
            // Players spawn the flies from the left hand, other characters from their transform
            // position.
            if (a_character is Player)
            {
                _spawnSource = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _spawnSource = a_character.transform.position;
            }

            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_EggBreak);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SerketBreath);
            SerketBreathEffect _cmp = a_character.gameObject.AddComponent<SerketBreathEffect>();
            // The user's faction number is copied onto every fly the effect creates.
            _cmp.Initialize(_spawnSource, NUM_FLIES_TO_SPAWN, a_character.Faction);
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：召唤随从");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathSerketIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathSerketIcon") as Texture2D;
        }
        return s_icon;
    }
}
