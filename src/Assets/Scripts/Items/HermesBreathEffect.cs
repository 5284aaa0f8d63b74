/*
 * Component whose Initialize stores its settings and starts a coroutine. The coroutine collects
 * enemy Characters overlapping a sphere once, then strikes all of them through the owner's
 * MeleeDamage for m_comboLength rounds, 0.6 seconds apart. Finally the component removes itself
 * from the game object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HermesBreathEffect : MonoBehaviour
{
    // Member Variables
    private Player m_owner;
    private Vector3 m_searchPoint;
    private float m_searchRadius;
    private int m_comboLength;

    public void Initialize(Player a_owner, Vector3 a_searchPoint, float a_searchRadius, int a_comboLength)
    {
        m_owner = a_owner;
        m_searchPoint = a_searchPoint;
        m_searchRadius = a_searchRadius;
        m_comboLength = a_comboLength;

        // The coroutine is started by its name string, so renaming HitEnemies requires changing
        // this string too.
        StartCoroutine("HitEnemies");
    }

    private IEnumerator HitEnemies()
    {
        // Targets are gathered only once, so enemies that enter the sphere later are not struck.
        Collider[] _colliders = Physics.OverlapSphere(m_searchPoint, m_searchRadius);
        if (_colliders.Length > 0)
        {
            List<Character> _characters = new List<Character>();
            foreach (Collider _collider in _colliders)
            {
                Character _character = _collider.GetComponent<Character>();
                if (_character != null && FactionManager.IsEnemy(m_owner, _character))
                {
                    _characters.Add(_character);
                }
            }

            if (_characters.Count > 0)
            {
                int _hitCount = 0;
                // Example: with m_comboLength 5, rounds run at 0, 0.6, 1.2, 1.8 and 2.4 seconds,
                // and the component is destroyed after the last 0.6-second wait.
                while (_hitCount < m_comboLength)
                {
                    // Sounds play once per round, on the first remaining enemy, not once per hit.
                    bool _playSound = true;
                    foreach (Character _char in _characters)
                    {
                        // Enemies destroyed since the list was built compare equal to null in
                        // Unity and are skipped.
                        if (_char != null)
                        {
                            if (_playSound)
                            {
                                _playSound = false;
                                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_HermesSword);
                                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerMeleeSwing);
                                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerWeaponHit);
                            }

                            m_owner.MeleeDamage(_char, 0, 1);
                            ParticleManager.SpawnHermesWeapon(_char.collider.bounds.center + Vector3.left * 5.0f);
                        }
                    }

                    ++_hitCount;
                    yield return new WaitForSeconds(0.6f);
                }
            }

            _characters.Clear();
            _characters = null;
        }

        // Reached whether or not any enemy was found, so each use removes its component.
        Destroy(this);
    }
}
