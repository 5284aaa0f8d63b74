/*
 * Handles damage from spikes. Enemy corpses entering the trigger are damaged once each. Players
 * standing in it are hurt on every physics step unless they are immune or at a level exit. On a
 * kill the body's rigidbodies are frozen and can be parented to the spike. Start can also add a
 * wider child trigger that carries a SpikeCollisionDetector, and leaving the trigger unfreezes the
 * body.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Spikes : MonoBehaviour {
	#region Public Members
	public int		m_damage				= 100;
	public Vector3	m_momentum				= new Vector3(0, 20, 0);
	public float	m_hitTime				= 0.05f;
	public bool		m_attachedToWeapon		= false;
	public bool		m_movingSpikeWall		= false;
	public bool		isGroundSpike			= false;
	#endregion
	#region Protected Members
	protected GameManager m_gameManager;
	#endregion
	#region Private Members
	private int				m_playerDamage;
	private Collider		m_baseGeometry;
	private GameObject		m_collisionDetectorChild;
	private Character		m_damageSource;
	/// <summary>
	/// Shared by every Spikes instance. Each Awake clears it, so any newly woken spike resets which
	/// enemies count as already impaled.
	/// </summary>
	private static List<Character> s_impaled;
	#endregion

	#region Start + Update
	void Awake()
	{
		m_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
		if (s_impaled == null)
		{
			s_impaled = new List<Character>();
		}
		else
		{
			s_impaled.Clear();
		}
		m_damageSource = null;
			
	}

	void Start () {
		m_playerDamage = 100;
		// Setup needs a BoxCollider because of the casts below, and it is skipped in event rooms.
		// The detector is created before the 0.7-unit local shift, so it uses the unshifted
		// center.
		if(collider != null && m_gameManager.Level != null && m_gameManager.Level.CurrentModule != null && !m_gameManager.Level.CurrentModule.IsEventRoom) {
			FindBaseGeometry();
			if(!isGroundSpike) {
				CreateDetector();
			}
			(collider as BoxCollider).center -= (Vector3.right * 0.7f);
		}
	}
	#endregion
	#region Trigger Overrides
	void OnTriggerEnter(Collider a_collider)
	{
		// Only acts while the game is active, and only on colliders in the Corpse layer.
		if(a_collider != null && CanAct() && a_collider.gameObject.layer == Layer.Corpse) {
			Character character = a_collider.transform.root.GetComponent<Character>();
			if(character != null && character is Enemy) {
				if(!s_impaled.Contains(character)) {
					s_impaled.Add(character);
					// Damage is capped at the enemy's total max health. For example, with m_damage
					// 100 and a max health of 60, the spike deals 60.
					character.TakeDamage(
						this,
						DamageType.DAMAGE_Spikes,
						Mathf.Min(m_damage, character.GetTotalMaxHealth()),
						0,
						m_momentum,
						m_hitTime,
						true,
						true);
					if(character != null && character.LastDamagedBy != null) {
						GameStats.SetEnemySpiked(character.LastDamagedBy.PlayerNum - 1);
					}
					if(character == null || (character != null && character.CurrentHealth <= 0)) {
						Impale(a_collider);
						PlayImpaleSoundClip();
					}
				}
			}
			else if(character == null) {
				Impale(a_collider);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpikeCorpseImpale);
			}
		}
	}

	void OnTriggerExit(Collider a_collider)
	{
		Character str = a_collider.GetComponent<Character>();
		if(str != null)
		{
			str.RemoveSpikeImmunityEffect();
		}
		// Both spike kinds release every constraint set by Impale or ImpaleCharacter.
		if(a_collider.rigidbody != null) {
			if(!isGroundSpike) {
				a_collider.rigidbody.constraints = RigidbodyConstraints.None;
			}
			else {
				a_collider.rigidbody.constraints = RigidbodyConstraints.None;
			}
		}
	}
	void OnTriggerStay(Collider a_collider)
	{
		if(CanAct()) {
			Player c = a_collider.GetComponent<Player>();
			// Nothing happens without a Player that has a collider, or when the spike is attached
			// to a weapon.
			if(c == null || c.collider == null || m_attachedToWeapon) { }
			else if(!InExitPoint(c)) {
				if(c.GetImmuneToSpikes()) {
					c.GiveSpikeImmunityEffect();
				}
				else {
					c.TakeDamage(
						this,
						DamageType.DAMAGE_Spikes,
						m_playerDamage,
						0,
						m_momentum,
						m_hitTime,
						true,
						true);
					if(c == null || (c != null && c.CurrentHealth <= 0)) {
						ImpaleCharacter(a_collider);
						PlayImpaleSoundClip();
					}
				}
			}
		}
	}

	private bool InExitPoint(Player _player)
	{
		// In boss rooms no position counts as an exit point.
		if(m_gameManager == null || m_gameManager.Level.CurrentModule.IsBossRoom) {
			return false;
		}
		// A 0.25-radius sphere at the player's collider center, masked to the IgnoreRaycast layer
		// only, where exit triggers are looked for.
		Collider[] colliders = Physics.OverlapSphere(_player.collider.bounds.center, 0.25f, (1 << Layer.IgnoreRaycast));
		for(int i = colliders.Length - 1; i >= 0; --i)  {
			if(colliders[i].gameObject.CompareTag("ExitTrigger")) {
				return true;
			}
		}
		return false;
	}
	private bool CanAct()
	{
		return m_gameManager.State == GameManager.GameState.STATE_Active;
	}
	#endregion
	#region Public Methods
	public Character Source { get { return m_damageSource; } set { m_damageSource = value; } }
	#endregion
	#region Private Methods
	void Impale(Collider a_collider)
	{
		if(a_collider.rigidbody != null) {
			// Wall spikes freeze the body completely. Ground spikes leave only the Y position
			// free.
			if(!isGroundSpike) {
				a_collider.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			else {
				a_collider.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;
			}
			if(m_movingSpikeWall) {
				a_collider.transform.parent = transform;
			}
			// Every rigidbody under the corpse's root becomes very light and is tagged CleanUp.
			foreach(Rigidbody body in a_collider.transform.root.GetComponentsInChildren<Rigidbody>()) {
				body.mass = 0.05f;
				body.gameObject.tag = "CleanUp";
			}
			ParticleManager.SpawnAirSlashParticle(a_collider.bounds.center, 1.0f);
		}
	}
	void ImpaleCharacter(Collider a_collider)
	{
		foreach(Rigidbody rigidbody in a_collider.transform.GetComponentsInChildren<Rigidbody>())
		{
			// Only these four named bones are pinned. When the spike is attached to a weapon or is
			// a moving wall, every child rigidbody's collider is turned off.
			if(rigidbody.name.Equals("Hips") || rigidbody.name.Equals("Spine") || rigidbody.name.Equals("splIK_spine2") || rigidbody.name.Equals("Head")) {
				if(isGroundSpike) {
					rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;
				} 
				else {
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				}
				if(m_movingSpikeWall) {
					rigidbody.transform.parent = transform;
				}
				
			}
			if(m_attachedToWeapon || m_movingSpikeWall) {
				rigidbody.transform.collider.enabled = false;
			}
		}
		if(m_attachedToWeapon) {
			// Requires the spike to have a parent, whose layer the carried body's renderers take
			// on.
			a_collider.transform.root.parent = transform;
			foreach(Renderer renderer in a_collider.transform.root.GetComponentsInChildren<Renderer>()) {
				renderer.gameObject.layer = transform.parent.gameObject.layer;
			}
		}
	}
	void FindBaseGeometry()
	{
		RaycastHit hit;
		// Casts 3.2 units along local -x. The hit is kept only if it is tagged Seasonal; otherwise
		// m_baseGeometry stays null.
		if(Physics.Raycast(collider.bounds.center, -transform.right, out hit, 3.2f) && hit.collider.CompareTag("Seasonal")) {
			m_baseGeometry = hit.collider;
		}
	}
	
	void CreateDetector()
	{
		m_collisionDetectorChild = new GameObject("SpikeDetector");
		m_collisionDetectorChild.layer = Layer.IgnoreRaycast;
		m_collisionDetectorChild.transform.parent = transform;
		m_collisionDetectorChild.transform.rotation = transform.rotation;
		m_collisionDetectorChild.transform.localPosition = Vector3.zero;
		BoxCollider collider = m_collisionDetectorChild.AddComponent<BoxCollider>();

		// The box is widened by 7 and shifted 3.5 along x, so it grows only on the +x side. For
		// example, size 1 and center 0 become size 8 and center 3.5, spanning -0.5 to 7.5.
		collider.size = (this.collider as BoxCollider).size + (Vector3.right * 7);
		collider.center =  new Vector3((this.collider as BoxCollider).center.x + 3.5f, (this.collider as BoxCollider).center.y, (this.collider as BoxCollider).center.z);
		collider.isTrigger = true;
		SpikeCollisionDetector detector = m_collisionDetectorChild.AddComponent<SpikeCollisionDetector>();
		detector.m_baseGeometry = m_baseGeometry;
	}
	void PlayImpaleSoundClip() {
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_SpikeImpale);
	}
	#endregion
}
