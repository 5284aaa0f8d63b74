/*
 * Times a 15-second buff on a character with a coroutine that Initialize starts; the coroutine
 * adds frame time each frame until the limit, then asks the character to remove this buff and
 * stops. ResetTimer restarts the full window.
 */
using UnityEngine;
using System.Collections;

public class LyssaPlayerBuff : MonoBehaviour
{
    private const float BUFF_TIME = 15.0f;

    private Character m_buffedCharacter;
    private float m_buffTimer;
    private bool m_finished;


    public void Initialize(Character a_buffedCharacter)
    {
        m_buffedCharacter = a_buffedCharacter;
        m_buffTimer = 0.0f;
        m_finished = false;

        StartCoroutine("UpdateBuffTimer");
    }

    IEnumerator UpdateBuffTimer()
    {
        while (!m_finished)
        {
            if (m_buffedCharacter == null)
            {
                // When the character is gone, this component is destroyed, which also ends the
                // coroutine.
                Destroy(this);
            }

            m_buffTimer += Time.deltaTime;

            if (m_buffedCharacter != null && m_buffTimer >= BUFF_TIME)
            {
                m_finished = true;

                m_buffedCharacter.RemoveLyssaPlayerBuff(this);
            }

            yield return null;
        }
    }

    public void ResetTimer()
    {
        m_buffTimer = 0.0f;
    }
}
