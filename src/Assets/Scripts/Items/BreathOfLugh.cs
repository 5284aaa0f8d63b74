/*
 * Breath item that damages each enemy character overlapping an infinite sphere around the user by
 * 30 percent of that enemy's total max health. It spawns a hit particle at the user's hand and on
 * each enemy hit. A list of characters already handled keeps any enemy from being damaged twice in
 * one use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BreathOfLugh : Breath
{
    public BreathOfLugh()
    {
        m_type = BreathType.BREATH_Lugh;
    }

    // Static Variables
    private static float DAMAGE_PERCENTAGE = 0.3f;
    private static Texture2D s_icon;

    public override string GetDescription()
    {
        // The percentage is formatted before localizing, so 0.3 becomes the number 30 inside the
        // string that is looked up.
        return Localize.String(string.Format("让所有敌人受到生命上限{0}%的伤害", DAMAGE_PERCENTAGE * 100));
    }

    public override void UseItem(Character a_character)
    {
        if (a_character != null)
        {
            // Records characters already hit, because a character with several colliders would
            // otherwise appear in the overlap results more than once and take damage repeatedly.
            List<Character> _hit = new List<Character>();
            // With an infinite radius, distance never excludes an enemy.
            Collider[] _colliders = Physics.OverlapSphere(a_character.transform.position, float.PositiveInfinity);

            Vector3 _spawnSource = Vector3.zero;
            if (a_character is Player)
            {
                _spawnSource = (a_character as Player).m_leftHand.position;
            }
            else
            {
                _spawnSource = a_character.transform.position;
            }

            ParticleManager.SpawnLughHitParticle(_spawnSource);
            for (int _count = 0; _count < _colliders.Length; ++_count)
            {
                Character _char = _colliders[_count].GetComponent<Character>();
                if (_char != null && !_hit.Contains(_char) && FactionManager.IsEnemy(a_character, _char))
                {
                    _hit.Add(_char);
                    ParticleManager.SpawnLughHitParticle(_char.collider.bounds.center);
                    // Example: an enemy with 1000 total max health takes RoundToInt(300.0) = 300
                    // damage. With 1005 the product is 301.5, which Mathf.RoundToInt rounds to the
                    // even value 302.
                    _char.TakeDamage(a_character, DamageType.DAMAGE_GenericBreath, Mathf.RoundToInt(_char.GetTotalMaxHealth() * DAMAGE_PERCENTAGE), 0, Vector3.zero, 0.25f, true, true);
                    // Each impact sound gets its own random value between 0 and 0.2.
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_LughWeaponImpact, UnityEngine.Random.Range(0.0f, 0.2f));
                }
            }

            _hit.Clear();
            _hit = null;
        }
    }

    public override string GetShortDescription()
    {
        return Localize.String("使用：伤害敌人30%");
    }

    public override Texture2D GetIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathLughIcon") as Texture2D;
        }
        return s_icon;
    }

    public static Texture2D GetBreathIcon()
    {
        if (s_icon == null)
        {
            s_icon = Resources.Load("BreathIcons/BreathLughIcon") as Texture2D;
        }
        return s_icon;
    }
}
