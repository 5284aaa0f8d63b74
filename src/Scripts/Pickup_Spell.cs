/*
 * Lets a player collect a spell. Entering the trigger shows the spell's icon and name. Pressing
 * melee inside it, when it is not for sale and the game is active, opens the spell HUD and
 * disables the collider. ChooseSpell then takes the accept-or-decline result: accepting marks the
 * run and equips the spell's root object. The first time its journal page is undiscovered,
 * accepting also shows discovery text and records the page and the equipped spell type in
 * PersistentManager. Either result re-enables the collider after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pickup_Spell : Pickup
{
	/// <summary>
	/// Found in Awake and read without null checks by the message, HUD, journal and name code.
	/// </summary>
	private Spell m_spell;

	override protected void Awake()
	{
		// Set before base.Awake so the type is already in place while the base class initialises.
		m_pickupType = Pickup.PickupType.PICKUP_Spell;

		base.Awake();

		// Searching from the root lets the Spell sit on any object in the pickup's hierarchy, not
		// only this one.
		m_spell = transform.root.GetComponentInChildren<Spell>();
	}
	
	protected override void OnTriggerEnter(Collider a_hit)
	{
		base.OnTriggerEnter(a_hit);

		Player check = a_hit.GetComponent<Player>();
		if (check != null)
		{
			List<Texture2D> textures = new List<Texture2D>();
			textures.Add(m_spell.GetSpellIcon());
			textures.Add(null);
			// The format puts two '|' characters before the name, so a spell named X sends "||X";
			// the texture list holds the icon followed by a null entry.
			m_gameManager.GUI.SendMessageText(string.Format("{0}{0}{1}", '|', m_spell.GetSpellName()), textures);
			textures.Clear();
			textures = null;
		}
	}
	
	override protected void Update()
	{
		base.Update();

		// Only the first player in m_insidePickupTrigger who presses melee on their controller
		// takes the spell, and only while the item is neither for sale nor for blood sale and the
		// game is active; the break stops a second player in the same frame.
		for (int i = 0; i < m_insidePickupTrigger.Count; ++i)
		{
			if (m_forSale == false && m_forBloodSale == false && m_insidePickupTrigger[i] != null && InputManager.PressingMelee(m_insidePickupTrigger[i].ControllerType) && m_gameManager.State == GameManager.GameState.STATE_Active)
			{
				PickupItem(m_insidePickupTrigger[i]);
				// The collider stays off so the pickup cannot be reopened until ChooseSpell
				// schedules EnableCollider.
				collider.enabled = false;
				break;
			}
		}
	}
	
	override protected void PickupItem(Player a_player)
	{
		base.PickupItem(a_player); // Do not remove this line!

		m_gameManager.GUI.ActivateSpellHUD(a_player, this, m_spell);
	}

	private void EnableCollider()
	{
		collider.enabled = true;
	}

	/// <summary>
	/// When a_acceptNew is false, equipping and journal updates are skipped, but the collider is
	/// still re-enabled.
	/// </summary>
	public void ChooseSpell(bool a_acceptNew, Player a_player)
	{
		if (a_acceptNew == true)
		{
			// Set for the current run before the spell is equipped.
			m_gameManager.EquippedSpellThisRun = true;
			a_player.EquipSpell(transform.root.gameObject, true);

			// Each spell type maps to one journal page. SetSpellEquipped is called only inside the
			// first-discovery branch, so later pickups of an already discovered spell leave that
			// record as it was.
			switch (m_spell.Type)
			{
			case Spell.SpellType.SPELL_Bullet:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_SoulShard) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_SoulShard);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_SoulShard);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Turret:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_Genesis) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Genesis);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_Genesis);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Boomerang:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_MagicChakram) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_MagicChakram);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_MagicChakram);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Burst:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_ArcaneVolley) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_ArcaneVolley);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_ArcaneVolley);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Shotgun:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_Barrage) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Barrage);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_Barrage);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Stopper:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_AstralMine) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_AstralMine);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_AstralMine);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Bursterang:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_ChakramVolley) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_ChakramVolley);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_ChakramVolley);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Shotgunerang:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_ChakramBarrage) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_ChakramBarrage);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_ChakramBarrage);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Grenade:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_Grenade) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_Grenade);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_Grenade);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Bomb:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_PowderKegs) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_PowderKegs);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_PowderKegs);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Spawner:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_PillarOfFlame) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_PillarOfFlame);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_PillarOfFlame);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_LivingSpit:
				if(PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_LivingSpit) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_LivingSpit);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_LivingSpit);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Totgun:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_ShaktiBarrage) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_ShaktiBarrage);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_ShaktiBarrage);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			case Spell.SpellType.SPELL_Turst:
				if (PersistentManager.GetJournalSpellDiscovered(JournalPage.PAGE_ShaktiVolley) == false)
				{
					m_gameManager.GUI.SendDiscoveryText(JournalPage.PAGE_ShaktiVolley);
					PersistentManager.SetJournalSpellDiscovered(JournalPage.PAGE_ShaktiVolley);
					PersistentManager.SetSpellEquipped(m_spell.Type);
				}
				break;
			}
		}

		// The 0.01 s delay runs EnableCollider on a later call rather than inside ChooseSpell.
		Invoke("EnableCollider", 0.01f);
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		
		// Ensures no pending EnableCollider remains once the pickup is destroyed.
		CancelInvoke();
	}
	
	public override string GetPickupName()
	{
		return m_spell.GetSpellName();
	}

	public Spell Spell { get { return m_spell; } }
}
