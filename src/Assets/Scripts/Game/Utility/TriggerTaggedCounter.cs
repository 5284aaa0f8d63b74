using UnityEngine;

/* 
 * Class to keep track of how many objects are in this object's trigger. Used for timer checks in stuff like
   AI_Fly
 */
public class TriggerTaggedCounter : MonoBehaviour
{
    /// <summary>
    /// Only colliders with this tag change the count.
    /// </summary>
    public string m_tag;

    private int m_triggeredCount;
    public int Count { get { return m_triggeredCount; } }
    

    /// <summary>
    /// Keeps the rigidbody awake every frame.
    /// </summary>
    void Update()
    {
        if(rigidbody != null)
        {
            if (rigidbody.IsSleeping())
            {
                rigidbody.WakeUp();
                
            }
        }
        
    }

    /// <summary>
    /// The count relies on each enter being paired with an exit and is never clamped.
    /// </summary>
    protected void OnTriggerEnter(Collider a_other)
    {
        if (a_other.CompareTag(m_tag))
        {
            ++m_triggeredCount;
        }
    }

    protected void OnTriggerExit(Collider a_other)
    {
        if (a_other.CompareTag(m_tag))
        {
            --m_triggeredCount;
        }
    }
}
