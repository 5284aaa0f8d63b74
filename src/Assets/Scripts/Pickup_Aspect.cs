/*
 * Turns a placed aspect pickup into a live aspect instance, built by reflection from the class
 * named after its type, and lets a player claim it. A player standing in the trigger who presses
 * melee while the game is active calls PickupItem, which opens the aspect HUD for that player.
 * ChooseSlot stores the aspect in a player, weapon or spell slot and checks the equip-combination
 * achievements. It then starts UnpauseGame, which destroys the pickup, or re-enables its collider
 * when no slot was taken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pickup_Aspect : Pickup
{
	/// <summary>
	/// Set before Awake runs. Awake maps it to the class AspectOf plus the name without its ASPECT_
	/// prefix, so ASPECT_Tiamat gives AspectOfTiamat.
	/// </summary>
	public Aspect.AspectType	m_aspectType;
	private Aspect				m_aspect;
	
	public Pickup_Aspect()
	{
	}
	
	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_Aspect;
		base.Awake();

		// If the type name has no matching class, or the instance is not an Aspect, the catch logs
		// the error and removes the whole root object.
		try
		{
			System.Type	classType = System.Type.GetType( "AspectOf" + m_aspectType.ToString().Substring( "ASPECT_".Length ) );
			m_aspect = ( Aspect )System.Activator.CreateInstance( classType );
		}
		catch
		{
			m_aspect = null;

			Debug.LogError( "Attempting To Create An Aspect In Pickup_Aspect That Does Not Exist, Destroying Pickup: " + m_aspectType );

			// Destroy this as we have no aspect to speak of
			Destroy(transform.root.gameObject);
		}
	}

	// Called when we enter a collider
	protected override void OnTriggerEnter(Collider hit)
	{
		base.OnTriggerEnter(hit);

		Player player = hit.GetComponent<Player>();

		// If it is the player
		if (player != null)
		{
			// The message text is two '|' characters followed by the aspect name. It is sent with
			// a list holding the aspect icon and then a null entry.
			List< Texture2D >	iconList = new List< Texture2D >();

			iconList.Add( m_aspect.Icon );
			iconList.Add( null );

			m_gameManager.GUI.SendMessageText( string.Format( "{0}{0}{1}", '|', m_aspect.GetAspectNameInfo() ), iconList, false );
			iconList.Clear();
			iconList = null;
		}
	}

	protected override void Update()
	{
		base.Update();

		// show info about the aspect
		if( m_forSale == false && m_forBloodSale == false )
		{
			// Items for sale or blood sale are skipped here. Among the players in the trigger, the
			// first one pressing melee while the game is active takes the pickup. The collider is
			// turned off so the pickup is not re-triggered while the HUD is open, and the loop
			// stops so only one player claims it.
			for( int playerIndex = 0; playerIndex < m_insidePickupTrigger.Count; ++playerIndex )
			{
				if( m_insidePickupTrigger[ playerIndex ] != null )
				{
					if( InputManager.PressingMelee( m_insidePickupTrigger[ playerIndex ].ControllerType ) && m_gameManager.State == GameManager.GameState.STATE_Active )
					{
						PickupItem( m_insidePickupTrigger[ playerIndex ] );
						collider.enabled = false;
						break;
					}
				}
			}
		}
	}

	protected override void PickupItem( Player player )
	{
		base.PickupItem( player );

		// open the aspect window
		m_gameManager.GUI.ActivateAspectHUD( player, this );
	}
	
	/// <summary>
	/// aspectPosition indexes the slot array of the group that a_slot names, so it must be below
	/// that group's slot count. Any selection other than the nine slot values counts as a cancel:
	/// closeHUD stays false and the pickup survives.
	/// </summary>
	public void ChooseSlot( Player player, int aspectPosition, AspectHUD.SelectionType a_slot )
	{
		bool	closeHUD = true;

		switch( a_slot )
		{
			case AspectHUD.SelectionType.SELECTION_PlayerOne:
			case AspectHUD.SelectionType.SELECTION_PlayerTwo:
			case AspectHUD.SelectionType.SELECTION_PlayerThree:
			{
				// An aspect already in the player slot gets OnPlayerUnEquip before it is replaced,
				// and the new one gets OnPlayerEquip. The weapon and spell groups below only
				// overwrite the array entry.
				if( player.PlayerAspects[ aspectPosition ] != null )
				{
					player.PlayerAspects[ aspectPosition ].OnPlayerUnEquip( player );
					player.PlayerAspects[ aspectPosition ] = null;
				}
				
				m_aspect.OnPlayerEquip( player );
				player.PlayerAspects[ aspectPosition ] = m_aspect;

				// now test for Raijin and Tiamat equipping
				if( m_aspectType == Aspect.AspectType.ASPECT_Raijin || m_aspectType == Aspect.AspectType.ASPECT_Tiamat )
				{
					bool	hasRaijin = false;
					bool	hasTiamat = false;

					// Each combination check rescans every player slot after the new aspect is
					// stored, so it counts aspects equipped earlier.
					for( int test = 0; test < player.PlayerAspectSlots; ++test )
					{
						if( player.PlayerAspects[ test ] != null )
						{
							if( player.PlayerAspects[ test ].Type == Aspect.AspectType.ASPECT_Raijin )
								hasRaijin = true;

							if( player.PlayerAspects[ test ].Type == Aspect.AspectType.ASPECT_Tiamat )
								hasTiamat = true;
						}
					}

					if( hasRaijin == true && hasTiamat == true )
					{
						Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_EQUIP_RAIJIN_TIAMAT );
					}
				}
				
				// now test for Loki, Serket or Shamash equipping
				if( m_aspectType == Aspect.AspectType.ASPECT_Loki || m_aspectType == Aspect.AspectType.ASPECT_Serket || m_aspectType == Aspect.AspectType.ASPECT_Shamash )
				{
					bool	hasLoki 	= false;
					bool	hasSerket	= false;
					bool	hasShamash	= false;
					
					for( int test = 0; test < player.PlayerAspectSlots; ++test )
					{
						if( player.PlayerAspects[ test ] != null )
						{
							if( player.PlayerAspects[ test ].Type == Aspect.AspectType.ASPECT_Loki )
								hasLoki = true;
							
							if( player.PlayerAspects[ test ].Type == Aspect.AspectType.ASPECT_Serket )
								hasSerket = true;
							
							if( player.PlayerAspects[ test ].Type == Aspect.AspectType.ASPECT_Shamash )
								hasShamash = true;
						}
					}
					
					// Loki plus either Serket or Shamash is enough; for example, Loki and Serket
					// without Shamash unlocks it.
					if( hasLoki == true )
					{
						if( hasSerket == true || hasShamash == true )
						{
							Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_EQUIP_LOKI_SHAMASH_SERKET );
						}
					}
				}

				// now test for Tlaloc and GranBwa equipping
				if( m_aspectType == Aspect.AspectType.ASPECT_Tlaloc || m_aspectType == Aspect.AspectType.ASPECT_GranBwa )
				{
					bool	hasTlaloc = false;
					bool	hasGranBwa = false;
					
					for( int test = 0; test < player.PlayerAspectSlots; ++test )
					{
						if( player.PlayerAspects[ test ] != null )
						{
							if( player.PlayerAspects[ test ].Type == Aspect.AspectType.ASPECT_Tlaloc )
								hasTlaloc = true;
							
							if( player.PlayerAspects[ test ].Type == Aspect.AspectType.ASPECT_GranBwa )
								hasGranBwa = true;
						}
					}
					
					if( hasTlaloc == true && hasGranBwa == true )
					{
						Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_EQUIP_TLALOC_GRANBWA );
					}
				}
				
				// okay, now check for a combination where 3 different blessings have the same type
				bool	spellSame	= false;
				// All three blocks apply the same rule: the achievement unlocks when the picked
				// type is in at least one slot of each of the player, weapon and spell groups.
				bool	weaponSame	= false;
				
				// check with spells
				for( int chk = 0; chk < player.SpellAspectSlots; ++chk )
				{
					if( player.SpellAspects[ chk ] != null && player.SpellAspects[ chk ].Type == m_aspectType )
					{
						spellSame = true;
					}
				}
				
				// check with weapons
				for( int chk = 0; chk < player.WeaponAspectSlots; ++chk )
				{
					if( player.WeaponAspects[ chk ] != null && player.WeaponAspects[ chk ].Type == m_aspectType )
					{
						weaponSame = true;
					}
				}
				
				if( spellSame == true && weaponSame == true )
				{
					Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_EQUIP_3_SAME_BLESSING );
				}
			}
			break;

			case AspectHUD.SelectionType.SELECTION_WeaponOne:
			case AspectHUD.SelectionType.SELECTION_WeaponTwo:
			case AspectHUD.SelectionType.SELECTION_WeaponThree:
			{
				if( player.WeaponAspects[ aspectPosition ] != null )
				{
					player.WeaponAspects[ aspectPosition ] = null;
				}
				
				player.WeaponAspects[ aspectPosition ] = m_aspect;
				
				// okay, now check for a combination where 3 different blessings have the same type
				bool	spellSame	= false;
				bool	playerSame	= false;
				
				// check with spells
				for( int chk = 0; chk < player.SpellAspectSlots; ++chk )
				{
					if( player.SpellAspects[ chk ] != null && player.SpellAspects[ chk ].Type == m_aspectType )
					{
						spellSame = true;
					}
				}
				
				// check with players
				for( int chk = 0; chk < player.PlayerAspectSlots; ++chk )
				{
					if( player.PlayerAspects[ chk ] != null && player.PlayerAspects[ chk ].Type == m_aspectType )
					{
						playerSame = true;
					}
				}
				
				if( spellSame == true && playerSame == true )
				{
					Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_EQUIP_3_SAME_BLESSING );
				}
			}
			break;

			case AspectHUD.SelectionType.SELECTION_SpellOne:
			case AspectHUD.SelectionType.SELECTION_SpellTwo:
			case AspectHUD.SelectionType.SELECTION_SpellThree:
			{
				if( player.SpellAspects[ aspectPosition ] != null )
				{
					player.SpellAspects[ aspectPosition ] = null;
				}
				
				player.SpellAspects[ aspectPosition ] = m_aspect;
				
				// okay, now check for a combination where 3 different blessings have the same type
				bool	playerSame	= false;
				bool	weaponSame	= false;
				
				// check with players
				for( int chk = 0; chk < player.PlayerAspectSlots; ++chk )
				{
					if( player.PlayerAspects[ chk ] != null && player.PlayerAspects[ chk ].Type == m_aspectType )
					{
						playerSame = true;
					}
				}
				
				// check with weapons
				for( int chk = 0; chk < player.WeaponAspectSlots; ++chk )
				{
					if( player.WeaponAspects[ chk ] != null && player.WeaponAspects[ chk ].Type == m_aspectType )
					{
						weaponSame = true;
					}
				}
				
				if( playerSame == true && weaponSame == true )
				{
					Achievements.SetAchievementUnlocked( AchievementType.ACHIEVEMENT_ACH_EQUIP_3_SAME_BLESSING );
				}
			}
			break;

			default:
				closeHUD = false;
				break;
		}
		
		// Only a filled slot marks the run as having equipped an aspect and removes the object
		// from the persistent list.
		if( closeHUD == true )
		{
			m_gameManager.EquippedAspectThisRun = true;

			// Deleting from persistent object list due to an effect being applied to player
			m_levelModule.UpdatePersistentObjectList( gameObject, false );
		}
		
		// The coroutine is started by method name so it receives closeHUD as its single argument.
		// The game is unpaused there, not here.
		StartCoroutine( "UnpauseGame", closeHUD );
	}

	private IEnumerator UnpauseGame( bool destroyPickup )
	{
		// wait for button release
		yield return null;
		
		// Unpausing happens one frame after the choice. A taken pickup is then destroyed. A
		// cancelled one waits one more frame before its collider, turned off in Update, comes back
		// on.
		m_gameManager.PauseGame( false );

		if( destroyPickup == true )
		{
			Destroy( gameObject );
		}
		else
		{
			// wait for button release
			yield return null;

			EnableCollider();
		}
	}
	
	private void EnableCollider()
	{
		collider.enabled = true;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		CancelInvoke();
	}

	public override string GetPickupName()
	{
		return m_aspect.GetAspectNameInfo();
	}

	public Aspect.AspectType AspectType
	{
		get
		{
			return m_aspectType;
		}
	}
	
	/// <summary>
	/// Replacing the instance changes what ChooseSlot stores and what GetPickupName reports.
	/// </summary>
	public Aspect Aspect
	{
		get
		{
			return m_aspect;
		}
		set
		{
			m_aspect = value;
		}
	}
}
