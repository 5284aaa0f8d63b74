/*
 * Runs the tutorial room where the player throws pots at a target dummy. Entering the trigger
 * spawns the dummy, brings its health to 100, raises the barriers, locks the module and starts an
 * upward arrow blinking. While the event runs, Update keeps a pot available by spawning a new one
 * after the current pot is gone, and raises a third barrier once the player passes x = 27. When
 * the dummy is destroyed, the barriers drop, the lock is released, the text changes and an exit
 * arrow starts blinking.
 */
using UnityEngine;

public class TutorialPots : RoomEvent {

	public GameObject m_arrow;
	public GameObject m_arrowUp;
	public GameObject m_ammo;
	public GameObject m_potSpawnPoint;
	public GameObject m_dummy;
	public GameObject m_dummySpawnPoint;
	private Character m_dummyTarget;
	public GameObject m_barrier1;
	public GameObject m_barrier2;
	public GameObject m_barrier2a;
	public GameObject m_selfDestruct;
	private DynamicObject m_currentPot;
	/// <summary>
	/// Stays true after the event ends, so re-entering the trigger cannot restart it once
	/// m_triggered has been cleared.
	/// </summary>
	private bool m_firstTimeTriggered = false;
	private bool m_triggered = false;
	private bool m_active;
	public GameObject m_goodText;
	public GameObject m_launchText;
	private Character m_player;
	/// <summary>
	/// Seconds until the next pot spawns: 1.5 for the first pot, then reset to 0.5 after each
	/// spawn.
	/// </summary>
	private float m_tossingPotSpawnTimer = 1.5f;

	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		m_active = !a_previouslyVisited;
		base.enabled = m_active;
		// On a revisit the launch instructions stay hidden, because the event won't run again.
		if (m_previouslyVisited){
			m_launchText.SetActive(false);
		}
		
	}
	
	// Enter Room
	protected void OnTriggerEnter(Collider a_other)
	{
		if (a_other.CompareTag("Player") && !m_triggered && !m_firstTimeTriggered && m_active)
		{
			m_player = a_other.transform.GetComponentInChildren<Player>();
			ParticleManager.SpawnItemPoofParticle(m_dummySpawnPoint.transform.position);
			m_dummyTarget = (Instantiate(m_dummy, m_dummySpawnPoint.transform.position, Quaternion.identity) as GameObject).GetComponentInChildren<Character>();
			m_module.UpdateCurrentEnemyRoomCount(m_dummyTarget.gameObject);
			Invoke ("AdjustHealth", 0.01f);
			m_firstTimeTriggered = true;
			m_triggered = true;
			m_barrier1.SetActive(true);
			m_barrier2.SetActive(true);
			m_module.ForceLock = true;
			m_selfDestruct.SetActive(true);
			StartBlinkingArrowUp(); 
		}
	}
	
	protected void Update()
	{
		if (m_player != null)
		{
			if (m_gameManager.GUI.ActivePlayerHUD == true) {
				m_gameManager.GUI.ActivePlayerHUD = false;
			}
			
			if (SettingsManager.MinimapState != MinimapManager.MinimapState.STATE_Off) {
				SettingsManager.MinimapState = MinimapManager.MinimapState.STATE_Off;
			}
			
		}

		// Pot Spawning
		if (m_currentPot == null && m_triggered)
		{
			m_tossingPotSpawnTimer -= Time.deltaTime;
			// Counts down only while no pot exists, so the 0.5 s delay starts when a pot
			// disappears, not when it spawned.
			if (m_tossingPotSpawnTimer <= 0f) {
				SpawnPot();
				m_tossingPotSpawnTimer = .5f;
			}
		}

		// Activate 3rd barrier
		if (m_player != null){
			// The activeSelf check makes this fire once, the first frame the player is past x = 27
			// during the event.
			if (m_player.transform.position.x > 27f && m_triggered && !m_barrier2a.activeSelf){
				m_barrier2a.SetActive(true);
			}
		}
		
		if (m_dummyTarget == null && m_triggered)
		{
			m_barrier1.SetActive(false);
			m_barrier2.SetActive(false);
			m_barrier2a.SetActive(false);
			m_selfDestruct.SetActive(false);
			// Clearing m_triggered stops pot spawning and makes sure this block runs only once.
			m_triggered = false;
			m_module.ForceLock = false;
			m_launchText.SetActive(false);
			m_goodText.SetActive(true);
			// The exit arrow first lights 1 s after the dummy dies (0.5 s here plus 0.5 s in
			// StartBlinkingArrow), then stays on for 1 s and off for 0.5 s.
			Invoke("StartBlinkingArrow", .5f);
		}
		
		
		
	} // end update
	
	
	private void StartBlinkingArrow() {
		Invoke("TurnArrowOn", .5f);

	}
	private void TurnArrowOn() {
		m_arrow.SetActive(true);

		Invoke("TurnArrowOff", 1f);
	}
	private void TurnArrowOff() {
		m_arrow.SetActive(false);

		Invoke("TurnArrowOn", .5f);
	}

	private void StartBlinkingArrowUp() {
		// The up arrow first lights 1 s after entry, then stays on for 1 s and off for 0.5 s,
		// looping for as long as the component exists.
		Invoke("TurnArrowOnUp", 1f);
	}
	private void TurnArrowOnUp() {
		m_arrowUp.SetActive(true);
		
		Invoke("TurnArrowOffUp", 1f);
	}
	private void TurnArrowOffUp() {
		m_arrowUp.SetActive(false);
		
		Invoke("TurnArrowOnUp", .5f);
	}

	private void AdjustHealth()
	{
		// Passes 100 minus the current health, for example -150 for a dummy at 250, which is the
		// change needed to reach 100.
		m_dummyTarget.AdjustHealth(100 - m_dummyTarget.CurrentHealth);
	}

	private void SpawnPot()
	{
		ParticleManager.SpawnItemPoofParticle(m_potSpawnPoint.transform.position);
		m_currentPot = (Instantiate(m_ammo, m_potSpawnPoint.transform.position, Quaternion.identity) as GameObject).GetComponentInChildren<DynamicObject>();
		m_module.UpdatePersistentObjectList(m_currentPot.gameObject, true);
	}
}
