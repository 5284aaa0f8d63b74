/*
 * Trigger volume on a demon pot's child: it sets the root DemonPot's m_canAttack while a Player
 * stays inside and clears it when that Player leaves.
 */
using UnityEngine;

public class DemonPotCollider : MonoBehaviour 
{
	private DemonPot m_DemonPot;
	// Use this for initialization
	void Start () 
	{
		m_DemonPot = transform.root.GetComponent<DemonPot>();
		gameObject.layer = Layer.IgnoreRaycast;
	}
	void OnTriggerStay(Collider a_collider)
	{
		Player player = a_collider.GetComponent<Player>();
		if(player != null)
		{
			m_DemonPot.m_canAttack = true;
		}
	}
	void OnTriggerExit(Collider a_collider)
	{
		Player player = a_collider.GetComponent<Player>();
		if(player != null)
		{
			m_DemonPot.m_canAttack = false;
		}
	}
}
