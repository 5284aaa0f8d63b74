/*
 * Base behaviour for collectible items. It tracks which players overlap its trigger and lights
 * their indicator, and it sells the item for influence or health when flagged for sale. It settles
 * at a set height above the floor, then spins and bobs; once picked up, it flies to the player's
 * head and then to the hips before destroying itself. Trigger membership flows from OnTriggerEnter
 * and OnTriggerStay into Update's pruning, and LateUpdate turns the indicator on for every tracked
 * player each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Pickup : MonoBehaviour
{
	/// <summary>
	/// Speed, in units per second, of the push away from overlapping loot.
	/// </summary>
	protected const float STACK_PREVENTION_SPEED = 20.0f;
	/// <summary>
	/// After this many frames without OnTriggerStay, Update prunes anyway, so a player who left
	/// without an exit event is dropped within about six frames.
	/// </summary>
	private const int NUM_FRAMES_BEFORE_FORCED_LIST_CHECK = 5;
	/// <summary>
	/// Length of the carry animation: about 0.75 s moving to the head, on the head until 2.25 s,
	/// then toward the hips, with destruction at 3 s.
	/// </summary>
	private const float ON_HEAD_TIME = 3.0f;

	public enum PickupType
	{
		PICKUP_Invalid,
		PICKUP_Weapon,
		PICKUP_Spell,
		PICKUP_Health,
		PICKUP_Aspect,
		PICKUP_Key,
		PICKUP_Influence,
		PICKUP_StatBoost,
		PICKUP_Follower,
		PICKUP_Spirit,
		PICKUP_Breath,
		PICKUP_Armor,
		PICKUP_Max
	}
	public float m_pickupGravity = 9.8f;
	public float m_optimalPositionFromGround = 3.0f;
	public bool m_forSale;
	public bool m_forBloodSale;
	public int m_price;
	public int m_bloodPrice;

	public float m_rotationSpeed = 100.0f;
	public float m_oscillateHeight = 2.0f;
	public float m_oscillateSpeed = 100.0f;
	/// <summary>
	/// Players whose indicator is on; enter and stay events add to it, while exit events and
	/// Update's pruning remove from it.
	/// </summary>
	protected List<Player> m_insidePickupTrigger;
	protected bool m_bought;

	/// <summary>
	/// Degrees-to-radians factor for the Sin call in OscillatePickup.
	/// </summary>
	protected float m_toDegrees;
	protected float m_optimalYPosition;
	/// <summary>
	/// Bob phase in degrees; it starts at 180, so the item first dips below its resting height.
	/// </summary>
	protected float m_oscillateIndex;

	protected PickupType m_pickupType;

	protected bool m_shouldFindIdealPosition = true;

	protected Module m_levelModule;
	protected GameManager m_gameManager;
	protected bool m_pickedUp = false;
	protected bool m_itemActivated = false;
	protected Transform m_anchor;
	protected Transform m_pickupEndPoint;
	protected float m_floatOnHeadTimer = 0.0f;
	protected bool m_foundIdealPosition;
	protected Transform m_root;


	protected bool m_dissolveItem;
	protected bool m_dissolveItemIn;
	protected float m_dissoveTimer;

	private bool m_floating;
	private bool m_calledStayThisFrame;
	private int m_frameCount;
	/// <summary>
	/// Players reported by OnTriggerStay since the last Update; cleared at the end of every Update.
	/// </summary>
	private List<Player> m_insideTriggerThisFrame;
	protected bool m_lootPickedUp;

	protected virtual void Awake()
	{
		// Requires an object tagged "GameManager"; without one, Awake throws.
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		m_levelModule = m_gameManager.Level.CurrentModule;
		m_insidePickupTrigger = new List<Player>();
		m_insideTriggerThisFrame = new List<Player>();
		m_frameCount = 0;
		m_calledStayThisFrame = false;
		m_foundIdealPosition = false;
		m_toDegrees = Mathf.PI / 180;
		m_optimalYPosition = 0.0f;
		m_oscillateIndex = 0.0f;

		m_root = transform.root;
		m_bought = false;

		m_floating = true;
		// Integer division rounds the blood price down to a multiple of 25: 60 becomes 2 and then
		// 50, and anything below 25 becomes 0.
		m_bloodPrice = m_bloodPrice / 25;
		m_bloodPrice = m_bloodPrice * 25;

		m_itemActivated = false;

		m_dissolveItem = false;
		m_dissolveItemIn = false;
		m_dissoveTimer = 0.0f;
		m_lootPickedUp = false;

		if (m_levelModule != null)
		{
			m_levelModule.UpdatePersistentObjectList(m_root.gameObject, true);
		}

		// The trigger stays off until Start enables it, after Start has reset the pickup flags.
		collider.enabled = false;
	}


	protected virtual void Start()
	{
		m_pickedUp = false;
		m_floatOnHeadTimer = 0.0f;
		collider.enabled = true;

		if (m_forSale ||
			m_forBloodSale)
		{
			CheckForShopAltar();
		}

	}

	protected virtual void Update()
	{
		if (m_dissolveItemIn)
		{
			m_dissoveTimer += Time.deltaTime;
			// Lerp clamps, so the dissolve value rises over 4 s and then stays at 1.
			renderer.material.SetFloat("_Dissolve", Mathf.Lerp(0, 1.0f, m_dissoveTimer / 4));
		}

		// Prunes whenever a stay event arrived this frame, or after the frame limit when none did.
		if (m_calledStayThisFrame ||
			m_frameCount >= NUM_FRAMES_BEFORE_FORCED_LIST_CHECK)
		{
			// Walks backwards so RemoveAt does not skip the next entry.
			for (int i = m_insidePickupTrigger.Count - 1; i >= 0; --i)
			{
				if (false == m_insideTriggerThisFrame.Contains(m_insidePickupTrigger[i]))
				{
					m_insidePickupTrigger[i].Indicator(false);
					m_insidePickupTrigger.RemoveAt(i);
				}
			}

			m_frameCount = 0;
		}
		else
		{
			m_frameCount++;
		}

		m_insideTriggerThisFrame.Clear();
		m_calledStayThisFrame = false;
	}

	/// <summary>
	/// Unity also calls OnEnable before the first Start, so the altar check can run twice on a new
	/// pickup.
	/// </summary>
	private void OnEnable()
	{
		if (m_forSale ||
			m_forBloodSale)
		{
			CheckForShopAltar();
		}

	}

	protected virtual void OnTriggerEnter(Collider a_hit)
	{
		Player player = a_hit.GetComponent<Player>();

		if (player != null)
		{
			if (!m_insidePickupTrigger.Contains(player))
			{
				m_insidePickupTrigger.Add(player);
			}

			if (m_forSale)
			{
				// Shows the discounted price for the player who entered, with a currency label.
				m_gameManager.GUI.SendMessageText(GetTotalPrice(player) + "影响力", false);
			}
			else if (m_forBloodSale)
			{
				m_gameManager.GUI.SendMessageText(GetTotalBloodPrice(player) + "生命值", false);
			}
		}
	}

	protected virtual void OnTriggerExit(Collider a_hit)
	{
		Player player = a_hit.GetComponent<Player>();

		if (player != null &&
			m_insidePickupTrigger.Contains(player))
		{
			m_insidePickupTrigger.Remove(player);
			player.Indicator(false);
		}
	}

	protected virtual void OnTriggerStay(Collider a_hit)
	{
		m_calledStayThisFrame = true;

		Player player = a_hit.GetComponent<Player>();

		if (player != null)
		{
			// Only these types refresh the per-frame list; for other types a player added on enter
			// is removed at the next pruning, because the stay flag is still set.
			if (m_pickupType == PickupType.PICKUP_Aspect ||
				m_pickupType == PickupType.PICKUP_Breath ||
				m_pickupType == PickupType.PICKUP_Spirit ||
				m_pickupType == PickupType.PICKUP_Spell ||
				m_pickupType == PickupType.PICKUP_Weapon)
			{
				if (!m_insidePickupTrigger.Contains(player))
				{
					m_insidePickupTrigger.Add(player);
				}

				m_insideTriggerThisFrame.Add(player);
			}
		}

		// A purchase needs a melee or special press while the item is unbought; GetTotalPrice is
		// evaluated again for the check and the deduction.
		if (m_forSale &&
			!m_bought &&
			player != null &&
			(InputManager.PressingMelee(player.ControllerType) ||
			 InputManager.PressingSpecial(player.ControllerType)))
		{
			if (Player.CurrentInfluence >= GetTotalPrice(player))
			{
				player.StateMachine.Rumble = true;
				m_bought = true;
				Player.CurrentInfluence -= GetTotalPrice(player);
				m_forSale = false;
				PickupItem(player);
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
			}
			else
			{
				player.StateMachine.Rumble = true;
				SoundManager.PlayOneShotAudioClip(SoundType.SOUND_NoMoney);
			}
		}
		else if (m_forBloodSale)
		{
			if (player != null)
			{
				if (InputManager.PressingMelee(player.ControllerType) ||
					InputManager.PressingSpecial(player.ControllerType))
				{
					if (!m_bought)
					{
						player.StateMachine.Rumble = true;
						m_bought = true;
						// A blood sale has no affordability check; the cost comes straight out of
						// health.
						player.AdjustHealth(-GetTotalBloodPrice(player));
						player.TakeDamage(null, DamageType.DAMAGE_None, 0, 0, Vector3.zero, 0.25f, true, true);
						m_forBloodSale = false;
						PickupItem(player);
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
					}
				}
			}
		}

		//Add a little push to separate and prevent stacking
		if (!m_pickedUp)
		{
			// Until pickup, overlapping loot pushes this item away along the line between their
			// centres.
			if (a_hit.gameObject.layer.Equals(Layer.Loot))
			{
				Vector3 direction = (transform.position - a_hit.transform.position).normalized;
				m_root.Translate(direction * STACK_PREVENTION_SPEED * Time.deltaTime, Space.World);
			}
		}
	}

	/// <summary>
	/// Sale items stay where they are; other items rise and then settle.
	/// </summary>
	public virtual void AwakeFromContainer()
	{
		if (!m_forSale &&
			!m_forBloodSale)
		{
			m_foundIdealPosition = false;
			StartCoroutine("FromContainer");
		}
	}

	/// <summary>
	/// Rises at m_pickupGravity units per second until it is 2 units above its start, with z held
	/// at 0; at 9.8 this takes about 0.2 s.
	/// </summary>
	protected virtual IEnumerator FromContainer()
	{
		float startYPos = m_root.position.y;

		//Float in the air a little bit before dropping to fall location
		while (m_root.position.y < (startYPos + 2))
		{
			m_root.position = new Vector3(m_root.position.x, m_root.position.y + (m_pickupGravity * Time.deltaTime), 0);
			yield return null;
		}

		StartCoroutine("FindIdealPosition");
	}

	public virtual IEnumerator FindIdealPosition()
	{
		if (collider != null)
		{
			// Casts a 0.3-radius sphere straight down with unlimited range and collects every hit.
			List<RaycastHit> hits = new List<RaycastHit>(Physics.SphereCastAll(DravalixMath.ZeroZ(collider.bounds.center), 0.3f, Vector3.down, float.PositiveInfinity));

			//Hit the floor
			if (hits.Count > 0 &&
				m_shouldFindIdealPosition)
			{
				// Sorting by distance makes the loop below pick the nearest platform with a
				// matching tag.
				hits.Sort(delegate(RaycastHit hit, RaycastHit hit2)
				{
					return hit.distance.CompareTo(hit2.distance);
				});

				RaycastHit hit = hits[0];
				bool foundHit = false;

				for (int i = 0; i < hits.Count; i++)
				{
					//This will automatically break from the loop when it finds a platform
					if (hits[i].transform.CompareTag("Seasonal") ||
						hits[i].transform.CompareTag("OneWay") ||
						hits[i].transform.CompareTag("Hazardous"))
					{
						foundHit = true;
						hit = hits[i];
						break;
					}
				}

				if (foundHit)
				{
					// If we're not at the optimal distance from the floor, move converts pickup toward optimal distance
					float curDistance = hit.distance;

					// Moves by gravity times deltaTime each frame and tracks the distance without
					// recasting, stopping within 0.1 of the optimum. For example, optimum 3, hit 5
					// and gravity 9.8 at 60 fps gives about 0.163 per frame, so 12 frames bring it
					// to about 3.04.
					while (!m_foundIdealPosition)
					{
						//Found
						if (curDistance < m_optimalPositionFromGround + 0.1f &&
							curDistance > m_optimalPositionFromGround - 0.1f)
						{
							m_foundIdealPosition = true;
							m_oscillateIndex = 180.0f;
							m_optimalYPosition = m_root.position.y;
						}
						//Too High
						else if (curDistance >= m_optimalPositionFromGround)
						{
							m_root.position = new Vector3(m_root.position.x, m_root.position.y - (m_pickupGravity * Time.deltaTime), 0);
							curDistance -= m_pickupGravity * Time.deltaTime;
						}
						//Too Low
						else
						{
							m_root.position = new Vector3(m_root.position.x, m_root.position.y + (m_pickupGravity * Time.deltaTime), 0);
							curDistance += m_pickupGravity * Time.deltaTime;
						}

						RotatePickup();

						yield return null;
					}
				}
				else
				{
					//No hit, just move on
					m_foundIdealPosition = true;
					m_oscillateIndex = 180.0f;
					m_optimalYPosition = m_root.position.y;
				}
			}
			else
			{
				//No hit, just move on
				m_foundIdealPosition = true;
				m_oscillateIndex = 180.0f;
				m_optimalYPosition = m_root.position.y;
			}
		}
		else
		{
			//No Collider, so just move on
			m_foundIdealPosition = true;
			m_oscillateIndex = 180.0f;
			m_optimalYPosition = m_root.position.y;
		}
	}

	/// <summary>
	/// Resting items spin and bob, carried items run the carry animation, and unsettled sale items
	/// only spin.
	/// </summary>
	protected virtual void LateUpdate()
	{
		if (m_foundIdealPosition &&
			m_floating &&
			!m_pickedUp)
		{
			RotatePickup();
			OscillatePickup();
		}
		else if (m_pickedUp)
		{
			RotatePickup();
			PlayerHover();
		}
		else if (m_forSale ||
				 m_forBloodSale)
		{
			RotatePickup();
		}

		// Re-lit every frame, so Indicator(false) from pruning lasts only for players who are no
		// longer listed.
		for (int i = 0; i < m_insidePickupTrigger.Count; i++)
		{
			m_insidePickupTrigger[i].Indicator(true);
		}
	}

	protected virtual void RotatePickup()
	{
		m_root.Rotate(Vector3.up, m_rotationSpeed * Time.deltaTime, Space.World);
	}


	protected virtual void OscillatePickup()
	{
		//Slightly raise and lower the item
		m_oscillateIndex += m_oscillateSpeed * Time.deltaTime;
		// Height is the resting y plus sin(phase) times m_oscillateHeight, so a height of 2 swings
		// the item 2 units above and below rest; x is kept and z is set to 0.
		m_root.position = new Vector3(m_root.position.x, m_optimalYPosition + Mathf.Sin(m_oscillateIndex * m_toDegrees) * m_oscillateHeight, 0);
	}

	protected virtual void PickupItem(Player a_player)
	{
		m_itemActivated = true;
	}

	/// <summary>
	/// Scans the player's hierarchy for transforms named "head" and "Hips", where the last match
	/// wins; PlayerHover dereferences both.
	/// </summary>
	protected void StartPlayerHover(Player a_player)
	{
		foreach (Transform child in a_player.transform.GetComponentsInChildren<Transform>())
		{
			if (child.name == "head")
			{
				m_anchor = child;
			}

			if (child.name == "Hips")
			{
				m_pickupEndPoint = child;
			}
		}

		m_pickedUp = true;
		transform.root.gameObject.tag = "CleanUp";
	}

	protected void PlayerHover()
	{
		// LateUpdate also rotates carried items, so the item spins at twice m_rotationSpeed while
		// carried.
		m_floatOnHeadTimer += Time.deltaTime;
		RotatePickup();

		if (collider != null)
		{
			// Removing the collider stops any further trigger events once the item is picked up.
			Destroy(collider);
		}

		if (m_dissolveItem)
		{
			// Fades the dissolve value from 1 to 0 over the first 2 s of the carry.
			renderer.material.SetFloat("_Dissolve", Mathf.Lerp(1.0f, 0.0f, m_floatOnHeadTimer / 2.0f));
		}

		// While the time is under 0.75 s and the item is more than 0.5 from the point 3.5 above
		// the head, it moves there at 40 units per second. Until 2.25 s it sits on that point, and
		// after that it heads for the hips.
		if (m_floatOnHeadTimer < ON_HEAD_TIME * 0.25f &&
			Vector3.Distance(transform.position, new Vector3(m_anchor.position.x, m_anchor.position.y + 3.5f, 0)) > 0.5f)
		{
			//Move to the head
			Vector3 direction = (m_anchor.transform.position + new Vector3(0, 3.5f, 0) - transform.position).normalized;
			transform.Translate(direction * 40.0f * Time.deltaTime, Space.World);
		}
		else if (m_floatOnHeadTimer < ON_HEAD_TIME * 0.75f)
		{
			//Stay on the head
			transform.position = new Vector3(m_anchor.transform.position.x, m_anchor.position.y + 3.5f, 0);
		}
		else
		{
			//Move to the player
			Vector3 direction = (m_pickupEndPoint.transform.position - transform.position).normalized;
			transform.Translate(direction * 40.0f * Time.deltaTime, Space.World);
		}

		// Destroys this object, not the root, at 3 s or once it is within 0.5 of the hips.
		if (m_floatOnHeadTimer >= ON_HEAD_TIME ||
			Vector3.Distance(transform.position, m_pickupEndPoint.position) < 0.5f)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Multiplies by each weapon attachment's discount and then by each consumed spirit's, rounding
	/// after every step: 100 with two 0.9 discounts gives 90 and then 81.
	/// </summary>
	public int GetTotalPrice(Character a_character)
	{
		int totalPrice = m_price;

		if (a_character != null &&
			a_character.SpiritBuffsEnabled)
		{
			foreach (WeaponAttachment attachment in a_character.EquippedMeleeWeapon.Attachments)
			{
				totalPrice = Mathf.RoundToInt(totalPrice * attachment.PurchaseDiscount());
			}

			foreach (Spirit spirit in a_character.ConsumedSpirits)
			{
				totalPrice = Mathf.RoundToInt(totalPrice * spirit.Attachment.PurchaseDiscount());
			}
		}

		return totalPrice;
	}

	/// <summary>
	/// Each discount below 1 subtracts 25, with a floor of 25: 100 with three discounts gives 75,
	/// 50 and then 25, and a base of 0 becomes 25.
	/// </summary>
	public int GetTotalBloodPrice(Character a_character)
	{
		int totalPrice = m_bloodPrice;

		if (a_character != null &&
			a_character.SpiritBuffsEnabled)
		{
			foreach (WeaponAttachment attachment in a_character.EquippedMeleeWeapon.Attachments)
			{
				if (attachment.PurchaseDiscount() < 1.0f)
				{
					totalPrice = Mathf.Max(25, (totalPrice - 25));
				}
			}

			foreach (Spirit spirit in a_character.ConsumedSpirits)
			{
				if (spirit.Attachment.PurchaseDiscount() < 1.0f)
				{
					totalPrice = Mathf.Max(25, (totalPrice - 25));
				}
			}
		}

		return totalPrice;
	}


	/// <summary>
	/// Turns off every tracked indicator and drops both lists.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (m_insidePickupTrigger.Count > 0)
		{
			for (int i = 0; i < m_insidePickupTrigger.Count; i++)
			{
				m_insidePickupTrigger[i].Indicator(false);
			}
		}

		m_insidePickupTrigger.Clear();

		if (m_insideTriggerThisFrame != null)
		{
			m_insideTriggerThisFrame.Clear();
			m_insideTriggerThisFrame = null;
		}

		m_insidePickupTrigger = null;
	}

	/// <summary>
	/// Runs before OnDestroy when the object is destroyed, so the indicators are already off by
	/// then.
	/// </summary>
	private void OnDisable()
	{
		for (int i = 0; i < m_insidePickupTrigger.Count; i++)
		{
			m_insidePickupTrigger[i].Indicator(false);
		}

		m_insidePickupTrigger.Clear();
	}


	private void CheckForShopAltar()
	{
		RaycastHit hit;
		// Only the first hit straight below is checked; if it is tagged as an altar, the
		// ShopRoomAltar is initialised, or else the BloodShopRoomAltar.
		if (Physics.Raycast(transform.position, Vector3.down, out hit, float.PositiveInfinity))
		{

			if (hit.collider.CompareTag("ShopRoomAltar"))
			{
				if (hit.collider.GetComponent<ShopRoomAltar>() != null)
				{
					hit.collider.GetComponent<ShopRoomAltar>().Initialize(this);
				}
				else if (hit.collider.GetComponent<BloodShopRoomAltar>() != null)
				{
					hit.collider.GetComponent<BloodShopRoomAltar>().Initialize(this);
				}
			}
		}
	}

	public virtual string GetPickupName()
	{
		return "无姓名";
	}

	public PickupType Type
	{
		get
		{
			return m_pickupType;
		}
	}

	public bool ForSale
	{
		get
		{
			return m_forSale;
		}
		set
		{
			m_forSale = value;
		}
	}

	public bool ForBloodSale
	{
		get
		{
			return m_forBloodSale;
		}
		set
		{
			m_forBloodSale = value;
		}
	}

	public bool ItemActivated
	{
		get
		{
			return m_itemActivated;
		}
	}

	public int Price
	{
		get
		{
			return m_price;
		}
		set
		{
			m_price = value;
		}
	}

	public bool Bought
	{
		get
		{
			return m_bought;
		}
		set
		{
			m_bought = value;
		}
	}

	public bool Floating
	{
		get
		{
			return m_floating;
		}
		set
		{
			m_floating = value;
		}
	}

	public bool DissolveIn
	{
		get
		{
			return m_dissolveItemIn;
		}
		set
		{
			m_dissolveItemIn = value;
		}
	}

	public bool ShouldFindIdealPosition
	{
		get
		{
			return m_shouldFindIdealPosition;
		}
		set
		{
			m_shouldFindIdealPosition = value;
		}
	}
}
