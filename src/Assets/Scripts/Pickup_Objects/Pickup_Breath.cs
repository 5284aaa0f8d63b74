/*
 * Turns a breath pickup into an equipped breath. Awake builds the Breath object from the enum,
 * touching shows its icon and name, and pressing melee while inside the trigger equips it and
 * marks its journal page discovered. The same enum-text naming convention is used twice: once for
 * the class and once for the journal page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Pickup: Breath
/// </summary>
public class Pickup_Breath : Pickup
{
	public Breath.BreathType m_breathType;
	private Breath m_breath;


	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_Breath;
		base.Awake();

		// Create Breath From Breath Type
		try
		{
			// The class is found by name, so BREATH_<Name> becomes BreathOf<Name>. If no such
			// class exists, GetType returns null and CreateInstance throws into the catch. A name
			// shorter than the prefix makes Substring throw and also lands there.
			Type breathType = System.Type.GetType( "BreathOf" + ( m_breathType.ToString().Substring("BREATH_".Length) ) );
			m_breath = ( Breath )Activator.CreateInstance( breathType );
		}
		catch
		{
			m_breath = null;
			Debug.LogError( "Attempting To Create A Breath In Pickup_Breath That Does Not Exist, Destroying Pickup: " + m_breathType );
			// Destroy takes effect after the current frame, so the object lives on briefly with
			// m_breath set to null.
			Destroy(transform.root.gameObject);
		}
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
			List< Texture2D > guiText = new List< Texture2D >();
			guiText.Add( m_breath.GetIcon() );
			guiText.Add( null );
			m_gameManager.GUI.SendMessageText( "||" + m_breath.GetName(), guiText, false );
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
		
		// The first player in the trigger list who presses melee while the game is active takes
		// the breath. The break stops a second player from taking it in the same frame.
		for ( int i = 0; i < m_insidePickupTrigger.Count; ++i )
		{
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
			a_player.EquipBreath( gameObject, m_breath );
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BreathPickup );
			m_gameManager.GUI.SendMessageText( m_breath.GetShortDescription(), false );

			if ( !PersistentManager.GetJournalBreathDiscovered( m_breath.Type ) )
			{
				// The page name follows the same convention as the class, PAGE_BreathOf<Name>.
				// Enum.Parse throws if no such page exists.
				m_gameManager.GUI.SendDiscoveryText( (JournalPage) Enum.Parse(typeof(JournalPage), "PAGE_BreathOf" + ( m_breath.Type.ToString().Substring("BREATH_".Length) ) ) );
				PersistentManager.SetJournalBreathDiscovered( m_breath.Type );
			}
		}
	}


	// Pickup Interface
	//------------------------------------------

	public override string GetPickupName()
	{
		return m_breath.GetName();
	}
}
