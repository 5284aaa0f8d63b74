/*
 * Grants armored health when a player touches the pickup, unless it is for sale, in which case the
 * base Pickup handles the contact. The amount starts from the inspector value and may be raised in
 * Start. It is then passed through the player's aspects before being shown as heart icons and
 * added to the player's armor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pickup: Armored Heart
/// </summary>
public class Pickup_Armor : Pickup
{
	public int m_armorGain = 0;
	public Texture2D m_quarterTex;
	public Texture2D m_halfTex;
	public Texture2D m_threeQuarterTex;
	public Texture2D m_wholeTex;
	

	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_Armor;
		base.Awake();
	}


	protected override void Start()
	{
		base.Start();

		// With Chulainn as astral boss, every armor pickup gains a quarter heart (25). Start runs
		// once, so the bonus is applied once per pickup instance.
		if ( StoryManager.GetAstralBoss() == BossType.BOSS_Chulainn )
		{
			m_armorGain += 25;
		}
	}

	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="a_hit">collider that we hit</param>
	protected override void OnTriggerEnter( Collider a_hit )
	{
		if ( m_forSale )
		{
			base.OnTriggerEnter( a_hit );
		}
		else
		{
			Player player = a_hit.GetComponent<Player>();
			if ( player != null )
			{
				PickupItem( player );
			}
		}
	}
	
	
	/// <summary>
	/// Pickups the item.
	/// </summary>
	protected override void PickupItem( Player a_player )
	{
		base.PickupItem( a_player );

		// Pickup only happens while armor is below the total max health and neither flag is set,
		// so touching it again after pickup does nothing.
		if ( a_player.CurrentArmorHealth < a_player.GetTotalMaxHealth() && !m_pickedUp && !m_lootPickedUp )
		{
			m_pickedUp = true;
			m_lootPickedUp = true;
			
			int healthModifier = m_armorGain;
			// Each aspect slot may rewrite healthModifier through ref. The loop stops at the first
			// aspect that returns true, so later slots are skipped.
			for ( int i = 0; i < a_player.PlayerAspectSlots; ++i )
			{
				if ( a_player.PlayerAspects[i] != null && a_player.PlayerAspects[i].OnHealthPickup( transform.root.position, m_armorGain, ref healthModifier ) )
				{
					break;
				}
			}
			
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_ArmorHearts );
			
			List<Texture2D> guiText = new List<Texture2D>( 4 );
			string wSpacing = string.Empty;
			
			// Adds one whole-heart icon per 100 points, plus one partial icon for a remainder of
			// 25, 50 or 75, and one '|' per icon. For example, 150 gives whole, half and the
			// trailing null, with spacing "|||". Other remainders add no partial icon.
			for ( int i = 0; i < ( healthModifier / 100 ); ++i )
			{
				guiText.Add( m_wholeTex );
				wSpacing += "|";
			}
			switch( healthModifier % 100 )
			{
			case 25:
				guiText.Add( m_quarterTex );
				wSpacing += "|";
				break;
			case 50:
				guiText.Add( m_halfTex );
				wSpacing += "|";
				break;
			case 75:
				guiText.Add( m_threeQuarterTex );
				wSpacing += "|";
				break;
			default:
				break;
			}
			
			guiText.Add( null );
			wSpacing += "|";
			m_gameManager.GUI.SendMessageText( wSpacing + Localize.String( "护甲生命值" ), guiText, false );
			guiText.Clear();
			guiText = null;
			
			a_player.AdjustArmoredHealth( healthModifier );
			m_levelModule.UpdatePersistentObjectList(gameObject, false);
			StartPlayerHover( a_player );
		}
	}


	// Pickup Interface
	//------------------------------------------

	public override string GetPickupName()
	{
		return Localize.String( "护甲生命值" );
	}
}
