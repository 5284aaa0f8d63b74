/*
 * Sells a pickup for influence. Initialize gives the altar its pickup and turns off the pickup's
 * collider. Trigger callbacks track the players inside to toggle their indicators and show the
 * controlling player the item's name and price. A melee or special press while the game is active
 * buys the item if influence covers the price; otherwise it plays a refusal sound. Buying frees
 * the pickup and destroys the altar, and OnDestroy clears the message and indicators.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopRoomAltar : MonoBehaviour
{
	private GameManager m_gameManager;

	private static Texture2D s_influenceIcon;
	/// <summary>
	/// A fixed image list, a null entry followed by the influence icon, built once and shared by
	/// every altar.
	/// </summary>
	private static List<Texture2D> s_images;

	private Pickup m_pickup;

	private List<Player> m_insideStoreTrigger;

	private bool m_initialized;
	private GameObject m_particles;

	public ShopRoomAltar()
	{

	}

	private void Awake() {
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

		// Loaded before s_images is built, so the list holds the icon rather than null.
		if (s_influenceIcon == null) {
			s_influenceIcon = Resources.Load("RandomIcons/influence") as Texture2D;
		}

		if (s_images == null) {
			s_images = new List<Texture2D>();
			s_images.Add(null);
			s_images.Add(s_influenceIcon);
		}

		m_insideStoreTrigger = new List<Player>();
		m_initialized = false;
		m_particles = transform.GetChild(0).gameObject;
		if (m_particles != null) {
			m_particles.SetActive(false);
		}
	}

	public void Initialize(Pickup a_pickup) {
		m_pickup = a_pickup;

		if (m_pickup != null) {
			m_pickup.collider.enabled = false;

			if (m_particles != null) {
				m_particles.SetActive(true);
			}
		}
		else {
			Destroy(gameObject);
		}

		m_initialized = true;
	}
	
	private void OnTriggerEnter(Collider a_collider) {
		if (m_initialized && m_pickup != null) {
			Player player = a_collider.GetComponent<Player>();
			if (player != null) {
				if (!m_insideStoreTrigger.Contains(player)) {
					m_insideStoreTrigger.Add(player);
					player.Indicator(true);
				}
				
				if (player.Equals(Camera.main.GetComponent<CameraFollow>().ControllingPlayer)) {
					// The text is the name, two '|' characters, then the price, e.g. a price of 30
					// gives the name followed by "||30".
					m_gameManager.GUI.SendMessageText(string.Format("{2}{0}{0}{1}", '|', m_pickup.GetTotalPrice(player), m_pickup.GetPickupName()), s_images, true);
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

			if (player != null && player.Equals(Camera.main.GetComponent<CameraFollow>().ControllingPlayer)) {
				m_gameManager.GUI.KillMessageText(true);
			}
		}

	}
	
	private void OnTriggerStay(Collider a_collider) {
		if (m_initialized) {
			Player player = a_collider.GetComponent<Player>();
			if (player != null) {
				if (!m_insideStoreTrigger.Contains(player)) {
					m_insideStoreTrigger.Add(player);
					player.Indicator(true);
				}
				
				// Buying needs the active state and influence of at least the price, e.g. 50
				// influence buys a 30 item and leaves 20.
				if (m_gameManager.State == GameManager.GameState.STATE_Active && Player.CurrentInfluence >= m_pickup.GetTotalPrice(player)) {
					if (InputManager.PressingMelee(player.ControllerType) || InputManager.PressingSpecial(player.ControllerType)) {
						player.StateMachine.Rumble = true;
						m_pickup.Bought = true;
						m_pickup.ForSale = false;
						Player.CurrentInfluence -= m_pickup.GetTotalPrice(player);
						GameStats.SetInfluenceSpent(m_pickup.GetTotalPrice(player));
						
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_Win);
						
						m_pickup.collider.enabled = true;
						// Turning the collider back on and starting FindIdealPosition makes the
						// pickup collectable; destroying the altar then runs OnDestroy.
						m_pickup.StartCoroutine("FindIdealPosition");
						
						Destroy(gameObject);
					}
				}
				else if (m_gameManager.State == GameManager.GameState.STATE_Active && Player.CurrentInfluence < m_pickup.GetTotalPrice(player)) {
					if (InputManager.PressingMelee(player.ControllerType) || InputManager.PressingSpecial(player.ControllerType)) {
						player.StateMachine.Rumble = true;
						SoundManager.PlayOneShotAudioClip(SoundType.SOUND_NoMoney);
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
			// Null marks the cleanup as done, so a repeat call skips it.
			m_insideStoreTrigger = null;
		}
	}
}
