/*
 * Slows nearby enemies when the breath is used. UseItem picks a cast point, plays a particle and a
 * sound there, collects colliders within 50 units with an overlap sphere, and slows each non-boss
 * enemy character among them. The icon loads lazily into a static shared by the instance accessor
 * and the static accessor.
 */
using UnityEngine;

public class BreathOfSkadi : Breath
{
    private const float EFFECT_RADIUS = 50.0f;
    private const float SLOW_MODIFIER = 0.1f; 
    private const float SLOW_DURATION = 25.0f; 
    
    /// <summary>
    /// Shared by GetIcon and GetBreathIcon, so whichever runs first loads it for every instance.
    /// </summary>
    private static Texture2D s_icon = null;

    public BreathOfSkadi()
    {
        m_type = BreathType.BREATH_Skadi;
    }

    public override string GetDescription()
    {
        return Localize.String("大大降低周围敌人的速度，持续") + SLOW_DURATION + Localize.String("秒");
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            Vector3 _position = Vector3.zero;
            // Players cast from the left hand transform; any other character casts from its own
            // origin.
            if (a_character is Player)
            {
                _position = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _position = a_character.transform.position;
            }

            ParticleManager.SpawnSkadiBreathParticle(_position);
            PlayUseBreathSFX();

            Collider[] _colliders = Physics.OverlapSphere(_position, EFFECT_RADIUS);
            foreach (Collider _collider in _colliders)
            {
                // GetComponent looks only on the collider's own GameObject, so a collider on a
                // child object without a Character is skipped.
                Character _char = _collider.GetComponent<Character>();
                if (_char != null && !_char.IsBoss && FactionManager.IsEnemy(a_character, _char))
                {
                    _char.GiveSlowEffect(SLOW_MODIFIER, SLOW_DURATION, true, true);
                }
            }
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：瞬间冻结！");
    }

    public override Texture2D GetIcon()
    {
        // If the load yields no texture, s_icon stays null and the load is tried again on the next
        // call.
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathSkadiIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathSkadiIcon") as Texture2D;
        }
        return s_icon;
    }

    /////////////////////////////////////////////////////////////////
    /// SOUND BITES /////////////////////////////////////////////////
    /////////////////////////////////////////////////////////////////

    public void PlayUseBreathSFX()
    {
        SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SkadiSword);
    }
}
