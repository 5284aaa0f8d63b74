using UnityEngine;

/// <summary>
/// Room event object base class.
/// </summary>
public class RoomEvent : MonoBehaviour
{
	public string EventName;							// name of event for level editor
	public GameObject[] EventLoot;						// possible drops inside container
	public float[] EventLoot_Chances;					// drop chances for each drop
	public GameObject EventLootSpawnPoint;				// spawn point of loot
	
	protected Module m_module;							// module this event is contained in
	protected bool m_initialized;						// has been initialized with level
	protected bool m_previouslyVisited;					// have we visited before
	protected GameManager m_gameManager;				// game manager reference

	/// <summary>
	/// Must run before members read m_module or m_gameManager.
	/// </summary>
	public virtual void Initialize(Module a_module, bool a_previouslyVisited = false, object a_savedData = null)
	{
		m_module = a_module;
		m_previouslyVisited = a_previouslyVisited;
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		m_initialized = true;
	}
	
	public virtual object UnInitialize()
	{
		return null;
	}
	
	public GameManager GameManager
	{
		get
		{
			return m_gameManager;
		}
	}
	
	/// <summary>
	/// Spawn loot chosen at spawn point.
	/// </summary>
	public void SpawnEventLoot()
	{
		// Cumulative pick: with chances 0.2 and 0.5, a roll of 0.1 gives item 0, 0.6 gives item 1
		// and 0.8 spawns nothing. EventLoot needs at least as many entries as EventLoot_Chances.
		float _roll = Random.Range(0f,1f);
		float _currentChance = 0f;
		for(int i = 0; i < EventLoot_Chances.Length; ++ i)
		{
			_currentChance += EventLoot_Chances[i];
			if(_currentChance >= _roll)
			{
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
				ParticleManager.SpawnItemPoofParticle(EventLootSpawnPoint.transform.position);
				
				GameObject _spawnedLoot = (GameObject)Instantiate(EventLoot[i], EventLootSpawnPoint.transform.position, Quaternion.identity);
				// AwakeFromContainer is called only for loot that has a Pickup component.
				if (_spawnedLoot.GetComponent<Pickup>() != null)
				{
					_spawnedLoot.GetComponent<Pickup>().AwakeFromContainer();
				}
				return;
			}
		}
	}
}
