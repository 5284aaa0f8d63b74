using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Chain lightning that jumps from enemy to enemy. Each character is hit at most once, and the
/// chain ends when no reachable target remains.
/// </summary>
public class RaijinChain : MonoBehaviour
{
    private List<Character> m_chainedCharacters;
    private Character m_owner;
    private GameObject m_chainParticle;
    private int m_chainDamage;

    public float m_chainSearchRadius = 15.0f;
    public float m_chainMovementSpeed = 5.0f;

	/// <summary>
	/// Initialize the chain with the character causing chaining, the character with the first chain, and damage
	/// </summary>
	/// <param name="a_owner"></param>
	/// <param name="a_damage"></param>
    public void Initialize(Character a_owner, Character a_startCharacter, int a_damage)
    {
        m_owner = a_owner; // Set the person who owns the chain
        m_chainedCharacters = new List<Character>();  // Instantiate our list of characters
        m_chainedCharacters.Add(a_startCharacter);   // Add our initial jump to the list
        m_chainDamage = a_damage;               // Set our damage
        // The first character is hit at once, with no travel. The particle spawns only if a second
        // target exists. The start character needs a CharacterController.
        ParticleManager.SpawnRaijinLightning(m_chainedCharacters[0].gameObject.GetComponent<CharacterController>().bounds.center, m_chainedCharacters[0].gameObject);
        a_startCharacter.TakeDamage(m_owner, DamageType.DAMAGE_GenericAspect, m_chainDamage, 0, Vector3.zero, 0.3f);
        NextChain(true);    // Start our chain
    }

	/// <summary>
	/// Go to the next character to chain to
	/// </summary>
    private void NextChain(bool a_firstChain)
    {
        List<Character> _targets = new List<Character>();

        // The search starts from the most recently chained character, so the chain moves outward
        // one hop at a time.
        Vector3 position = m_chainedCharacters[m_chainedCharacters.Count - 1].transform.position; // We want to use our last chained character as an origen
        Collider[] colliders = Physics.OverlapSphere(position, m_chainSearchRadius);    // Spherecast from there
        
        foreach (Collider collider in colliders) 
        {
            Character _character = collider.GetComponent<Character>();   // Select character from collider

            // A target qualifies only if it is an enemy, has not been chained yet, and no collider
            // tagged Seasonal lies on the straight line to its collider centre.
            if (_character != null &&    // If a character exists
                FactionManager.IsEnemy(m_owner, _character) &&  // And they are my enemy
                !m_chainedCharacters.Contains(_character) &&    // And they haven't been charged
                !System.Array.Exists(Physics.RaycastAll(position, _character.collider.bounds.center - position, Vector3.Distance(position, _character.collider.bounds.center)),
                    a_hit => a_hit.collider.CompareTag("Seasonal"))) // And nothing is blocking the path
            {
                // Then add them to the list of possible targets
                _targets.Add(_character);
            }
        }
        
        if (_targets.Count > 0)
        {
            if (a_firstChain)
            {   // Spawn the particle if this is the first time we are chaining
                // The travelling particle is created once, at the first character, and reused for
                // every later hop.
                m_chainParticle = ParticleManager.SpawnRaijinChain(m_chainedCharacters[0].gameObject.GetComponent<CharacterController>().bounds.center);
            }
            
            // The target is picked at random among those that qualify. Adding it to the list now
            // keeps it out of later searches.
            m_chainedCharacters.Add(_targets[Random.Range(0, _targets.Count)]);                           // Add a random target
            StartCoroutine("MoveToNextTarget");     // Move there
        }
        else
        { // If there are no targets, destroy the chain
            DestroyChain();
        }

        _targets.Clear();
        _targets = null;
    }

	/// <summary>
	/// Chain lightning has moved to the next target, is there another one to move to?
	/// </summary>
    private IEnumerator MoveToNextTarget()
    {
        // Each frame the particle moves a fraction of the remaining gap, so it slows as it closes
        // in. At speed 5 and 60 fps, it covers about 8% of the gap per frame.
        Character _target = m_chainedCharacters[m_chainedCharacters.Count - 1]; // Get our target
        bool _reachedTarget = false;
        while (!_reachedTarget)
        {
            yield return null;

            if (_target != null &&
                _target.gameObject.GetComponent<CharacterController>() != null)
            {   // Move the lightning to the targets position
                Vector3 _direction = _target.gameObject.GetComponent<CharacterController>().bounds.center - m_chainParticle.transform.position;

                m_chainParticle.transform.Translate(_direction * m_chainMovementSpeed * Time.deltaTime, Space.World);
                // Being within 2 units of the target counts as arrival.
                if (Vector3.Distance(m_chainParticle.transform.position, _target.gameObject.GetComponent<CharacterController>().bounds.center) <= 2f)
                {
                    // If we arrive at our target before it runs away
                    _reachedTarget = true;
                }
            }
            else
            {
                // If the target is destroyed or loses its CharacterController mid-flight, the
                // chain ends instead of picking a new target.
                break;
            }
        }

        if (_reachedTarget)
        {
            SoundManager.PlayOneShotAudioClip(SoundType.SOUND_RaijinZap);
            ParticleManager.SpawnRaijinLightning(_target.gameObject.GetComponent<CharacterController>().bounds.center, _target.gameObject);
            _target.TakeDamage(m_owner, DamageType.DAMAGE_GenericAspect, m_chainDamage, 0, Vector3.zero, 0.3f);   // Then do damage
            // Damage lands only on arrival. NextChain then starts the next hop, and this repeats
            // until no target qualifies.
            NextChain(false);   // Move to another target
        }
        else
        {
            DestroyChain(); // Or destroy the chain if we fail
        }
    }

	/// <summary>
	/// Chain lightning has run out of target, kill it
	/// </summary>
    private void DestroyChain()
    {
        if (m_chainParticle != null) // Destroy the particle
        {
            Destroy(m_chainParticle);
        }
        
        if (m_chainedCharacters != null) // Destroy our list of targets
        {
            m_chainedCharacters.Clear();
            m_chainedCharacters = null;
        }

        // Destroying the whole GameObject also stops the running coroutine.
        Destroy(gameObject);    // Destroy our gameObject
    }
}
