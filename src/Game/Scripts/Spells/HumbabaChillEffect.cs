using UnityEngine;

/// <summary>
/// Slows enemies of the owning character while they stand inside an 11-unit trigger sphere. The
/// sphere sits on a child object, which is built in Awake.
/// </summary>
public class HumbabaChillEffect : MonoBehaviour
{
	//Constants
	private const float SLOW_MODIFIER	= 0.5f;
	private const float SLOW_TIME		= 1.0f;
	
	//Private variables
	private Character m_character;
	private SphereCollider m_trigger;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		//"Effect Child" so that the effect particle has a child to attach to
		GameObject effectChild = new GameObject();
		effectChild.name = "EffectChild";
		// The trigger child goes on Unity's Ignore Raycast layer, so raycasts pass through the
		// slow area.
		effectChild.layer = Layer.IgnoreRaycast;
		effectChild.transform.parent = gameObject.transform;
		effectChild.transform.localPosition = Vector3.zero;

		//Add our components
		m_trigger = effectChild.AddComponent<SphereCollider>();
		m_trigger.isTrigger = true;
		m_trigger.radius = 11.0f;
	}

	/// <summary>
	/// Until this is called, m_character is null and is passed to FactionManager.IsEnemy as null.
	/// </summary>
	public void Initialize( Character a_character )
	{
		m_character = a_character;
	}
	
	/// <summary>
	/// Raises the trigger stay event. Slows enemies inside the area
	/// </summary>
	/// <param name="a_collider">Collider.</param>
	private void OnTriggerStay(Collider a_collider)
	{
		Character character = a_collider.transform.root.GetComponent<Character>();
		// Skipping characters that are already slow stops the slow being re-given every physics
		// step. Bosses are never slowed.
		if (character != null && !character.IsSlow && !character.IsBoss && FactionManager.IsEnemy(m_character, character))
		{
			character.GiveSlowEffect(SLOW_MODIFIER, SLOW_TIME, true, false);
		}
	}

	private void OnDestroy()
	{
		// Only the collider is destroyed here. The EffectChild object stays under this object.
		if (m_trigger != null)
		{
			Destroy(m_trigger);
		}
	}
}
