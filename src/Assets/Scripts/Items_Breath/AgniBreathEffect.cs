/*
 * Scatters repeated explosions around a character for a limited time. Initialize subscribes to the
 * level's ModuleChanged event and schedules destruction after the lifetime. Each Update in which
 * the timer passes m_rate picks a random point within m_radius of the character, plays sound and
 * particles there, and damages that character's enemies within EXPLOSION_RADIUS. A module change
 * or the end of the lifetime removes the component, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class AgniBreathEffect : MonoBehaviour
{
    private const float EXPLOSION_RADIUS = 15f;
    private Character m_target;
    private float m_rate;
    private float m_radius;
    private float m_timer;
	
	public void Initialize(Character a_target, float a_lifetime, float a_rate, float a_radius)
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.ModuleChanged += Level_ModuleChanged;
        m_target = a_target;
        m_rate = a_rate;
        m_radius = a_radius;
        m_timer = 0f;

        Destroy(this, a_lifetime);
	}

    private void Level_ModuleChanged()
    {
        Destroy(this);
    }
	
	private void Update()
    {
        if (m_target != null)
        {
            m_timer += Time.deltaTime;
            if (m_timer >= m_rate)
            {
                m_timer = 0f;
                // Only x and y are used and z is set to 0, so every explosion lands on the z = 0
                // plane; with a radius of 25 the point is up to 25 units from the character.
                Vector2 _position = new Vector2(m_target.transform.position.x, m_target.transform.position.y) + Random.insideUnitCircle * m_radius;
                Vector3 _position2 = new Vector3(_position.x, _position.y, 0f);
                SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AgniExplosion);
                ParticleManager.SpawnAgniExplosionParticle(_position2);

                Collider[] _colliders = Physics.OverlapSphere(_position2, EXPLOSION_RADIUS);
                foreach (Collider _collider in _colliders)
                {
                    Character _character = _collider.GetComponent<Character>();
                    if (_character != null && FactionManager.IsEnemy(m_target, _character))
                    {
                        // Damage equals the character's total spell power with no stagger; the
                        // character itself is left out only through the enemy check.
                        _character.TakeDamage(m_target, DamageType.DAMAGE_GenericBreath, m_target.GetTotalSpellPower(), 0, Vector3.zero, 0.25f);
                    }
                }
            }
        }
    }
	
	private void OnDestroy()
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level.ModuleChanged -= Level_ModuleChanged;
	}
}
