/*
 * Room event that records the Player under each Player-tagged collider that enters, which
 * TutorialCombat waits on through TutorialPlayer. The component is enabled only on the room's
 * first visit.
 */
using UnityEngine;

public class TutorialPlayerFoundTrigger : RoomEvent
{
    private Player m_player;
    private bool m_active;

    public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
    {
        base.Initialize(a_module, a_previouslyVisited, a_savedData);
        m_active = !a_previouslyVisited;
        base.enabled = m_active;
    }

    protected void OnTriggerEnter(Collider a_other)
    {
        if (a_other.CompareTag("Player"))
        {
            m_player = a_other.transform.GetComponentInChildren<Player>();
        }
    }

    public Player TutorialPlayer
    {
        get { return m_player; }
        set { m_player = value; }
    }
}
