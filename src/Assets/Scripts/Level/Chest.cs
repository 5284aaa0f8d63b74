using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Chest object class.
/// </summary>
public class Chest : MonoBehaviour
{
	public bool m_isLocked;					// is chest locked, i.e. do we need a key?
	protected bool m_opening;				// are we opening?
	protected bool m_dispensedLoot;			// has chest loot been dispensed?
	
	protected GameManager m_gameManager;				// local reference to game manager
	protected Module m_levelModule;						// current level module
	protected GameObject m_gameObjectRoot;				// root game object
	protected GameObject m_chestParticleSpawnPoint;		// effect spawn point
	
	/// <summary>
	/// OnTriggerStay runs on physics steps, which need not line up with rendered frames, so Update
	/// reconciles the stay reports gathered since its last run.
	/// </summary>
	private bool m_calledStayThisFrame;						// called stay this frame
	private int m_frameCount;								// frame count
	private List<Player> m_insideTriggerThisFrame;			// characters inside this frame
	protected List<Player> m_insideChestTrigger;			// characters inside this frame and last frame
	
	private const float CHEST_OPEN_TIME = 1.0f;				// time to animate before destruction
	private const float CHEST_DESTROY_TIME = 1.0f;			// how long before shrinking and destroying chest
	/// <summary>
	/// After five Updates with no stay report the next one reconciles anyway; the this-frame list
	/// is then empty, so every tracked player is dropped and loses the indicator.
	/// </summary>
	private const int NUM_FRAMES_BEFORE_FORCED_LIST_CHECK = 5;					// number of frames before exit event is triggered forcibly
	
	protected GameObject m_chestLoot;				// loot this chest contains

	/// <summary>
	/// First Monobehavior function called when object is being instantiated.
	/// </summary>
	private void Awake()
	{
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		m_levelModule = m_gameManager.Level.CurrentModule;
		m_gameManager.Level.StartModuleChange += new LevelManager.StartModuleChangeEvent(Level_StartModuleChange);
		
		m_calledStayThisFrame = false;
		m_frameCount = 0;
		m_insideTriggerThisFrame = new List<Player>();	
		m_insideChestTrigger = new List<Player>();
		
		LoadLoot();
	}
	
	/// <summary>
	/// Called when object is created: sets up animation, root object and effect spawn point.
	/// </summary>
	protected virtual void Start()
	{
		animation["Open"].speed = 2.0f;			// set animation speed
		
		m_opening = false;
		m_dispensedLoot = false;
		
		// find first parent with correct tag: we lost connection because instantiated with parent not as root
		FindRootOfObject();
		
		// Detaching makes the container a scene root, so transform.root in Update is the container
		// and its rigidbody gets the knock-up.
		m_gameObjectRoot.transform.parent = null;		// mark as root
		
		// find object to spawn effect at
		Transform[] _childrenTransforms = m_gameObjectRoot.GetComponentsInChildren<Transform>();		
		// The first child tagged EffectSpawnPoint wins; with none, the spawn point stays null and
		// is still passed to the particle spawner.
		foreach(Transform _transform in _childrenTransforms)
		{
			if(_transform.CompareTag("EffectSpawnPoint"))			// found!
			{
				m_chestParticleSpawnPoint = _transform.gameObject;
				break;
			}
		}
		
		if(m_levelModule != null)
			m_levelModule.UpdatePersistentObjectList(m_gameObjectRoot, true);
	}
	
	/// <summary>
	/// Called once per frame: updates chest state.
	/// </summary>
	void Update()
	{
		if(m_calledStayThisFrame || m_frameCount >= NUM_FRAMES_BEFORE_FORCED_LIST_CHECK) 	// regular or forced update
		{
			// go backwards because removing elements
			for(int i = m_insideChestTrigger.Count - 1; i >= 0; --i)
			{
				// Tracked but not reported since the previous Update means the player has left.
				if(!m_insideTriggerThisFrame.Contains(m_insideChestTrigger[i]))							// now gone
				{
					// A tracked player may have been destroyed; its entry is dropped without
					// touching the indicator.
					if(m_insideChestTrigger[i] != null)
					{
						m_insideChestTrigger[i].Indicator(false);
					}
					m_insideChestTrigger.RemoveAt(i);
				}
				else if (m_insideChestTrigger[i] != null)												// still there!
				{
					m_insideChestTrigger[i].Indicator(true);
				}
			}
			m_frameCount = 0;
		}
		else
			m_frameCount ++;
		
		// Cleared every Update, so each reconciliation only sees stay reports made after the
		// previous one.
		m_insideTriggerThisFrame.Clear();
		m_calledStayThisFrame = false;
		
		if(m_gameManager.State == GameManager.GameState.STATE_Active)
		{
			// check if attack button pressed
			for(int i = 0; i < m_insideChestTrigger.Count; ++i)
			{
				// Every player pressing melee calls OpenChest, so the hit sound can repeat;
				// m_opening keeps the animation, key use and loot to one run. The collider stays
				// disabled unless the locked branch re-enables it.
				if(InputManager.PressingMelee(m_insideChestTrigger[i].ControllerType)) // pressed melee button
				{
					// force a knock-up
					transform.root.rigidbody.AddForce(Vector3.up * 10.0f, ForceMode.VelocityChange);
					
					// rumble controller
					m_insideChestTrigger[i].StateMachine.Rumble = true;
					
					// chest is reactive to melee
					collider.enabled = false;
					
					OpenChest(m_insideChestTrigger[i]);
				}
			}
		}
	}

	/// <summary>
	/// Finds root of the object that contains this chest: chests can be children of other objects.
	/// </summary>
	private void FindRootOfObject()
	{
		GameObject _currentGameObject = gameObject;
		// The chest or an ancestor must be tagged SeasonalContainer; past the scene root the
		// parent is null and the walk throws.
		while(!_currentGameObject.CompareTag("SeasonalContainer"))
		{
			_currentGameObject = _currentGameObject.transform.parent.gameObject;
		}
		
		m_gameObjectRoot = _currentGameObject;		
	}
	
	/// <summary>
	/// Plays the chest opening sound.
	/// </summary>
	private void PlaySound()
	{
		SoundManager.PlayOneShotAudioClip(SoundType.Sound_OpenChest);
	}

	/// <summary>
	/// Attempt to open the chest.
	/// </summary>
	public void OpenChest(Character a_character)
	{
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_PlayerWeaponHit);
		
		for(int i = 0; i < m_insideChestTrigger.Count; ++i)
		{
			m_insideChestTrigger[i].Indicator(false);		
		}
		
		// A skeleton key opens a locked chest without spending a key; unlock hooks fire only if
		// the chest was locked.
		if(a_character.HasSkeletonKey() || !m_isLocked)										// open chest if  we have skeleton key or chest is unlocked
		{
			if(m_opening == false)
			{
				if (m_isLocked)
				{
					CheckUnlockSpirits(a_character);
				}
				m_opening = true;
				animation.Play("Open");														// play open animation			
				PlaySound();
				StartCoroutine("OpenChestParticle");
			}
		}
		else if(m_isLocked && !m_opening && (Player.CurrentKeys > 0))						// we got a locked chest, and we aren't opening, and we have key
		{
			m_opening = true;
			Player.CurrentKeys --;															// use key
			animation.Play("Open");															// open and give loot
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Unlocking);
			StartCoroutine("OpenChestParticle");											// spawn particle effect
			
			CheckUnlockSpirits(a_character);
		}
		else if(!m_opening)																	// locked and no key, play locked sound
		{
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_LockedChest);
			// Update disabled the collider before this call; re-enabling it after the sound lets
			// the chest be struck again.
			Invoke("EnableCollider", 0.5f);													// wait for sound to finish
		}
	}

	/// <summary>
	/// Lets melee attachments and consumed spirits react to an unlock; skipped for a null character
	/// or with spirit buffs off.
	/// </summary>
	protected void CheckUnlockSpirits(Character a_character)
	{
		if (a_character != null && a_character.SpiritBuffsEnabled)
		{
			foreach (WeaponAttachment _attach in a_character.EquippedMeleeWeapon.Attachments)
			{
				_attach.OnUnlock(a_character);
			}
			foreach (Spirit _spirit in a_character.ConsumedSpirits)
			{
				_spirit.Attachment.OnUnlock(a_character);
			}
		}
	}

	/// <summary>
	/// Pick loot. Instantiate new GameObject from resources.
	/// </summary>
	protected virtual void LoadLoot()
	{
		
	}
	
	/// <summary>
	/// Drop the loot.
	/// </summary>
	protected virtual void DispenseLoot()
	{
		// The flag stops Level_StartModuleChange from dispensing again; only this component is
		// destroyed, not the container.
		m_dispensedLoot = true;
		m_gameObjectRoot.tag = "CleanUp";
		Destroy(this, 0.01f);		// done to have error messages go away
	}
	
	/// <summary>
	/// Raises the trigger stay event inside of parent transform.
	/// </summary>
	/// <param name='a_other'>
	/// Collider inside the trigger.
	/// </param>
	private void OnTriggerStay(Collider a_other)
	{	
		m_calledStayThisFrame = true;
		
		Player _player = a_other.GetComponent<Player>();
		if(_player != null)		// trigger with chest
		{
			// A player first seen here is tracked without the indicator; the next reconciliation
			// turns it on.
			if(!m_insideChestTrigger.Contains(_player))
				m_insideChestTrigger.Add(_player);
			m_insideTriggerThisFrame.Add(_player);
		}
	}
	
	/// <summary>
	/// Raises the trigger enter event inside of parent transform.
	/// </summary>
	/// <param name='a_other'>
	/// Collider entering the trigger.
	/// </param>
	void OnTriggerEnter(Collider a_other)
	{	
		Player _player = a_other.GetComponent<Player>();
		if(_player != null && !m_insideChestTrigger.Contains(_player))		// trigger with chest
		{
			m_insideChestTrigger.Add(_player);
			_player.Indicator(true);
		}
	}
	
	/// <summary>
	/// Raises the trigger exit event inside of parent transform.
	/// </summary>
	/// <param name='a_other'>
	/// Collider leaving the trigger.
	/// </param>
	void OnTriggerExit(Collider a_other)
	{
		Player _player = a_other.GetComponent<Player>();
		if(_player != null && m_insideChestTrigger.Contains(_player))		// trigger with chest
		{
			m_insideChestTrigger.Remove(_player);
			_player.Indicator(false);
		}
	}
	
	/// <summary>
	/// Re-enable the collider.
	/// </summary>
	private void EnableCollider()
	{
		collider.enabled = true;
	}
	
	/// <summary>
	/// Create and move particle effect, and dispense loot.
	/// </summary>
	IEnumerator OpenChestParticle()
	{
		// spawn particle effect
		GameObject _particle = ParticleManager.SpawnChestOpenParticle(m_chestParticleSpawnPoint);
		
		// The particle needs an FX_ChestGlow child with a Renderer; reading material gives that
		// renderer its own copy.
		Material _material = _particle.transform.FindChild("FX_ChestGlow").GetComponent<Renderer>().material;
	
		float _startEmissive = 0.0f;
		float _targetEmissive = 0.73f;
		
		// glow the inside of chest
		float _timer = 0.0f;
		while(_timer < CHEST_OPEN_TIME)
		{
			// At _timer 0.5 the emission is 0.365; the last frame may stop short of 0.73, hence
			// the set after the loop.
			float _emissiveLerp = Mathf.Lerp(_startEmissive, _targetEmissive, _timer / CHEST_OPEN_TIME);
			
			_material.SetFloat("_EmisAmt", _emissiveLerp);
			
			_timer += Time.deltaTime;
			yield return null;			
		}
		
		// spawn loot object
		DispenseLoot();
		
		// make sure it reaches proper value
		_material.SetFloat("_EmisAmt", _targetEmissive);
		
		// get rid of trail
		ParticleManager.KillParticleTrail(_particle);
	}
	
	IEnumerator WaitOneFrame(Character a_character)
	{
		yield return null;
		a_character.TakeDamage(this, DamageType.DAMAGE_Chest, 0, 0, Vector3.up * 100f, 0.25f, true, true);
		m_levelModule.UpdatePersistentObjectList(m_gameObjectRoot, false);
		Destroy(m_gameObjectRoot);
	}
	
	/// <summary>
	/// Dispenses loot if we move on from the module.
	/// </summary>
	void Level_StartModuleChange()
	{
		// Only a chest still opening dispenses here; CancelInvoke drops a pending EnableCollider.
		if(m_opening && !m_dispensedLoot)
		{
			DispenseLoot();
			CancelInvoke();
		}
	}
	
	/// <summary>
	/// Removes the module change event and clears trigger indicators.
	/// </summary>
	public void OnDestroy()
	{
		m_gameManager.Level.StartModuleChange -= new LevelManager.StartModuleChangeEvent(Level_StartModuleChange);
		
		if(m_insideChestTrigger.Count > 0)
		{
			for(int i = 0; i < m_insideChestTrigger.Count; ++i)
			{
				m_insideChestTrigger[i].Indicator(false);
			}
			m_insideChestTrigger.Clear();
		}
		m_insideChestTrigger = null;
		
		if(m_insideTriggerThisFrame != null)
		{
			m_insideTriggerThisFrame.Clear();
			m_insideTriggerThisFrame = null;
		}
	}
	
	public bool IsOpening()
	{
		return m_opening;
	}
}
