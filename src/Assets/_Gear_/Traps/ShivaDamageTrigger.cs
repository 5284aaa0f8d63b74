/*
 * Surrounds a character with an 11-unit sphere that damages nearby enemies of that character at a
 * fixed interval and shows aura particles in one of two visual modes. Initialize must be called
 * after the component is added: it records the owner and damage settings, spawns either a
 * lightning particle or the Shiva aura plus a hidden moon, and may schedule RemoveEffect, which
 * hands removal back to the owner. Update runs the damage tick and, in Shiva mode, shows or hides
 * the moon depending on whether an enemy is in range. The trigger callbacks add and remove an
 * enemy Shiva effect only in Shiva mode, and OnDestroy destroys the spawned particles.
 */
using UnityEngine;

public class ShivaDamageTrigger : MonoBehaviour
{
    private const float SHIVA_RANGE = 11.0f;

    private Character m_character;
    private SphereCollider m_trigger;
    private float m_damageTimer;
    private float m_damageRate;
    private int m_damageAmount;
    private float m_lifetime;

    private GameObject m_shivaAura;
    private GameObject m_shivaMoon;
    private bool m_isShiva;

    private void Awake()
    {
        m_trigger = gameObject.AddComponent<SphereCollider>();
        m_trigger.isTrigger = true;
        m_trigger.radius = SHIVA_RANGE;
        // Damage does not depend on this sphere's contacts, since Update queries the Enemies layer
        // directly.
        gameObject.layer = Layer.IgnoreRaycast;
    }

    //sets the variables
    public void Initialize(Character a_character, float a_damageRate, int a_damageAmount, float a_lifetime = 0.0f, bool a_replaceShivaWithLightning = false)
    {
        m_character = a_character;
        m_damageTimer = 0.0f;
        m_damageRate = a_damageRate;
        m_damageAmount = a_damageAmount;
        m_lifetime = a_lifetime;

        // Lightning mode spawns no moon, so m_shivaMoon stays null, which turns off the moon
        // toggle and the enter and exit effects.
        if (a_replaceShivaWithLightning)
        {
            m_isShiva = false;
            m_shivaAura = ParticleManager.SpawnAlchemistLightningParticle(m_character.collider.bounds.center, m_character.transform.FindChild("joints/Hips"));
        }
        else
        {
            m_isShiva = true;
            m_shivaAura = ParticleManager.SpawnShivaAura(m_character.collider.bounds.center, m_character.transform.FindChild("joints/Hips"));
            m_shivaMoon = ParticleManager.SpawnShivaMoon(new Vector3(m_character.transform.position.x, m_character.collider.bounds.max.y, 0.0f), m_character.m_headPoint);
            // The moon starts hidden, and Update shows it only while an enemy is in range.
            m_shivaMoon.SetActive(false);
        }

        // A lifetime of 0 or less means no automatic removal is scheduled.
        if (a_lifetime > 0.0f)
        {
            Invoke("RemoveEffect", m_lifetime);
        }
    }

    public void ResetTimer()
    {
        // Cancelling first leaves a single pending removal, so the full lifetime counts again from
        // this call.
        CancelInvoke("RemoveEffect");
        Invoke("RemoveEffect", m_lifetime);
    }

    private void RemoveEffect()
    {
        // The owner receives this instance, so it can tell which trigger is ending.
        m_character.RemoveShivaPlayerEffect(false, this);
    }

    //set the bounds of the trigger based on the Character's bounds
    private void Update()
    {
        m_damageTimer += Time.deltaTime;

        //customize what gets hit by Shiva
        if (m_damageTimer >= m_damageRate)
        {
            m_damageTimer = 0.0f;

            // Each tick gathers colliders on the Enemies layer within the sphere around this
            // object's position, and only those whose Character is hostile to the owner take
            // damage, credited to the owner.
            Collider[] shivaEnemyColliders = Physics.OverlapSphere(m_trigger.transform.position, m_trigger.radius, 1 << Layer.Enemies);

            for (int i = 0; i < shivaEnemyColliders.Length; i++)
            {
                Character character = shivaEnemyColliders[i].GetComponent<Character>();

                if (character != null && FactionManager.IsEnemy(m_character, character))
                {
                    character.TakeDamage(m_character, DamageType.DAMAGE_GenericAspect, m_damageAmount, 0, Vector3.zero, 0.0f, false, false);
                }
            }
        }

        if (m_shivaMoon != null)
        {
            Collider[] shivaEnemyColliders = Physics.OverlapSphere(m_trigger.transform.position, m_trigger.radius, 1 << Layer.Enemies);

            for (int i = 0; i < shivaEnemyColliders.Length; i++)
            {
                Character character = shivaEnemyColliders[i].GetComponent<Character>();

                if (character != null && FactionManager.IsEnemy(m_character, character))
                {
                    // One hostile enemy in range is enough; returning here skips the hide call
                    // below for this frame.
                    m_shivaMoon.SetActive(true);
                    return;
                }
            }

            m_shivaMoon.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider a_collider)
    {
        if (m_shivaMoon != null)
        {
            Character character = a_collider.GetComponent<Character>();

            if (character != null && FactionManager.IsEnemy(m_character, character))
            {
                // Entering enemies get the Shiva effect, and OnTriggerExit takes it away when they
                // leave.
                character.GiveEnemyShivaEffect();
            }
        }
    }

    private void OnTriggerExit(Collider a_collider)
    {
        if (m_shivaMoon != null)
        {
            Character character = a_collider.GetComponent<Character>();

            if (character != null && FactionManager.IsEnemy(m_character, character))
            {
                character.RemoveEnemyShivaEffect();
            }
        }
    }

    void OnDestroy()
    {
        if (m_shivaAura != null)
        {
            Destroy(m_shivaAura);
            m_shivaAura = null;
        }

        if (m_shivaMoon != null)
        {
            Destroy(m_shivaMoon);
            m_shivaMoon = null;
        }
    }

    public bool IsShiva
    {
        // False when Initialize chose the lightning replacement.
        get { return m_isShiva; }
    }
}
