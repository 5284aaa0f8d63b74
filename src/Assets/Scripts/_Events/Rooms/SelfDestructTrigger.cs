/*
 * Starts counting down m_destructTime after a DynamicObject enters the trigger, then deals 100000
 * damage to it and rearms; if the target disappears, the timer resets.
 */
using UnityEngine;

public class SelfDestructTrigger : MonoBehaviour {
	
	DynamicObject m_target;
	bool m_activated = false;
	float m_timer;
	
	public float m_destructTime;
	
	void Start () {
		m_timer = m_destructTime;
	}
	
	void Update () {
		if(m_activated) {
			m_timer -= Time.deltaTime;
			if(m_timer <= 0 && m_target != null) {
				m_target.TakeDamage(100000, Vector3.zero, null);
				m_activated = false;
				m_timer = m_destructTime;
			}
		}
		if(m_target == null) {
			m_activated = false;
			m_timer = m_destructTime;
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.GetComponent<DynamicObject>())
		{
			// A later entrant replaces the target without resetting m_timer, so it takes over the
			// remaining countdown.
			m_target = other.GetComponent<DynamicObject>();
			m_activated = true;
		}
	}
}
