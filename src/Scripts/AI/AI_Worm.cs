/*
 * Drives a burrowing worm enemy through a state machine that runs one step per frame. Once set up,
 * it fits a territory box around the walkable waypoints near its spawn. It waits idle until an
 * enemy-faction character enters that box or it is hurt, then hides. While hidden it waits a
 * random burrow time, surfaces beside an intruder on flat Seasonal ground, attacks one or more
 * times, and goes back under. Difficulty level sets reach, burrow times, weapon timing, colours
 * and poisoning, and a hidden worm with a leader moves its territory to follow that leader.
 */
using UnityEngine;
using System.Collections;

public class AI_Worm : EnemyAI {
	/// <summary>
	/// Seconds a leaderless hidden worm waits without finding a target before it surfaces and
	/// returns to idle.
	/// </summary>
	private const float m_maxBoredWormTimer = 5.0f;

	private float m_attackDistance;

	private float m_minBurrowedTime;
	private float m_maxBurrowedTime;

	private WormAIState m_aiState;
	private Worm m_worm;

	/// <summary>
	/// Counts down the random delay between target checks while burrowed.
	/// </summary>
	private float m_burrowTimer;

	/// <summary>
	/// Counts up from the moment hiding finished; only Hiding resets it.
	/// </summary>
	private float m_boredWormTimer;

	/// <summary>
	/// Collider height read in Awake; it pads the top of the territory and limits how high above
	/// the ground a target may stand.
	/// </summary>
	private float m_height;

	/// <summary>
	/// Only levels 4–6 set this, so other levels keep 0; see Fighting for how it turns into a swing
	/// count.
	/// </summary>
	private int m_maxConsecutiveAttacks;
	private int m_consecutiveAttacks;

	public Texture m_astralEmissive;

	private bool m_canPoison = false;

	private Color m_mediumColor = new Color(0.6901961f, 0.12156863f, 0.12156863f);
	private Color m_mediumColor2 = new Color(0, 0.3764706f, 0.3137255f);
	private Color m_hardColor = new Color(0.06666667f, 1.0f, 0.34117648f);
	private Color m_hardColor2 = new Color(0, 0.5019608f, 1f);

	protected override void Awake () {
		base.Awake();
		m_worm = m_character as Worm;
		m_height = collider.bounds.size.y;
	}

	protected override void Start () {
		base.Start();
		m_aiState = WormAIState.AI_Init;
		SetupDifficulty();
		StartCoroutine("StateMachine");
	}

	/// <summary>
	/// Levels 4–6 speed up the melee weapon and allow a second swing. Levels 7–9 enable poison and
	/// raise the minimum burrow time. Any other level leaves reach and burrow times at zero.
	/// Example: a 1.0s wind-up becomes 0.7s at level 5 and 0.8s at level 8.
	/// </summary>
	private void SetupDifficulty () {
		switch (m_worm.DifficultyLevel) {
			case 1:
			case 2:
			case 3:
				m_attackDistance = 5f;
				m_minBurrowedTime = 1.25f;
				m_maxBurrowedTime = 4f;
				break;
			case 4:
			case 5:
			case 6:
				m_attackDistance = 5f;
				m_minBurrowedTime = 1.25f;
				m_maxBurrowedTime = 4f;
				m_maxConsecutiveAttacks = 2;
				m_worm.EquippedMeleeWeapon.m_windUpTime *= 0.7f;
				m_worm.EquippedMeleeWeapon.m_swingTime *= 0.7f;
				m_worm.EquippedMeleeWeapon.m_followUpTime *= 0.3f;
				transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_mediumColor);
				transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_mediumColor2);
				break;
			case 7:
			case 8:
			case 9:
				m_canPoison = true;
				m_attackDistance = 5f;
				m_minBurrowedTime = 2f;
				m_maxBurrowedTime = 4f;
				m_worm.EquippedMeleeWeapon.m_followUpTime *= 0.7f;
				m_worm.EquippedMeleeWeapon.m_windUpTime *= 0.8f;
				m_worm.EquippedMeleeWeapon.m_swingTime *= 0.8f;
				transform.FindChild("Renderer").renderer.material.SetColor("_PrimaryColor", m_hardColor);
				transform.FindChild("Renderer").renderer.material.SetColor("_SecondColor", m_hardColor2);
				break;
			default:
				break;
		}

		// The emissive colour copies whatever _PrimaryColor the switch above just set, so this
		// block must stay after it.
		if (m_gameManager.Level.LevelTheme == LevelManager.LevelType.LEVEL_Astral && m_astralEmissive != null) {
			transform.FindChild("Renderer").renderer.material.SetTexture("_EmisTex", m_astralEmissive);
			transform.FindChild("Renderer").renderer.material.SetColor("_EmisColor", transform.FindChild("Renderer").renderer.material.GetColor("_PrimaryColor"));
			transform.FindChild("Renderer").renderer.material.SetFloat("_EmisAmt", .63f);
		}
	}

	/// <summary>
	/// Each frame runs the handler for the current state. Handlers only change m_aiState, so a
	/// transition takes effect on the following frame.
	/// </summary>
	private IEnumerator StateMachine () {
		while (true) {
			switch (m_aiState) {
			case WormAIState.AI_Init:
				Init();
				break;
			case WormAIState.AI_Setup:
				Setup();
				break;
			case WormAIState.AI_Idle:
				Idle();
				break;
			case WormAIState.AI_Hiding:
				Hiding();
				break;
			case WormAIState.AI_Hidden:
				Hidden();
				break;
			case WormAIState.AI_Emerging:
				Emerging();
				break;
			case WormAIState.AI_Fighting:
				Fighting();
				break;
			default:
				Debug.Log("该状态不存在 " + m_aiState.ToString());
				break;
			}
			yield return null;
		}
	}

	public WormAIState AIState {
		get { return m_aiState; }
	}

	private void Init () {
		m_aiState = WormAIState.AI_Setup;
	}

	private void Setup () {
		m_movement.m_jumpHeight = m_movement.m_jumpBoostModifier;
		// The territory is measured once here from the spawn position; Hidden may move it later.
		MarkTerritory(transform.position);
		m_aiState = WormAIState.AI_Idle;
	}

	/// <summary>
	/// Fits the territory trigger box around every waypoint walk-connected to the waypoint nearest
	/// a_position. It pads one unit left, right and below, half the worm's height above, and uses a
	/// depth of 10. Example: points spanning x 2..8 and y 0..3 with height 2 give bounds 1..9 by
	/// -1..4, so the centre is (5, 1.5, 0) and the size is (8, 5, 10).
	/// </summary>
	private void MarkTerritory (Vector3 a_position) {
		float leftBound = Mathf.Infinity;
		float rightBound = Mathf.NegativeInfinity;
		float bottomBound = Mathf.Infinity;
		float topBound = Mathf.NegativeInfinity;

		Waypoint waypoint = Pathfinding.FindNearestWaypoint(m_gameManager.Level.CurrentModule.Waypoints, a_position);
		Waypoint[] availablePoints = Pathfinding.FindWalkablePoints(waypoint);
		for (int i = availablePoints.Length - 1; i >= 0; --i) {
			if (leftBound > availablePoints[i].transform.position.x){
				leftBound = availablePoints[i].transform.position.x;
			}
			if (rightBound < availablePoints[i].transform.position.x){
				rightBound = availablePoints[i].transform.position.x;
			}
			if (bottomBound > availablePoints[i].transform.position.y){
				bottomBound = availablePoints[i].transform.position.y;
			}
			if (topBound < availablePoints[i].transform.position.y) {
				topBound = availablePoints[i].transform.position.y;
			}
		}
		leftBound--;
		rightBound++;
		bottomBound--;
		topBound += m_height / 2f;
		m_worm.Territory.GetComponent<BoxCollider>().center = new Vector3((rightBound + leftBound) / 2, (topBound + bottomBound) / 2, 0);
		m_worm.Territory.GetComponent<BoxCollider>().size = new Vector3(rightBound - leftBound, topBound - bottomBound, 10);
	}
	
	/// <summary>
	/// Starts the swing; Fighting waits for the character to leave combat before deciding what
	/// comes next.
	/// </summary>
	private void Attack () {
		m_worm.MeleeAttack();
		m_aiState = WormAIState.AI_Fighting;
	}

	private void Hide () {
		m_worm.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hide);
		m_aiState = WormAIState.AI_Hiding;
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WormSubmerge);
	}

	/// <summary>
	/// Hides as soon as any non-null enemy-faction intruder is inside the territory.
	/// </summary>
	private void Idle () {
		foreach (Character intruder in m_worm.Territory.Intruders) {
			if (intruder != null && FactionManager.IsEnemy(m_worm, intruder)) {
				Hide();
				return;
			}
		}
	}

	private void Hiding () {
		// Waits for the character state to settle back to Idle or AirIdle before marking the worm
		// hidden and starting the burrow and bored timers.
		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle || m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle) {
			m_worm.SetHidden(true);
			m_aiState = WormAIState.AI_Hidden;
			SetBurrowTimer();
			m_boredWormTimer = 0f;
		}
	}

	private void Hidden () {
		m_boredWormTimer += Time.deltaTime;
		// Targets are checked only when the burrow timer runs out, so a hidden worm reacts after
		// 1.25–4 seconds at low levels.
		if (m_burrowTimer > 0) {
			m_burrowTimer -= Time.deltaTime;
		}
		else {
			// The first intruder that yields a valid attack position wins; SetAttackPosition has
			// already moved the worm there.
			foreach (Character intruder in m_worm.Territory.Intruders) {
				if (intruder != null && FactionManager.IsEnemy(m_worm, intruder) && SetAttackPosition(intruder)) {
					m_worm.SetHidden(false);
					m_worm.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Unhide);
					m_aiState = WormAIState.AI_Emerging;
					return;
				}
			}

			// A worm with a leader never gets bored. Instead, it re-marks its territory around the
			// nearest Seasonal surface under the leader whenever that point lies outside the
			// current box.
			if (HasLeader()) {
				RaycastHit[] hits = Physics.RaycastAll(m_character.Leader.transform.position, Vector3.down);
				// RaycastAll does not order its hits, so they are sorted by distance to take the
				// closest surface first.
				System.Array.Sort(hits, (RaycastHit hit1, RaycastHit hit2) => hit1.distance.CompareTo(hit2.distance));
				foreach (RaycastHit hit in hits) {
					if (hit.transform.CompareTag("Seasonal")) {
						if (!m_worm.Territory.collider.bounds.Contains(hit.point)) {
							MarkTerritory(hit.point);
							break;
						}
					}
				}
			}
			else if (m_boredWormTimer > m_maxBoredWormTimer) {
				m_worm.SetHidden(false);
				m_worm.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Unhide);
				m_aiState = WormAIState.AI_Idle;
			}
			// The timer is re-armed after every expiry, including after re-marking or surfacing
			// from boredom.
			SetBurrowTimer();
		}
	}

	/// <summary>
	/// Tries the points m_attackDistance beyond each side of the target at its centre height, the
	/// side nearer the worm first. A point is accepted when its downward ray, within the territory
	/// height, lands on Seasonal ground not named as a ramp, and the target's feet are less than
	/// half the worm's height above that ground. On success the worm moves there and faces the
	/// target; otherwise it returns false.
	/// </summary>
	private bool SetAttackPosition (Character a_character) {
		Vector3 leftPoint = new Vector3(a_character.collider.bounds.min.x - m_attackDistance, a_character.collider.bounds.center.y, 0);
		Vector3 rightPoint = new Vector3(a_character.collider.bounds.max.x + m_attackDistance, a_character.collider.bounds.center.y, 0);
		RaycastHit hit;
		if (transform.position.x < a_character.transform.position.x) {
			if (Physics.Raycast(leftPoint, Vector3.down, out hit, m_worm.Territory.collider.bounds.size.y)
				&& hit.transform.CompareTag("Seasonal")
				&& !hit.transform.name.Contains("Ramp")
				&& a_character.collider.bounds.min.y < hit.point.y + m_height / 2f) {
				m_worm.MoveToOptimalPosition(leftPoint);
				m_worm.Forward = Character.ForwardDirection.FORWARD_Right;
				return true;
			}
			if (Physics.Raycast(rightPoint, Vector3.down, out hit, m_worm.Territory.collider.bounds.size.y)
				&& hit.transform.CompareTag("Seasonal")
				&& !hit.transform.name.Contains("Ramp")
				&& a_character.collider.bounds.min.y < hit.point.y + m_height / 2f) {
				m_worm.MoveToOptimalPosition(rightPoint);
				m_worm.Forward = Character.ForwardDirection.FORWARD_Left;
				return true;
			}
		}
		else {
			if (Physics.Raycast(rightPoint, Vector3.down, out hit, m_worm.Territory.collider.bounds.size.y)
				&& hit.transform.CompareTag("Seasonal")
				&& !hit.transform.name.Contains("Ramp")
				&& a_character.collider.bounds.min.y < hit.point.y + m_height / 2f) {
				m_worm.MoveToOptimalPosition(rightPoint);
				m_worm.Forward = Character.ForwardDirection.FORWARD_Left;
				return true;
			}
			if (Physics.Raycast(leftPoint, Vector3.down, out hit, m_worm.Territory.collider.bounds.size.y)
				&& hit.transform.CompareTag("Seasonal")
				&& !hit.transform.name.Contains("Ramp")
				&& a_character.collider.bounds.min.y < hit.point.y + m_height / 2f) {
				m_worm.MoveToOptimalPosition(leftPoint);
				m_worm.Forward = Character.ForwardDirection.FORWARD_Right;
				return true;
			}
		}
		return false;
	}

	private void Emerging () {
		// Same settle check as Hiding, here waiting for the unhide to finish before the first
		// swing.
		if (m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Idle || m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_AirIdle) {
			m_aiState = WormAIState.AI_Fighting;
			Attack();
		}
	}

	private void Fighting () {
		if (!m_worm.StateMachine.IsInCombat) {
			// With m_maxConsecutiveAttacks 2, the first check is 0 < 1, so the worm turns and
			// swings again; the second is 1 < 1, so it hides, giving two swings. At 0 the check is
			// 0 < -1, so it hides after one swing. A dying worm always hides.
			if (m_consecutiveAttacks < m_maxConsecutiveAttacks - 1 && !m_worm.IsDying) {
				// Negating the enum's integer value flips facing, so the follow-up swing covers
				// the other side.
				m_character.Forward = (Character.ForwardDirection)((int)m_character.Forward * -1);
				m_consecutiveAttacks++;
				Attack();
			}
			else {
				m_consecutiveAttacks = 0;
				Hide();
			}
		}
	}

	/// <summary>
	/// Float range, for example 2–4 seconds at levels 7–9.
	/// </summary>
	private void SetBurrowTimer () {
		m_burrowTimer = Random.Range(m_minBurrowedTime, m_maxBurrowedTime);
	}

	/// <summary>
	/// Damage only triggers hiding from Idle; in any other state the current cycle carries on.
	/// </summary>
	public override void OnTakeDamage (Character a_dmgSource) {
		base.OnTakeDamage(a_dmgSource);
		if (m_aiState == WormAIState.AI_Idle) {
			Hide();
		}
	}

	/// <summary>
	/// Like OnTakeDamage, this only hides the worm when it is Idle.
	/// </summary>
	public override void BlockingAlly () {
		base.BlockingAlly();
		if (m_aiState == WormAIState.AI_Idle) {
			Hide();
		}
	}

	/// <summary>
	/// Also refuses to act once health reaches zero.
	/// </summary>
	protected override bool CanAct () {
		return base.CanAct() && m_worm.CurrentHealth > 0;
	}

	/// <summary>
	/// Run order is Init, Setup, Idle, Hiding, Hidden, Emerging, Fighting, then back to Hiding;
	/// Hidden can also return to Idle.
	/// </summary>
	public enum WormAIState {
		AI_Init,
		AI_Idle,
		AI_Setup,
		AI_Hiding,
		AI_Hidden,
		AI_Emerging,
		AI_Fighting
	}

	/// <summary>
	/// True only at levels 7–9.
	/// </summary>
	public bool CanSpawnPoison
	{
		get { return m_canPoison; }
	}
}
