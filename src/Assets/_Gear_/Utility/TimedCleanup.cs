/*
 * Destroys its object once the object has lived 30 seconds, but only while more than 15 such
 * objects exist; a static count shared by all instances rises in Awake and falls in OnDestroy.
 */
using UnityEngine;

public class TimedCleanup : MonoBehaviour
{
    private static int m_numCleanups = 0;
    private float m_cleanupTimer;


    public void Awake()
    {
        m_cleanupTimer = 30.0f;
        m_numCleanups++;
    }


    public void Update()
    {
        if (m_numCleanups > 15 && m_cleanupTimer < 0.0f)
        {
            Destroy(gameObject);
        }

        m_cleanupTimer -= Time.deltaTime;
    }


    public void OnDestroy()
    {
        m_numCleanups--;
    }


    public float CleanupTimer
    {
        get { return m_cleanupTimer; }
        set { m_cleanupTimer = value; }
    }
}
