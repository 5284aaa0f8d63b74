/*
 * Deals fixed poison damage to a Character at a set interval until a total time elapses or the
 * character is gone.
 */
using UnityEngine;

public class PoisonDOT : MonoBehaviour
{
    private Character m_character;
    private bool m_initialized;

    private float m_damageInterval;
    private float m_damageTimer;

    private int m_damage;

    void Awake()
    {
        m_initialized = false;
    }

	public void Initialize( Character a_character, float a_damageInterval, int a_damage, float a_totalTime )
    {
        m_initialized = true;
        m_character = a_character;
        m_damageInterval = a_damageInterval;
        m_damageTimer = 0.0f;
        m_damage = a_damage;
        // Removes only this component after a_totalTime, not its GameObject.
        Destroy( this, a_totalTime );
    }

    void Update()
    {
        if( m_initialized )
        {
            if( m_character != null )
            {
                m_damageTimer += Time.deltaTime;

                if( m_damageTimer >= m_damageInterval )
                {
                    // Resetting to zero drops the overshoot: with interval 0.5 and timer 0.52, the
                    // timer restarts at 0 and 0.02 is lost.
                    m_damageTimer = 0.0f;
                    m_character.TakeDamage( this, DamageType.DAMAGE_PoisonDOT, m_damage, 0, Vector3.zero, 0.0f, false, false );    
                }
            }
            else
            {
                Destroy( this );
            }
        }
    }
}
