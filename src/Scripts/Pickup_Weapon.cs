/*
 * Lets a player collect a weapon. Entering the trigger shows its icon and name. Pressing melee
 * inside it, when it is not for sale and the game is active, opens the weapon HUD and disables the
 * collider. ChooseWeapon then takes the accept-or-decline result: accepting marks the run and
 * equips the weapon's root object. If the weapon's journal page is undiscovered, accepting also
 * shows discovery text and marks the page. Either result re-enables the collider after a short
 * delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pickup_Weapon : Pickup 
{
	/// <summary>
	/// Found in Awake and read without null checks by the message, HUD, journal and name code.
	/// </summary>
	private Weapon m_weapon;

	override protected void Awake()
	{
		// Set before base.Awake so the type is already in place while the base class initialises.
		m_pickupType = Pickup.PickupType.PICKUP_Weapon;

		base.Awake();

		// Searching from the root lets the Weapon sit on any object in the pickup's hierarchy.
		m_weapon = transform.root.GetComponentInChildren<Weapon>();
	}
	
	protected override void OnTriggerEnter(Collider a_hit)
	{
		base.OnTriggerEnter(a_hit);

		Player check = a_hit.GetComponent<Player>();
		if (check != null)
		{
			List<Texture2D> textures = new List<Texture2D>();
			textures.Add(m_weapon.GetWeaponIcon());
			textures.Add(null);
			// Sends two '|' characters then the weapon name, so a weapon named X sends "||X"; the
			// texture list holds the icon and then a null entry.
			m_gameManager.GUI.SendMessageText(string.Format("{0}{0}{1}", '|', m_weapon.GetWeaponName()), textures);
			textures.Clear();
			textures = null;
		}
	}
	
	override protected void Update()
	{
		base.Update();

		for (int i = 0; i < m_insidePickupTrigger.Count; ++i)
		{
			// The first qualifying player in m_insidePickupTrigger takes the weapon. The item must
			// be neither for sale nor for blood sale, melee must be pressed on that player's
			// controller, and the game must be active. The break stops a second pickup in the same
			// frame.
			if (m_forSale == false && m_forBloodSale == false && m_insidePickupTrigger[i] != null && InputManager.PressingMelee(m_insidePickupTrigger[i].ControllerType) && m_gameManager.State == GameManager.GameState.STATE_Active)
			{
				PickupItem(m_insidePickupTrigger[i]);
				// The collider stays off until ChooseWeapon schedules EnableCollider, so the
				// pickup cannot be reopened meanwhile.
				collider.enabled = false;
				break;
			}
		}
	}
	
	override protected void PickupItem(Player a_player)
	{
		base.PickupItem(a_player); // Do not remove this line!
		
		m_gameManager.GUI.ActivateWeaponHUD(a_player, this, m_weapon);
	}

	private void EnableCollider()
	{
		collider.enabled = true;
	}

	/// <summary>
	/// When a_acceptNew is false, equipping and the journal are skipped, yet the collider is still
	/// re-enabled.
	/// </summary>
	public void ChooseWeapon(bool a_acceptNew, Player a_player)
	{
		if (a_acceptNew == true)
		{
			// Set for the current run before the weapon is equipped.
			m_gameManager.EquippedWeaponThisRun = true;
			a_player.EquipWeapon(transform.root.gameObject, true);

			// Each common weapon type shares a journal page with a paired type; for example,
			// TYPE_Memnon and TYPE_Razor both mark PAGE_Razor, while each Unique type has its own
			// page. Only the discovery flag is recorded, with no equipped-type record as in the
			// spell pickup.
			switch (m_weapon.Type)
			{
			case Weapon.WeaponType.TYPE_Memnon:
			case Weapon.WeaponType.TYPE_Razor:
				// Discovery text shows only while the page is still unmarked, and marking it
				// straight after keeps the text from showing again.
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_Razor) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Razor);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_Razor);
				}
				break;
			case Weapon.WeaponType.TYPE_Theseus:
			case Weapon.WeaponType.TYPE_NotchedSword:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_NotchedSword) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_NotchedSword);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_NotchedSword);
				}
				break;
			case Weapon.WeaponType.TYPE_Gil:
			case Weapon.WeaponType.TYPE_HeavyAxe:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_HeavyAxe) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_HeavyAxe);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_HeavyAxe);
				}
				break;
			case Weapon.WeaponType.TYPE_Chulainn:
			case Weapon.WeaponType.TYPE_CurvedBlade:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_CurvedBlade) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_CurvedBlade);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_CurvedBlade);
				}
				break;
			case Weapon.WeaponType.TYPE_Ghat:
			case Weapon.WeaponType.TYPE_Mace:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_Mace) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Mace);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_Mace);
				}
				break;
			case Weapon.WeaponType.TYPE_Midas:
			case Weapon.WeaponType.TYPE_Finger:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_Finger) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Finger);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_Finger);
				}
				break;
			case Weapon.WeaponType.TYPE_Hanuman:
			case Weapon.WeaponType.TYPE_Gada:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_Gada) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Gada);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_Gada);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueKey:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_KeySword) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_KeySword);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_KeySword);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueFortuna:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_SwordOfFortuna) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_SwordOfFortuna);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_SwordOfFortuna);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueItzli:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_ItzlisHandblade) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_ItzlisHandblade);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_ItzlisHandblade);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueLinkblade:
                if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_Linkblade) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Linkblade);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_Linkblade);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueTwig:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_TheTwig) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_TheTwig);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_TheTwig);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueHand:
                if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_HandOfHumbaba) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_HandOfHumbaba);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_HandOfHumbaba);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueCrystalMace:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_CrystalMace) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_CrystalMace);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_CrystalMace);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueAxeOfMightyHeroes:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_AxeOfMightyHeroes) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_AxeOfMightyHeroes);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_AxeOfMightyHeroes);
				}
				break;
			case Weapon.WeaponType.TYPE_UniqueMasher:
				if (PersistentManager.GetJournalWeaponDiscovered(JournalPage.PAGE_TheMasher) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_TheMasher);
					PersistentManager.SetJournalWeaponDiscovered(JournalPage.PAGE_TheMasher);
				}
				break;
			}
		}

		// Delayed by 0.01 s so EnableCollider runs on a later call rather than inside
		// ChooseWeapon.
		Invoke("EnableCollider", 0.01f);
	}
	
	public override string GetPickupName()
	{
		// The name comes from the Weapon found in Awake.
		return m_weapon.GetWeaponName();
	}

	public Weapon Weapon { get { return m_weapon; } }
}
