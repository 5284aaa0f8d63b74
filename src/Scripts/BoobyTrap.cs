/*
 * A Player- or Enemy-tagged collider entering the trigger starts a countdown; past zero the linked
 * object is raised m_spikeHeight above this transform, then m_untriggerTime seconds later moved as
 * far below, and the trap rearms.
 */
using UnityEngine;

public class BoobyTrap : MonoBehaviour 
{
	public GameObject m_triggeredObject = null;
	
	public float m_triggerTime = 1.5f;
	public float m_untriggerTime = 1.5f;
	public float m_spikeHeight = 5.0f;

	private bool m_triggered = false;
	private float m_timer = 0.0f;
	
	private void Start() 
	{
		m_timer = m_triggerTime;
	}
	
	private void Update() 
	{
		if (m_triggered)
			spikeTriggered();
	}

    private void OnTriggerEnter(Collider a_other)
    {
        if (a_other.CompareTag("Player") || a_other.CompareTag("Enemy"))
		    m_triggered = true;
    }

	private void spikeTriggered()
	{
		m_timer -= Time.deltaTime;
			
		// With the defaults of 1.5 and 1.5, the spike goes up at 1.5 s and down at 3 s.
		if (m_timer <= -m_untriggerTime)
		{
			m_triggeredObject.transform.position = transform.position + (Vector3.down * m_spikeHeight);
			resetTimer();
		}
		else if (m_timer <= 0.0f)
		{
			m_triggeredObject.transform.position = transform.position + (Vector3.up * m_spikeHeight);
		}
	}

	private void resetTimer()
	{
		m_triggered = false;
		m_timer = m_triggerTime;
	}
}
