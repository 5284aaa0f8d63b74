/*
 * Trigger volume for the combat tutorial. A collider under a Player root that enters outside a
 * level transition makes it record that Player and show the bind particle. It then moves every
 * Movement in the room event's list to the bind point and roots it, and sets m_playerCaptured two
 * seconds later. TutorialCombat calls BindPlayer with false to release the players at the end.
 */
using UnityEngine;
using System.Collections;

public class TutorialCombatRoomTrigger : MonoBehaviour
{
    private GameManager m_gameManager = null;
    private bool m_initialized = false;

    public TutorialCombat m_roomEvent;

    public Transform m_bindPosition;
    public GameObject m_bindParticle;
    public bool m_playerCaptured = false;

    private Player m_player = null;

    void Awake()
    {
        // OnTriggerEnter and TeleportPlayers read this manager's state and living-player count.
        m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent("GameManager") as GameManager;
    }

    void OnTriggerEnter(Collider other)
    {
        if ((other.transform.root.GetComponent<Player>() != null) && m_gameManager.State != GameManager.GameState.STATE_Transitioning)
        {
            m_player = other.transform.root.GetComponent<Player>();

            // Each qualifying entry starts another teleport and schedules another captured flag.
            StartCoroutine("TeleportPlayers", other);
            m_bindParticle.SetActive(true);
            this.Invoke("SetCapturedPlayer", 2f);
        }
    }

    private void SetCapturedPlayer()
    {
        m_playerCaptured = true;
    }

    private IEnumerator TeleportPlayers(Collider a_collider)
    {
        float _offset = 0f;
        // With exactly two living players the offset is −3 and flips sign per player, placing them
        // 3 units either side of the bind point. Any other count uses 0.
        if((m_gameManager.NumPlayers - m_gameManager.DeadPlayers) == 2)
        {
            _offset = -3f;
        }

        for (int i = 0; i < m_roomEvent.m_playerMovements.Count; i++)
        {
            ParticleManager.SpawnHideShitParticle(m_roomEvent.m_playerMovements[i].collider.bounds.center);
        }

        ParticleManager.SpawnHideShitParticle(m_bindPosition.position + (Vector3.up * 3f));

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < m_roomEvent.m_playerMovements.Count; i++)
        {
            m_roomEvent.m_playerMovements[i].transform.root.position = m_bindPosition.position + (Vector3.right * _offset);

            yield return null;
            // Written again one frame later, overwriting any change made during that frame, before
            // the player is rooted.
            m_roomEvent.m_playerMovements[i].transform.root.position = m_bindPosition.position + (Vector3.right * _offset);

            BindPlayer(m_roomEvent.m_playerMovements[i], true);
            _offset *= -1f;

        }
        yield return null;
    }

    /// <summary>
    /// Called with true by TeleportPlayers and with false by TutorialCombat, and a null movement is
    /// ignored. Releasing also turns off looping on every child particle system of the bind effect.
    /// </summary>
    public void BindPlayer(Movement a_movement, bool a_bind)
    {
        if (a_movement != null)
        {
            if (a_bind)
            {
                a_movement.AllowJump = false;
                a_movement.Rooted = true;
            }
            else
            {
                FadeParticle();
                a_movement.AllowJump = true;
                a_movement.Rooted = false;
            }
        }
    }

    private void FadeParticle()
    {
        foreach (ParticleSystem particle in m_bindParticle.GetComponentsInChildren<ParticleSystem>())
        {
            particle.loop = false;
        }
    }

    public Player TutorialPlayer
    {
        get { return m_player; }
        set { m_player = value; }
    }
}
