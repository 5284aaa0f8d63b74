/*
 * On trigger entry while the game is active, launches eligible characters. A Player-tagged
 * collider gets its Movement UpForce set to m_jumpHeight, an Enemy-tagged one takes a zero-damage
 * JumpPad hit with mostly upward momentum, and the pad's hit emitter plays. Flies, spit flies,
 * mama flies, brutes, bosses, characters pending death, and roots with no Character are skipped.
 */
using UnityEngine;

public class JumpPad : MonoBehaviour
{
    protected GameManager m_gameManager;

    public float m_jumpHeight;

    // Use this for initialization
    void Start( )
    {
        m_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update( )
    {
    }

    private bool CanAct()
    {
        return m_gameManager.State == GameManager.GameState.STATE_Active;
    }

    void OnTriggerEnter( Collider a_other )
    {
        if (a_other != null)
        {
            if (a_other.GetComponent<Character>() != null)
            {
                if (a_other.GetComponent<Character>().PendingDeath)
                {
                    return;
                }
            }
        }

        // These component checks look at the collider's root object, so a character's child
        // colliders are checked against the whole character.
        if (CanAct() && a_other.transform.root.GetComponent<Fly>( ) == null
            && a_other.transform.root.GetComponent<SpitFly>( ) == null
            && a_other.transform.root.GetComponent<MamaFly>( ) == null
            && a_other.transform.root.GetComponent<Brute>( ) == null
            && a_other.transform.root.GetComponent<Character>( ) != null && !a_other.transform.root.GetComponent<Character>().IsBoss)
        {
            // A height of 0 or less launches nothing, but the particles still play.
            if (m_jumpHeight > 0.0f)
            {
                if (a_other.CompareTag("Player"))
                {
                    SoundManager.PlayOneShotAudioClip(SoundType.SOUND_JumpPad);
                    a_other.transform.GetComponent<Movement>().UpForce = m_jumpHeight;
                }

                if ( a_other.CompareTag("Enemy"))
                {
                    // With m_jumpHeight 10, the momentum is (x, 1, 0) × 6.6 for a random x between
                    // -0.3 and 0.3, giving 6.6 upward and up to ±1.98 sideways.
                    a_other.transform.GetComponent<Enemy>().TakeDamage(null, DamageType.DAMAGE_JumpPad, 0, 0, ( Vector3.up + new Vector3( Random.Range( -0.3f, 0.3f ), 0.0f, 0.0f ) ) * ( m_jumpHeight * 0.66f ), 0.25f, true, true);
                }
            }

            // GetComponentInChildren<Transform> returns this transform, and looping over a
            // transform visits only its direct children, so the emitter must be a direct child.
            foreach (Transform t in GetComponentInChildren<Transform>( ))
            {
                if (t.name == "FX_JumpPadHitEmitter")
                {
                    t.particleSystem.Play();
                }
            }
        }
    }
}
