/*
 * Lets a player absorb the spirit attachment held by the Spirit component on the same object.
 * Touching shows the spirit's icon and name. Pressing melee while inside the trigger consumes it,
 * plays a sound, shows its short description and, the first time, unlocks its journal page.
 * Rotation is switched off by an empty override.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Pickup: Spirit Attachment
/// </summary>
public class Pickup_Spirit : Pickup
{
	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_Spirit;
		base.Awake();
	}

	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="a_hit">collider that we hit</param>
	protected override void OnTriggerEnter( Collider a_hit )
	{
		base.OnTriggerEnter( a_hit );

		Player player = a_hit.GetComponent<Player>();
		if ( player != null )
		{
			List<Texture2D> guiText = new List< Texture2D >();
			guiText.Add( GetComponent< Spirit >().Attachment.GetSpiritIcon() );
			guiText.Add( null );
			m_gameManager.GUI.SendMessageText( "||" + GetPickupName(), guiText, false );
			guiText.Clear();
			guiText = null;
		}
	}
	
	
	/// <summary>
	/// Raises the update event.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		for ( int i = 0; i < m_insidePickupTrigger.Count; ++i )
		{
			// Only a pickup that is not for sale or blood sale can be taken, and only while the
			// game is active. The first qualifying player in the trigger list wins, and the break
			// prevents a second consumer in the same frame.
			if ( !m_forSale && !m_forBloodSale && m_insidePickupTrigger[i] != null && InputManager.PressingMelee( m_insidePickupTrigger[i].ControllerType ) &&
			     m_gameManager.State == GameManager.GameState.STATE_Active )
			{
				PickupItem( m_insidePickupTrigger[i] );
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Pickups the item.
	/// </summary>
	protected override void PickupItem( Player a_player )
	{
		base.PickupItem( a_player );

		if ( a_player != null )
		{
			a_player.ConsumeSpirit( gameObject );
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_StatPickup );
			m_gameManager.GUI.SendMessageText( GetComponent< Spirit >().Attachment.GetShortDescription(), false );

			Spirit spirit = gameObject.GetComponent<Spirit>();
			if ( spirit != null && !PersistentManager.GetJournalSpiritDiscovered( spirit.Attachment.Type ) )
			{
				// The page name is PAGE_SpiritOf plus the attachment type with its ATTACHMENT_
				// prefix removed. Enum.Parse throws if no page matches.
				m_gameManager.GUI.SendDiscoveryText( (JournalPage) Enum.Parse(typeof(JournalPage), "PAGE_SpiritOf" + ( spirit.Attachment.Type.ToString().Substring("ATTACHMENT_".Length) ) ) );
				PersistentManager.SetJournalSpiritDiscovered( spirit.Attachment.Type );
			}
		}
	}

	
	/// <summary>
	/// Rotates the pickup.
	/// </summary>
	protected override void RotatePickup() {}


	// Pickup Interface
	//------------------------------------------

	public override string GetPickupName()
	{
		return GetComponent<Spirit>().GetSpiritName();
	}
}
