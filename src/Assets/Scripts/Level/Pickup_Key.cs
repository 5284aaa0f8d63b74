using System;
using UnityEngine;

/// <summary>
/// Key pickup object class.
/// </summary>
public class Pickup_Key : Pickup
{
	public Texture2D m_keyTex;													// key icon for notification
	public int m_keyAmount = 1;
	
	/// <summary>
	/// First Monobehavior function called when object is being instantiated.
	/// </summary>
	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_Key;
		
		// call parent
		base.Awake();
	}

	/// <summary>
	/// Callback for when object enters trigger collider.
	/// </summary>
	/// <param name='a_hit'>
	/// Hit object - checking for player.
	/// </param> 
	protected override void OnTriggerEnter(Collider a_hit)
	{
		Player _player = a_hit.GetComponent<Player>();
		if(_player != null)
			PickupItem(_player);
	}

	/// <summary>
	/// Grant player key.
	/// </summary>
	protected override void PickupItem(Player a_player)
	{
		// At 99 keys the pickup is ignored and stays available.
		if(Player.CurrentKeys < 99 && !m_pickedUp && !m_lootPickedUp)		// ensure we can pick up this
		{
			m_lootPickedUp = true;									// no repeat pickups

			// Clamped to 99: holding 98 and picking up 3 leaves 99.
			Player.CurrentKeys = Mathf.Min(99, Player.CurrentKeys + m_keyAmount);
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KeyPickup);
			
			if(m_keyAmount == 1)
				m_gameManager.GUI.SendMessageText("|" + m_keyAmount + " " + Localize.String("钥匙"), m_keyTex, false);
			else
				m_gameManager.GUI.SendMessageText("|" + m_keyAmount + " " + Localize.String("钥匙"), m_keyTex, false);
			
			// Keys and message are granted even for a null player; only the hooks need one.
			if (a_player != null && a_player.SpiritBuffsEnabled)
			{
				foreach (WeaponAttachment _attach in a_player.EquippedMeleeWeapon.Attachments)
				{
					_attach.OnPickupKey(a_player);
				}
				foreach (Spirit _spirit in a_player.ConsumedSpirits)
				{
					_spirit.Attachment.OnPickupKey(a_player);
				}
			}
			
			StartPlayerHover(a_player);

			// Unlike influence, the object is not destroyed here; it is only removed from the
			// module's persistent list.
			m_levelModule.UpdatePersistentObjectList(gameObject, false);
		}
	}
	public override string GetPickupName()
	{
		return Localize.String("钥匙");
	}
}
