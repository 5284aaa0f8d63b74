/*
 * Builds a trigger box that stretches behind a dashing character, then lines the finished box with
 * flame particles and burns enemies standing in it at a fixed interval. Initialize must run right
 * after the component is added; it records the owner and the start point, creates the flame list
 * and schedules destruction. Update grows the box during the dash and spawns the flames once on
 * the first frame after it. FixedUpdate sets a shared flag that OnTriggerStay reads to decide
 * whether the current physics step deals damage, and OnDestroy ends the flames.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShamashDashTrigger : MonoBehaviour
{
    private Character m_character;
    private BoxCollider m_trigger;
    private Vector3 m_startPosition;
    private bool m_doneDashing;
    private bool m_damageEnemies;
    private float m_damageTimer;
    private float m_damageRate;
    private int m_damageAmount;

    private List<GameObject> m_triggerFlames;

    private void Awake()
    {
        m_trigger = gameObject.AddComponent<BoxCollider>();
        m_trigger.isTrigger = true;
        gameObject.layer = Layer.OnlyHitEnemies;
        m_doneDashing = false;
    }

    //sets the variables
    public void Initialize(Character a_character, float a_lifetime, float a_damageRate, int a_damageAmount)
    {
        m_character = a_character;
        m_startPosition = m_character.transform.position;
        m_damageEnemies = true;
        m_damageTimer = 0.0f;
        m_damageRate = a_damageRate;
        m_damageAmount = a_damageAmount;

        m_triggerFlames = new List<GameObject>();

        Destroy(gameObject, a_lifetime);
    }

    //set the bounds of the trigger based on the Character's bounds
    private void Update()
    {
        if(!m_doneDashing && m_character != null && m_character.StateMachine != null && m_character.StateMachine.IsDashing)
        { 
            //set the trigger size and position, based on the Player's
            //bounds and positions
            m_trigger.center = new Vector3((m_character.transform.position.x - m_startPosition.x) / 2, 0, 0);
            // Same sizing as the dash box: half the displacement becomes the local center and its
            // absolute value the width.
            m_trigger.size = new Vector3(Mathf.Abs(m_startPosition.x - m_character.transform.position.x), 4.0f, 5.0f);
        }
        else if(!m_doneDashing)
        {
            // Setting the flag here makes the flame spawning below run only on the first
            // non-dashing frame.
            m_doneDashing = true;

            float triggerWidth = m_trigger.bounds.max.x - m_trigger.bounds.min.x;
            // One flame per 1.5 units of width, rounded: a 9-unit box gives 6 flames spaced 1.5
            // apart from its left edge, while a box narrower than 0.75 gives 0, and then the loop,
            // the only place that divides by numFlames, never runs.
            int numFlames = Mathf.RoundToInt(triggerWidth / 1.5f);

            for (int i = 0; i < numFlames; i++)
            {
                float leftX = m_trigger.bounds.min.x + (triggerWidth / numFlames) * i;

                // Flames sit on the top edge of the box at z 0, and their handles are kept so
                // OnDestroy can end them.
                m_triggerFlames.Add(ParticleManager.SpawnShamashDashFlames(new Vector3(leftX, m_trigger.bounds.max.y, 0.0f)));
            }
        }
        
    }

    //allow enemies to take damage, once per physics step
    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime reports the fixed step, so this counts physics time.
        m_damageTimer += Time.deltaTime;

        if (m_damageTimer >= m_damageRate)
        {
            m_damageTimer = 0.0f;
            // The flag stays true only during the physics step in which the timer reaches the
            // rate, so the OnTriggerStay calls in that step damage each enemy inside once.
            m_damageEnemies = true;
        }
        else
        {
            m_damageEnemies = false;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawCube(m_trigger.center, m_trigger.size);
    }
    //make enemies burn
    private void OnTriggerStay(Collider a_collider)
    {
        if (m_damageEnemies)
        {
            Character character = a_collider.GetComponent<Character>();

            if (character != null && FactionManager.IsEnemy(m_character, character))
            {
                // Damage is dealt with no attacker passed, zero stagger and no launch direction.
                character.TakeDamage(null, DamageType.DAMAGE_GenericAspect, m_damageAmount, 0, Vector3.zero, 0.0f, false, false);
            }
        }
    }

    void OnDestroy()
    {
        if(m_triggerFlames != null)
        {
            foreach(GameObject flame in m_triggerFlames)
            {
                if(flame != null)
                {
                    // Flames already destroyed elsewhere compare equal to null and are skipped.
                    ParticleManager.KillParticleTrail(flame);
                }
            }

            m_triggerFlames.Clear();
            m_triggerFlames = null;
        }
    }
}
