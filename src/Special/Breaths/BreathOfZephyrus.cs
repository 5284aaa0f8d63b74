/*
 * Knocks back nearby enemies when the breath is used. UseItem picks the cast point, plays a
 * particle and a sound, and finds colliders within 50 units. For each non-boss enemy character it
 * calls TakeDamage with a push away from the caster, then records that the character was launched
 * and by whom. Icons load lazily into a shared static.
 */
using UnityEngine;

public class BreathOfZephyrus : Breath
{
    private const float EFFECT_RADIUS = 50.0f;
    private const float LAUNCH_FORCE = 100.0f;
    
    private static Texture2D s_icon = null;
    
    public BreathOfZephyrus()
    {
        m_type = BreathType.BREATH_Zephyrus;
    }
    
    public override string GetDescription()
    {
        return Localize.String("强风击退并伤害附近敌人。");
    }
    
    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            Vector3 _position = Vector3.zero;
            if (a_character is Player)
            {
                _position = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _position = a_character.transform.position;
            }
            
            ParticleManager.SpawnZephyrusBreathParticle(_position);
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_ZephyrusSword);
            
            // The sphere is centred on the cast point, which for a player is the left hand, but
            // the push direction below is measured from the caster's origin.
            Collider[] _colliders = Physics.OverlapSphere(_position, EFFECT_RADIUS);
            foreach (Collider _collider in _colliders)
            {
                Character _char = _collider.GetComponent<Character>();
                if (_char != null && !_char.IsBoss && FactionManager.IsEnemy(a_character, _char))
                {
                    // The push is the unit vector from caster to target times 100: a target 4
                    // units to the right gets (100, 0, 0).
                    _char.TakeDamage(a_character, DamageType.DAMAGE_GenericBreath, 0, 0, (_char.transform.position - a_character.transform.position).normalized * LAUNCH_FORCE, 0.25f, true, true);
                    _char.WasLaunched = true;
                    _char.WasLaunchedBy = a_character;
                }
            }
        }
    }
    
    public override string GetShortDescription()
    {
        return Localize.String("使用：召唤烈风");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathZephyrusIcon") as Texture2D;
        }
        return s_icon;
    }
    
    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathZephyrusIcon") as Texture2D;
        }
        return s_icon;
    }
}
