using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Impales corpses that enter the trigger and carries them along until ReleaseCharacters runs on a
/// module change or on Unequip.
/// </summary>
public class MasherSpikes : MonoBehaviour 
{
	//References
	private GameManager m_gameManager;
	private List<GameObject> m_attachedObjects;

	//Dummy container
	private GameObject m_corpseContainer;

	/// <summary>
	/// Initalise this instance.
	/// </summary>
	private void Awake() 
	{
		//Set references
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		// The container survives scene loads because of DontDestroyOnLoad, so OnDestroy must
		// destroy it explicitly.
		m_corpseContainer = new GameObject("MasherCorpseContainer");
		DontDestroyOnLoad(m_corpseContainer);
		m_attachedObjects = new List<GameObject>();
	}

	/// <summary>
	/// Starts the module change. (Event)
	/// </summary>
	public void Level_StartModuleChange()
	{
		ReleaseCharacters();
	}

	/// <summary>
	/// Runs after Update. Moves the container to the spikes and pins each corpse's first Hips
	/// rigidbody to the container origin.
	/// </summary>
	private void LateUpdate()
	{
		//Tie the characters to the spike's location
		m_corpseContainer.transform.position = transform.position;
		for (int i = 0; i < m_corpseContainer.transform.childCount; i++)
		{
			foreach (Rigidbody rigidBody in m_corpseContainer.transform.GetChild(i).GetComponentsInChildren<Rigidbody>())
			{
				if (rigidBody.name.Equals("Hips"))
				{
					rigidBody.transform.localPosition = Vector3.zero;
					break;
				}
			}
		}
	}

	public void Equip()
	{
		// Each call adds another handler, so pair every Equip with exactly one Unequip.
		m_gameManager.Level.StartModuleChange += new LevelManager.StartModuleChangeEvent(Level_StartModuleChange);
	}

	public void Unequip()
	{
		// Corpses are released before unsubscribing, so none are left stuck in the container.
		ReleaseCharacters();
		m_gameManager.Level.StartModuleChange -= new LevelManager.StartModuleChangeEvent(Level_StartModuleChange);
	}

	private void OnDestroy()
	{
		if (m_attachedObjects != null)
		{
			m_attachedObjects = null;
		}

		if(m_gameManager != null && m_gameManager.Level != null)
		{
			m_gameManager.Level.StartModuleChange -= new LevelManager.StartModuleChangeEvent(Level_StartModuleChange);
		}

		if (m_corpseContainer != null)
		{
			Destroy(m_corpseContainer);
		}
	}
		
	/// <summary>
	/// Raises the trigger enter event. (Impale corpses that enter the collider)
	/// </summary>
	/// <param name="a_collider"></param>
	private void OnTriggerEnter(Collider a_collider)
	{
		// Corpses are never impaled in boss rooms.
		if (m_gameManager.Level.CurrentModule.IsBossRoom)
		{
			return;
		}
		// Accepts only Corpse-layer colliders whose root has no Character and is not already
		// attached. The root object is what gets stored.
		if (a_collider.gameObject.layer.Equals(Layer.Corpse) && !m_attachedObjects.Contains(a_collider.transform.root.gameObject) && a_collider.transform.root.GetComponent<Character>() == null && a_collider.gameObject != m_corpseContainer)
		{
			ImpaleCharacter(a_collider.transform.root.gameObject);
		}
	}

	/// <summary>
	/// Applies the impale.
	/// </summary>
	/// <param name="a_character">Character.</param>
	private void ImpaleCharacter(GameObject a_character)
	{
		m_attachedObjects.Add(a_character);
		a_character.transform.position = transform.position;
		a_character.transform.parent = m_corpseContainer.transform;

		//Checkpoint all the rigidbodies
		foreach (Rigidbody rigidBody in a_character.GetComponentsInChildren<Rigidbody>())
		{
			//Set the hips to kinemtaic
			if (rigidBody.name.Equals("Hips"))
			{
				// Hips is made kinematic so the position reset in LateUpdate is not fought by
				// physics.
				rigidBody.isKinematic = true;
			}
			
			//Limit the impaled characters movement
			if (rigidBody.name.Equals("Hips") || 
				rigidBody.name.Equals("Spine") || 
				rigidBody.name.Equals("splIK_spine2") || 
				rigidBody.name.Equals("Head"))
			{
				rigidBody.constraints = RigidbodyConstraints.FreezePositionZ;
			}
			
			//Kick barrels out of parenting
			if (rigidBody.GetComponent<Barrel>() != null)
			{
				// Barrels are unparented so they are not carried with the impaled corpse.
				rigidBody.transform.parent = null;
			}
			
			//Disable the colliders
			rigidBody.collider.enabled = false;
		}
		
		//Change the characters layer to ignore attacks
		foreach (Renderer render in a_character.GetComponentsInChildren<Renderer>())
		{
			// Renderers take the spike owner's root layer. ReleaseCharacters sets them to Corpse,
			// not to the layer they had before.
			render.gameObject.layer = transform.root.gameObject.layer;
		}
	}

	/// <summary>
	/// Attached characters
	/// </summary>
	public int AttachedCount() { return m_attachedObjects.Count; }

	/// <summary>
	/// Clean up the attached characters and release them into the world.
	/// </summary>
	public void ReleaseCharacters()
	{
		// Null entries, such as corpses destroyed in the meantime, are skipped. The list is always
		// cleared afterwards.
		for (int i = 0; i < m_attachedObjects.Count; i++)
		{
			if (m_attachedObjects[i] != null)
			{
				//Make the rigidbodies non-kinematic again and re-enable the colliders
				foreach (Rigidbody rigidBody in m_attachedObjects[i].GetComponentsInChildren<Rigidbody>())
				{
					// Every rigidbody becomes non-kinematic, including ones that were not
					// kinematic before impaling.
					rigidBody.isKinematic = false;
					rigidBody.collider.enabled = true;
				}
				
				//Set the characters parent to null
				m_attachedObjects[i].transform.parent = null;
				
				//Set the characters old layer back
				foreach (Renderer render in m_attachedObjects[i].GetComponentsInChildren<Renderer>())
				{
					render.gameObject.layer = Layer.Corpse;
				}
			}
		}
		m_attachedObjects.Clear();
	}
}
