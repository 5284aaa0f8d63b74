/*
 * Moves a character along the x axis toward the object tagged Player and stops within 4 units. It
 * does nothing while the character is disabled, gives no input while airborne, and repeats the
 * player lookup each frame until one is found.
 */
using UnityEngine;

public class DummyAI : MonoBehaviour
{
    Movement m_movement;
    Character m_character;

    GameObject m_player;

    float m_minDistance;

    void Start()
    {
        m_movement = GetComponent<Movement>();
        // May be null if no player exists yet; Update keeps retrying.
        m_player = GameObject.FindGameObjectWithTag("Player");
        m_character = GetComponent<Character>();
        m_minDistance = 4f;
    }

    void Update()
    {
        if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Disabled)
        {
            return;
        }

        if (m_player == null)
        {
            m_player = GameObject.FindGameObjectWithTag("Player");
            return;
        }

        if (m_movement.Controller != null && !m_movement.Controller.isGrounded)
        {
            m_movement.ForwardInput = 0;
            return;
        }

        var distanceX = (transform.position.x - m_player.transform.position.x);

        // For example, with the dummy at x=10 and the player at x=3, distanceX is 7, which is more
        // than 4 and positive, so the dummy faces left with input -0.5.
        if (Mathf.Abs(distanceX) > m_minDistance)
        {
            if (distanceX < 0)
            {
                m_character.Forward = Character.ForwardDirection.FORWARD_Right;
                m_movement.ForwardInput = 0.5f;
            }
            else if (distanceX > 0)
            {
                m_character.Forward = Character.ForwardDirection.FORWARD_Left;
                m_movement.ForwardInput = -.5f;
            }
            else
            {
                m_movement.ForwardInput = 0;
            }
        }
        else
        {
            m_movement.ForwardInput = 0;
        }
    }
}
