/*
 * A pickup that holds a follower character. Awake spawns the Follower prefab as an inert child.
 * Picking the pickup up moves the character to the player's faction with the player as leader and
 * detaches it. After 1.5 seconds the character is tinted cyan, and one second later it goes idle
 * and the pickup is destroyed.
 */
using UnityEngine;

public class Pickup_Follower : Pickup
{
	public GameObject Follower;
	private Character m_followerCharacter;

	public Pickup_Follower()
	{
	}

	protected override void Awake() {
		// Set before base.Awake so the base runs with the follower type already in place.
		m_pickupType = PickupType.PICKUP_Follower;

		base.Awake();

		// Spawned as a child at the pickup's origin. Its difficulty is the level number plus 3,
		// capped at 9, e.g. level 2 gives 5 and level 7 gives 9.
		m_followerCharacter = ((GameObject)Instantiate(Follower, Vector3.zero, Quaternion.identity)).GetComponent<Character>();
		m_followerCharacter.transform.parent = transform;
		m_followerCharacter.transform.localPosition = Vector3.zero;
		m_followerCharacter.transform.localRotation = Quaternion.identity;

		(m_followerCharacter as Enemy).DifficultyLevel = Mathf.Min(GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().LevelNum + 3, 9);
	}

	protected override void Start() {
		base.Start();

		// Enemy faction, disabled state and collider off keep the character inert while it sits in
		// the pickup.
		m_followerCharacter.Faction = FactionManager.EnemyFaction;
		m_followerCharacter.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Disabled);
		m_followerCharacter.collider.enabled = false;
	}
	
	protected override void PickupItem(Player a_player) {
		base.PickupItem(a_player);
		
		m_followerCharacter.Faction = a_player.Faction;
		m_followerCharacter.Leader = a_player;
		
		ParticleManager.SpawnFollowerConversionParticle(m_followerCharacter.transform.position);
		
		// Detached here because EnableFollower later destroys the pickup, and destroying a parent
		// also destroys its children.
		m_followerCharacter.transform.parent = null;
		m_followerCharacter.collider.enabled = true;
		
		m_levelModule.UpdateCurrentEnemyRoomCount(m_followerCharacter.gameObject);
		m_levelModule.UpdatePersistentObjectList(gameObject, false);
		
		Invoke("SetDressFollower", 1.5f);
	}
	
	private void SetDressFollower() {
		m_followerCharacter.CharacterMaterial.color = Color.cyan;
		Invoke("EnableFollower", 1);
	}
	
	private void EnableFollower() {
		m_followerCharacter.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
		Destroy(gameObject);
	}

	protected override void LateUpdate() {
		base.LateUpdate();
	}
}
