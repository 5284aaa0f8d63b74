/*
 * Sells a pickup for health instead of influence. Initialize hands the altar its pickup and keeps
 * the pickup's collider off until purchase. Trigger callbacks track which players stand inside so
 * their indicators can be toggled, and show the controlling player the item name with heart icons
 * for the blood price. A melee or special press while the game is active takes the price from
 * health, frees the pickup, counts the sale on the room's BloodShopRoom and destroys the altar.
 * OnDestroy then hides the message and any remaining indicators.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodShopRoomAltar : MonoBehaviour
{
	private GameManager m_gameManager;
	
	/// <summary>
	/// The icons and image list are static, loaded once and shared by every altar instance.
	/// </summary>
	private static Texture2D s_halfHeartIcon;
	private static Texture2D s_fullHeartIcon;
	private static List<Texture2D> s_images;
	
	private Pickup m_pickup;
	
	/// <summary>
	/// Players currently inside the trigger, kept so each indicator can be turned off on exit or
	/// destroy.
	/// </summary>
	private List<Player> m_insideStoreTrigger;	
	
	private bool m_initialized;
	private GameObject m_particles;

	private BloodShopRoom m_shop;

	public BloodShopRoomAltar()
	{
	}
	
	private void Awake() {
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		m_shop = GameObject.FindGameObjectWithTag("RoomEvent").GetComponent<BloodShopRoom>();
		
		if (s_halfHeartIcon == null) {
			s_halfHeartIcon = Resources.Load("RandomIcons/halfHeart") as Texture2D;
		}
		
		if (s_fullHeartIcon == null) {
			s_fullHeartIcon = Resources.Load("RandomIcons/fullHeart") as Texture2D;
		}

		if (s_images == null) {
			s_images = new List<Texture2D>();
			// The list always starts with a null entry; heart icons are appended after it.
			s_images.Add(null);
		}

		m_insideStoreTrigger = new List<Player>();
		m_initialized = false;
		// The particle child at index 0 stays hidden until a pickup is assigned.
		m_particles = transform.GetChild(0).gameObject;
		if (m_particles != null) {
			m_particles.SetActive(false);
		}
	}
	
	public void Initialize(Pickup a_pickup) {
		m_pickup = a_pickup;
		
		if (m_pickup != null) {
			// With its collider off the pickup can't be collected directly; the purchase turns it
			// back on.
			m_pickup.collider.enabled = false;
			
			if (m_particles != null) {
				m_particles.SetActive(true);
			}
		}
		else {
			// A null pickup leaves nothing to sell, so the altar removes itself.
			Destroy(gameObject);
		}
		
		m_initialized = true;
	}
	
	private void OnTriggerEnter(Collider a_collider) {
		// An entry before Initialize, or with no pickup, destroys the altar instead.
		if (m_initialized && m_pickup != null) {
			Player player = a_collider.GetComponent<Player>();
			if (player != null) {
				if (!m_insideStoreTrigger.Contains(player)) {
					m_insideStoreTrigger.Add(player);
					player.Indicator(true);
				}
				
				if (player.Equals(Camera.main.GetComponent<CameraFollow>().ControllingPlayer)) {
					s_images.Clear();
					s_images.Add(null);
					
					// The price splits into whole hearts of 100 and half hearts of 50 by integer
					// division, e.g. 175 gives 1 full and 75 / 50 = 1 half, while 125 gives 1 full
					// and 0 half.
					int numFullHearts = (m_pickup.GetTotalBloodPrice(player)) / 100;
					int numHalfHearts = (m_pickup.GetTotalBloodPrice(player) - (numFullHearts * 100)) / 50;
					
					// Only the six cases below, from half a heart to three hearts, show a message;
					// splits such as 0 or 350 show none.
					if (numFullHearts == 0 && numHalfHearts == 1) {
						s_images.Add(s_halfHeartIcon);
						
						// The number of '|' characters after the name equals the entries in
						// s_images, null included, here two.
						m_gameManager.GUI.SendMessageText(string.Format("{1}{0}{0}", '|', m_pickup.GetPickupName()), s_images, true);
					}
					else if (numFullHearts == 1 && numHalfHearts == 0) {
						s_images.Add(s_fullHeartIcon);
						
						m_gameManager.GUI.SendMessageText(string.Format("{1}{0}{0}", '|', m_pickup.GetPickupName()), s_images, true);
					}
					else if (numFullHearts == 1 && numHalfHearts == 1) {
						s_images.Add(s_fullHeartIcon);
						s_images.Add(s_halfHeartIcon);
						
						m_gameManager.GUI.SendMessageText(string.Format("{1}{0}{0}{0}", '|', m_pickup.GetPickupName()), s_images, true);
					}
					else if (numFullHearts == 2 && numHalfHearts == 0) {
						s_images.Add(s_fullHeartIcon);
						s_images.Add(s_fullHeartIcon);
						
						m_gameManager.GUI.SendMessageText(string.Format("{1}{0}{0}{0}", '|', m_pickup.GetPickupName()), s_images, true);
					}
					else if (numFullHearts == 2 && numHalfHearts == 1) {
						s_images.Add(s_fullHeartIcon);
						s_images.Add(s_fullHeartIcon);
						s_images.Add(s_halfHeartIcon);
						
						m_gameManager.GUI.SendMessageText(string.Format("{1}{0}{0}{0}{0}", '|', m_pickup.GetPickupName()), s_images, true);
					}
					else if (numFullHearts == 3 && numHalfHearts == 0) {
						s_images.Add(s_fullHeartIcon);
						s_images.Add(s_fullHeartIcon);
						s_images.Add(s_fullHeartIcon);
						
						m_gameManager.GUI.SendMessageText(string.Format("{1}{0}{0}{0}{0}", '|', m_pickup.GetPickupName()), s_images, true);
					}
				}
			}
		}
		else {
			Destroy(gameObject);
		}
	}
	
	private void OnTriggerExit(Collider a_collider) {
		if (m_initialized) { 
			Player player = a_collider.GetComponent<Player>();
			if (player != null && m_insideStoreTrigger.Contains(player)) {
				m_insideStoreTrigger.Remove(player);
				player.Indicator(false);
			}

			// Only the controlling player leaving clears the message.
			if (player != null && player.Equals(Camera.main.GetComponent<CameraFollow>().ControllingPlayer)) {
				m_gameManager.GUI.KillMessageText(true);
			}
		}
		
	}
	
	private void OnTriggerStay(Collider a_collider) {
		if (m_initialized) {
			Player player = a_collider.GetComponent<Player>();
			if (player != null) {
				// Stay also registers players, covering any who are inside without an Enter having
				// added them.
				if (!m_insideStoreTrigger.Contains(player)) {
					m_insideStoreTrigger.Add(player);
					player.Indicator(true);
				}
				
				if (m_gameManager.State == GameManager.GameState.STATE_Active) {
					// Checked on every physics step that the player stays inside while the game is
					// active.
					if (InputManager.PressingMelee(player.ControllerType) || InputManager.PressingSpecial(player.ControllerType)) {
						player.StateMachine.Rumble = true;
						m_pickup.Bought = true;
						m_pickup.ForBloodSale = false;

						// The price is read for this player, taken from health and recorded in
						// hearts, e.g. 150 becomes 1.5.
						player.AdjustHealth(-m_pickup.GetTotalBloodPrice(player));
						float f = m_pickup.GetTotalBloodPrice(player) / 100.0f;
						Stats.SetStat(StatsType.STATS_HEARTS_SPENT_IN_BLOOD_SHOPS, f);
						
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
						
						// Turning the collider back on and starting FindIdealPosition on the
						// pickup makes it collectable.
						m_pickup.collider.enabled = true;
						m_pickup.StartCoroutine("FindIdealPosition");

						m_shop.NumItemsBought++;

						// Destroying the altar runs OnDestroy, which clears the message and
						// indicators.
						Destroy(gameObject);
					}
				}
			}
		}
	}
	
	private void OnDestroy() {
		m_gameManager.GUI.KillMessageText(false);

		if (m_insideStoreTrigger != null) {
			for(int i = 0; i < m_insideStoreTrigger.Count; i++) {
				m_insideStoreTrigger[i].Indicator(false);
			}
			
			m_insideStoreTrigger.Clear();
			// Null marks the cleanup as done, so the guard skips it on any later call.
			m_insideStoreTrigger = null;
		}
	}
}
