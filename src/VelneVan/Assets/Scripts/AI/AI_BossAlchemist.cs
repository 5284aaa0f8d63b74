/*
 * Runs the alchemist boss as a state machine advanced each frame, gated by the base CanAct check
 * and an externally set CinematicDone flag. Each round fills a four-entry attack queue, shuffles
 * it and uses it from the end. Every attack starts with a mixing animation at the cauldron. It
 * then becomes either a drink that leads to a lightning rush, or a psychic throw that fires the
 * fire, ice or poison attack. PostAttack is where finished attacks return, and it first checks
 * health against falling thresholds to start a hiding phase with lab assistants. The spoon and
 * cauldron tilt are animated directly from the spoon's stored rest position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_BossAlchemist : EnemyAI {

	private BossAlchemist m_bossAlchemist;

	public enum AlchemistAIState {
		AI_PreMixing,
		AI_Mixing,
		AI_Waiting,
		AI_Drinking,
		AI_LightningAttacking,
		AI_ThrowingFirePot,
		AI_Hiding,
		AI_Unhiding,
		AI_PsychicThrowWindup,
		AI_Taunt
	};

	/// <summary>
	/// AI_ThrowingFirePot has no case in Update, so while the fire-pot coroutine runs nothing
	/// happens until the coroutine sets AI_Waiting.
	/// </summary>
	private AlchemistAIState m_state;

	private Vector3 m_prevPosition;
	/// <summary>
	/// Attacks are read and removed from the end of the list, and it is refilled only when empty.
	/// </summary>
	private List<BossAlchemist.AttackTypes> m_queuedAttacks;

	private float m_waitTimer;

	private bool m_cinematicDone;

	/// <summary>
	/// Number of hiding phases already started; each one lowers the health threshold in
	/// CheckAddPhase by a quarter.
	/// </summary>
	private int m_addPhases = 0;
	/// <summary>
	/// Spoon rest position captured in Start: stirring oscillates around X, DropSpoon lowers below
	/// Y, and PreMixing returns the spoon here.
	/// </summary>
	private float m_spoonInitX = 0.0f;
	private float m_spoonInitY = 0.0f;
	/// <summary>
	/// Time.time when stirring began, so the sine stir starts at phase zero.
	/// </summary>
	private float m_spoonStartStirTime = 0.0f;

	protected override void Start() {
		base.Start();
		m_bossAlchemist = m_character as BossAlchemist;
		m_bossAlchemist.SetShielded(true);
		m_queuedAttacks = new List<BossAlchemist.AttackTypes>(4);
		m_state = AlchemistAIState.AI_Waiting;
		m_waitTimer = 0.42f;
		m_spoonInitX = m_bossAlchemist.m_CauldronSpoon.transform.position.x;
		m_spoonInitY = m_bossAlchemist.m_CauldronSpoon.transform.position.y;
		m_cinematicDone = false;
	}

	protected override void Update() {
		if(CanAct()) {
			base.Update();
			// Clears movement input on every active frame so the boss does not walk.
			m_character.CharacterMovement.MoveDirection = Vector3.zero;
			switch(m_state) {
				case AlchemistAIState.AI_Waiting:
					Waiting();
					break;
				case AlchemistAIState.AI_PreMixing:
					PreMixing();
					break;
				case AlchemistAIState.AI_Mixing:
					Mixing();
					break;
				case AlchemistAIState.AI_Drinking:
					Drinking();
					break;
				case AlchemistAIState.AI_LightningAttacking:
					LightningAttacking();
					break;
				case AlchemistAIState.AI_Hiding:
					Hiding();
					break;
				case AlchemistAIState.AI_Unhiding:
					Unhiding();
					break;
				case AlchemistAIState.AI_PsychicThrowWindup:
					ThrowWindup();
					break;
				case AlchemistAIState.AI_Taunt:
					Taunt();
					break;
			}
		}
	}

	private void Taunt() {

	}

	private void ThrowWindup() {
		DropSpoon();
		// Fires only after the windup animation returns to idle; Mixing left the thrown attack at
		// the end of the queue, and lightning rush never reaches here.
		if(m_bossAlchemist.StateMachine.IsIdle) {
			switch(m_queuedAttacks[m_queuedAttacks.Count - 1]) {
				case BossAlchemist.AttackTypes.Attack_FirePillar:
					StartFireAttack();
					break;
				case BossAlchemist.AttackTypes.Attack_IceSpikes:
					StartIceAttack();
					break;
				case BossAlchemist.AttackTypes.Attack_PoisonRain:
					StartPoisonAttack();
					break;
			}
			m_queuedAttacks.RemoveAt(m_queuedAttacks.Count - 1);
			m_bossAlchemist.CustomAnimationName = "psychicThrowAndToIdle";
			m_bossAlchemist.CustomAnimationTime = 0.0f;
			m_bossAlchemist.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_CustomAnimation);
		}
	}

	private void Hiding() {
		DropSpoon();
		// Counts down the 3 s set by PostAttack, then unhides; Unhiding waits for the boss to be
		// idle before choosing the next step.
		if(m_waitTimer > 0.0f) {
			m_waitTimer -= Time.deltaTime;
		}
		else {
			m_bossAlchemist.Unhide();
			m_state = AlchemistAIState.AI_Unhiding;
		}
	}

	private void Unhiding() {
		if(m_character.StateMachine.IsIdle) {
			PostAttack();
		}
	}

	private void Drinking() {
		DropSpoon();
		if(m_character.StateMachine.IsIdle) {
			m_state = AlchemistAIState.AI_LightningAttacking;
			m_bossAlchemist.BeginLightningAttack();
		}
	}

	private void LightningAttacking() {
		// Faces the boss along its horizontal motion since the last frame; a frame without motion
		// gives Mathf.Sign(0) = 1.
		m_bossAlchemist.Forward = (Character.ForwardDirection)(int)Mathf.Sign(transform.position.x - m_prevPosition.x);
		m_prevPosition = transform.position;
	}

	private void PreMixing() {
		// PostAttack also calls this without changing m_state, so while the boss is busy an
		// expired Waiting state re-enters PostAttack each frame until idle.
		if(m_character.StateMachine.IsIdle) {
			m_character.CustomAnimationName = "Laugh";
			MixAndLaugh();
			m_character.CustomAnimationTime = 0.0f;
			m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_CustomAnimation);
			m_state = AlchemistAIState.AI_Mixing;
			m_spoonStartStirTime = Time.time;
		}
		else {
			Transform spoonTransform = m_bossAlchemist.m_CauldronSpoon.transform;
			// Returns the spoon to rest at a third of a unit per second horizontally and one unit
			// per second vertically, and levels the cauldron at one degree per second.
			spoonTransform.position = new Vector3(Mathf.MoveTowards(spoonTransform.position.x, m_spoonInitX, Time.deltaTime / 3.0f),
				Mathf.MoveTowards(spoonTransform.position.y, m_spoonInitY, Time.deltaTime), spoonTransform.position.z);
			Transform cauldronTransform = m_bossAlchemist.m_Cauldron.transform;
			cauldronTransform.eulerAngles = new Vector3(0.0f, 0.0f,
				Mathf.MoveTowards(cauldronTransform.eulerAngles.z, 0.0f, Time.deltaTime));
		}
	}

	private void Mixing() {
		if(m_character.StateMachine.IsIdle) {
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossCauldronBubbling);
			// Lightning rush is removed here; other attacks stay queued until ThrowWindup uses
			// them after the windup.
			switch(m_queuedAttacks[m_queuedAttacks.Count - 1]) {
				case BossAlchemist.AttackTypes.Attack_LightningRush:
					StartLightningAttack();
					m_queuedAttacks.RemoveAt(m_queuedAttacks.Count - 1);
					break;
				default:
					m_bossAlchemist.CustomAnimationName = "psychicThrowWindup";
					m_bossAlchemist.CustomAnimationTime = 0.0f;
					m_bossAlchemist.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_CustomAnimation);
					// The pot appears 0.2 s into the windup animation.
					Invoke("SpawnPot", 0.2f);
					m_state = AlchemistAIState.AI_PsychicThrowWindup;
					break;
			}
			m_bossAlchemist.SetShielded(true);
		}
		else if(m_character.StateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_CustomAnimation) {
			Transform spoonTransform = m_bossAlchemist.m_CauldronSpoon.transform;
			// Stirs the spoon ±1 unit around its rest X with a period of about 1.57 s, and tilts
			// the cauldron ±3 degrees with the same period, 0.2 s ahead.
			spoonTransform.position = new Vector3(m_spoonInitX + Mathf.Sin((Time.time - m_spoonStartStirTime) * 4.0f), spoonTransform.position.y, spoonTransform.position.z);
			Transform cauldronTransform = m_bossAlchemist.m_Cauldron.transform;
			cauldronTransform.localEulerAngles = new Vector3(0.0f, 0.0f,
				Mathf.Sin((Time.time - m_spoonStartStirTime + 0.20f) * 4.0f) * 3.0f);
		}
	}

	private void SpawnPot() {
		m_bossAlchemist.SpawnPot();
	}

	private void StartFireAttack() {
		StartCoroutine("LaunchFirePots");
		m_state = AlchemistAIState.AI_ThrowingFirePot;
	}

	private IEnumerator LaunchFirePots() {
		// Casts m_firePotsThrown + 1 spells because the loop runs down to zero inclusive: with 2,
		// three spells go out 0.5 s apart, then Waiting adds another 0.5 s.
		int i = m_bossAlchemist.m_firePotsThrown;
		while(i >= 0) {
			// A random point in the square is normalized, so directions near the diagonals come up
			// more often than others.
			m_bossAlchemist.CastSpell(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0.0f).normalized);
			yield return new WaitForSeconds(0.5f);
			i--;
		}
		m_state = AlchemistAIState.AI_Waiting;
		m_waitTimer = 0.5f;
	}

	private void StartIceAttack() {
		m_bossAlchemist.BeginIceAttack();
		m_state = AlchemistAIState.AI_Waiting;
		m_waitTimer = 0.5f;
	}

	private void StartPoisonAttack() {
		// Integer Random.Range excludes its upper bound, so the first argument is 0 to 4.
		m_bossAlchemist.BeginPoisonRain(Random.Range(0, 5), 1);
		m_state = AlchemistAIState.AI_Waiting;
		m_waitTimer = 0.5f;
	}

	private void StartLightningAttack() {
		m_character.CustomAnimationName = "Drink";
		m_character.CustomAnimationTime = 0.0f;
		m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_CustomAnimation);
		m_state = AlchemistAIState.AI_Drinking;
		// The drink pot appears 0.5 s into the Drink animation.
		Invoke("MaterializePot", 0.5f);
	}

	private void MaterializePot() {
		m_bossAlchemist.StartDrinkPot();
	}

	private void LightningAttackDone() {
		// Resets the facing that LightningAttacking steered, then picks the next step.
		m_character.Forward = Character.ForwardDirection.FORWARD_Right;
		PostAttack();
	}

	private void Waiting() {
		if(m_waitTimer > 0.0f) {
			m_waitTimer -= Time.deltaTime;
		}
		else {
			PostAttack();
		}
	}

	/// <summary>
	/// A due hiding phase comes before the remaining queue, and a new shuffled queue is built only
	/// when the queue is empty.
	/// </summary>
	private void PostAttack() {
		if(CheckAddPhase()) {
			m_state = AlchemistAIState.AI_Hiding;
			m_waitTimer = 3.0f;
			m_bossAlchemist.StartLabAssistantPhase();
			m_addPhases++;
		}
		else if(m_queuedAttacks.Count > 0) {
			// Sets the pot for the next attack before mixing; lightning rush sets no pot type.
			switch(m_queuedAttacks[m_queuedAttacks.Count - 1]) {
				case BossAlchemist.AttackTypes.Attack_FirePillar:
					m_bossAlchemist.SetPotType(1);
					break;
				case BossAlchemist.AttackTypes.Attack_PoisonRain:
					m_bossAlchemist.SetPotType(2);
					break;
				case BossAlchemist.AttackTypes.Attack_IceSpikes:
					m_bossAlchemist.SetPotType(3);
					break;
				case BossAlchemist.AttackTypes.Attack_LightningRush:
					break;
			}
			PreMixing();
		}
		else {
			SetupAttackPattern();
			StartMixing();
		}
	}

	private bool CheckAddPhase() {
		float healthPercentage = (float)m_bossAlchemist.CurrentHealth / (float)m_bossAlchemist.MaxHealth;
		// Threshold is 75%, 50%, then 25% as phases pass: with one phase done, 40 of 100 health
		// (0.4 < 0.5) starts the second; after three phases it is 0.
		if(healthPercentage < (3 - m_addPhases) * 0.25f) {
			return true;
		}
		return false;
	}

	private void StartMixing() {
		// Only the first attack of a round unshields the boss; Mixing restores the shield when the
		// laugh ends, and later queued attacks go through PostAttack with the shield on.
		m_bossAlchemist.SetShielded(false);
		m_character.CustomAnimationName = "Laugh";
		MixAndLaugh();
		m_character.CustomAnimationTime = 0.0f;
		m_character.Forward = Character.ForwardDirection.FORWARD_Right;
		m_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_CustomAnimation);
		m_state = AlchemistAIState.AI_PreMixing;
	}

	private void SetupAttackPattern() {
		m_queuedAttacks.Add(BossAlchemist.AttackTypes.Attack_FirePillar);
		m_queuedAttacks.Add(BossAlchemist.AttackTypes.Attack_IceSpikes);
		m_queuedAttacks.Add(BossAlchemist.AttackTypes.Attack_LightningRush);
		m_queuedAttacks.Add(BossAlchemist.AttackTypes.Attack_PoisonRain);
		m_queuedAttacks.Shuffle();
		// After shuffling, the last entry is the round's first attack, so its pot type is set now.
		switch(m_queuedAttacks[m_queuedAttacks.Count - 1]) {
			case BossAlchemist.AttackTypes.Attack_FirePillar:
				m_bossAlchemist.SetPotType(1);
				break;
			case BossAlchemist.AttackTypes.Attack_PoisonRain:
				m_bossAlchemist.SetPotType(2);
				break;
			case BossAlchemist.AttackTypes.Attack_IceSpikes:
				m_bossAlchemist.SetPotType(3);
				break;
			case BossAlchemist.AttackTypes.Attack_LightningRush:
				break;
		}
	}

	private void DropSpoon() {
		Transform spoonTransform = m_bossAlchemist.m_CauldronSpoon.transform;
		// Sinks the spoon toward one unit below its rest height at two units per second.
		spoonTransform.position = new Vector3(spoonTransform.position.x,
			Mathf.MoveTowards(spoonTransform.position.y, m_spoonInitY - 1.0f, Time.deltaTime * 2.0f), spoonTransform.position.z);
	}

	/// <summary>
	/// Empty, so damage neither retargets nor turns the boss as the base handler would.
	/// </summary>
	public override void OnTakeDamage(Character a_damageSource) {
	}

	private void MixAndLaugh() {
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossCauldronBubbling);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_BossAlchLaugh);
	}

	protected override bool CanAct() {
		// Nothing runs, timers included, until CinematicDone is set.
		return base.CanAct() && m_cinematicDone;
	}

	public bool CinematicDone {
		get { return m_cinematicDone; }
		set { m_cinematicDone = value; }
	}

}
