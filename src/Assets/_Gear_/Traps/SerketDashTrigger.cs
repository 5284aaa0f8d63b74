/*
 * Builds a trigger box that stretches behind a dashing character and poisons and slows enemies
 * that touch it. Initialize must run right after the component is added, because it records the
 * owner and the dash start point that Update uses to grow the box each frame until the dash ends,
 * and it schedules destruction of the whole object. OnTriggerEnter and OnTriggerExit share a list
 * of the characters currently inside, so each enemy is affected once per entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class SerketDashTrigger : MonoBehaviour
{
    private Character m_character;
    private BoxCollider m_trigger;
    private Vector3 m_startPosition;
    /// <summary>
    /// Set to true on the first frame the owner is not dashing, which freezes the box at its last
    /// size even if the owner dashes again before the lifetime runs out.
    /// </summary>
    private bool m_doneDashing;

    private float m_slowScale;
    private float m_slowTime;

    private float m_DOTTotalTime;
    private float m_DOTRate;
    private int m_DOTDamage;

    /// <summary>
    /// Characters currently overlapping the box; an entry blocks repeat effects until that
    /// character leaves.
    /// </summary>
    private List<Character> m_insideTrigger;

    private void Awake()
    {
        m_trigger = gameObject.AddComponent<BoxCollider>();
        m_trigger.isTrigger = true;
        gameObject.layer = Layer.OnlyHitEnemies;
        m_doneDashing = false;

        m_insideTrigger = new List<Character>();
    }

    //sets the variables
    public void Initialize(Character a_character, float a_lifetime, float a_slowScale, float a_slowTime, float a_DOTTotalTime, float a_DOTRate, int a_DOTDamage)
    {
        m_character = a_character;
        m_startPosition = m_character.transform.position;
        m_slowScale = a_slowScale;
        m_slowTime = a_slowTime;
        m_DOTTotalTime = a_DOTTotalTime;
        m_DOTRate = a_DOTRate;
        m_DOTDamage = a_DOTDamage;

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
            // The box spans local x from 0 to the dash displacement: starting at x 10 and now at
            // 16 gives center 3 and width 6, which covers the dashed path when this object sits at
            // the start point; height 4 and depth 5 are fixed.
            m_trigger.size = new Vector3(Mathf.Abs(m_startPosition.x - m_character.transform.position.x), 4.0f, 5.0f);
        }
        else
        {
            m_doneDashing = true;
        }
    }

    //check to see if it hit an enemy
    private void OnTriggerEnter(Collider a_collider)
    {
        if (a_collider != null)
        {
            Character character = a_collider.GetComponent<Character>();

            //if it hit an enemy, grant the poison and slow effects
            if (character != null && FactionManager.IsEnemy(m_character, character) && !m_insideTrigger.Contains(character))
            {
                m_insideTrigger.Add(character);
                // Poison is granted on every new entry, but slow is added only when the enemy is
                // not already slowed, so an existing slow is not replaced.
                character.GivePoisonDOTEffect(m_DOTRate, m_DOTDamage, m_DOTTotalTime);
                if (!character.IsSlow) {
                    a_collider.GetComponent<Character>().GiveSlowEffect(m_slowScale, m_slowTime, false, false);
                }
            }
        }
    }

    private void OnTriggerExit(Collider a_collider)
    {
        if (a_collider != null)
        {
            Character character = a_collider.GetComponent<Character>();


            if (character != null && m_insideTrigger.Contains(character))
            {
                // Removing the character on exit lets the same enemy be poisoned again if it walks
                // back in.
                m_insideTrigger.Remove(character);
            }
        }
    }

    void OnDestroy()
    {
        if (m_insideTrigger != null)
        {
            m_insideTrigger.Clear();
            m_insideTrigger = null;
        }
    }
}
