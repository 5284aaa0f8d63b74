/*
 * Plays the tutorial's opening movement room. Entering the trigger hides the screen HUD and shows
 * the intro text. Four seconds later, IntroScene covers the area around m_god with poof particles,
 * hides the text and m_god, returns the player to idle and starts four arrow blinkers that loop
 * through chained Invoke calls. After the player has entered, Update keeps the HUD and minimap off
 * and raises health back to 500 whenever it falls to 300 or below.
 */
using UnityEngine;

public class TutorialMovement : RoomEvent {

	public GameObject m_god;
	public GameObject m_introText;
	private bool m_triggered = false;
	private bool m_active;
	private Player m_player;

	public GameObject m_arrowByGod;
	public GameObject m_arrowExit;
	public GameObject m_arrow1;
	public GameObject m_arrow2;
	public GameObject m_arrow3;
	public GameObject m_arrow4;
	public GameObject m_arrow5;

	public override void Initialize(Module a_module, bool a_previouslyVisited, object a_savedData)
	{
		base.Initialize(a_module, a_previouslyVisited, a_savedData);

		// A revisited room starts disabled and also fails the m_active check in OnTriggerEnter, so
		// the intro never replays.
		m_active = !a_previouslyVisited;
		base.enabled = m_active;
		
	}

	// Enter Room
	protected void OnTriggerEnter(Collider a_other)
	{
		if (m_active && a_other.CompareTag("Player") && !m_triggered)
		{
			m_player = a_other.transform.GetComponentInChildren<Player>();
			m_triggered = true;
			m_gameManager.GUI.DeactivateScreenHUD();
			m_introText.SetActive(true);
			// Invoke looks the method up by name, so this string must match IntroScene exactly.
			Invoke("IntroScene", 4f);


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
			
			// Constant Health here
			if (m_player.CurrentHealth <= 300){
				m_player.CurrentHealth = 500;
			}
		}
	}

	private void IntroScene(){
		// Poof Poof Poof
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(-3, 22, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(-3, 17, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(-3, 12, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(-3, 7, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(-3, 2, 0));

		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(0, 20, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(0, 15, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(0, 10, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(0, 5, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(0, 0, 0));

		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(3, 18, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(3, 13, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(3, 8, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(3, 3, 0));
		ParticleManager.SpawnItemPoofParticle(m_god.transform.position+new Vector3(3, -2, 0));

		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofOut);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofOut);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_AlchemistPoofOut);

		m_introText.SetActive(false);
		m_god.SetActive(false);

		m_player.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);

		// Each blinker's On method queues its Off method and each Off queues the On, so the arrows
		// keep blinking for as long as the component exists.
		StartBlinkingArrowForGodAndExit();
		StartBlinkingArrowForRegion1();
		StartBlinkingArrowForRegion2();
		StartBlinkingArrowForRegion3();


	}

	// ------------------- Arrows ------------------------

	private void StartBlinkingArrowForGodAndExit() {
		// The god and exit arrows first light 0.5 s after the intro, then stay on for 1 s and off
		// for 0.5 s, a 1.5 s cycle.
		Invoke("TurnArrowOn", .5f);
	}
	private void TurnArrowOn() {
		m_arrowByGod.SetActive(true);
		m_arrowExit.SetActive(true);
		Invoke("TurnArrowOff", 1f);
	}
	private void TurnArrowOff() {
		m_arrowByGod.SetActive(false);
		m_arrowExit.SetActive(false);
		Invoke("TurnArrowOn", .5f);
	}

	private void StartBlinkingArrowForRegion1() {
		// Regions 1, 2 and 3 each stay on for 1 s and off for 2 s but start at 0, 1 and 2 s, so
		// they light in turn: R1 from 0 to 1 s, R2 from 1 to 2 s, R3 from 2 to 3 s, then R1 again
		// at 3 s.
		Invoke("TurnArrowOnR1", .0f);
	}
	private void TurnArrowOnR1() {
		m_arrow1.SetActive(true);
		// Arrow 4 blinks together with arrow 1, just as arrow 5 does with arrow 2.
		m_arrow4.SetActive(true);
		Invoke("TurnArrowOffR1", 1f);
	}
	private void TurnArrowOffR1() {
		m_arrow1.SetActive(false);
		m_arrow4.SetActive(false);
		Invoke("TurnArrowOnR1", 2f);
	}

	private void StartBlinkingArrowForRegion2() {
		Invoke("TurnArrowOnR2", 1f);
	}
	private void TurnArrowOnR2() {
		m_arrow2.SetActive(true);
		m_arrow5.SetActive(true);
		Invoke("TurnArrowOffR2", 1f);
	}
	private void TurnArrowOffR2() {
		m_arrow2.SetActive(false);
		m_arrow5.SetActive(false);
		Invoke("TurnArrowOnR2", 2f);
	}

	private void StartBlinkingArrowForRegion3() {
		Invoke("TurnArrowOnR3", 2f);
	}
	private void TurnArrowOnR3() {
		m_arrow3.SetActive(true);
		Invoke("TurnArrowOffR3", 1f);
	}
	private void TurnArrowOffR3() {
		m_arrow3.SetActive(false);
		Invoke("TurnArrowOnR3", 2f);
	}



}
