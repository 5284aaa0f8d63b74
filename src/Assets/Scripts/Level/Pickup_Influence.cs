using System;
using UnityEngine;

/// <summary>
/// Influence pickup object class.
/// </summary>
public class Pickup_Influence : Pickup 
{
	public int m_influenceAmount;														// How much influence are we giving
	public Texture2D m_influenceTex;													// influence icon for notification
	
	/// <summary>
	/// First Monobehavior function called when object is being instantiated.
	/// </summary>
	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_Influence;
		
		// call parent
		base.Awake();
	}
	
	protected override void Start()
	{
		base.Start();
		
		if (StoryManager.GetAstralBoss() == BossType.BOSS_Midas)
		{
			// Halves with truncation but never below 1: 5 gives 2, 1 gives 1.
			m_influenceAmount = Mathf.Max(1, (int)((float)m_influenceAmount / 2f));
		}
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

	protected override void PickupItem(Player a_player)
	{
		// At the 999 cap the pickup is ignored and the object stays in the level.
		if (a_player != null && Player.CurrentInfluence < 999 && !m_lootPickedUp)
		{
			m_lootPickedUp = true; // no repeat pickups
			
			SoundManager.PlayOneShotAudioClip(SoundType.SOUND_InfluencePickup);
			
			if (a_player.SpiritBuffsEnabled)
			{
				foreach (WeaponAttachment _attach in a_player.EquippedMeleeWeapon.Attachments)
				{
					// Attachments and spirits may change the amount through ref; the changed value
					// stays in the field and is what gets doubled below.
					_attach.OnInfluencePickup(ref m_influenceAmount);
				}
				foreach (Spirit _spirit in a_player.ConsumedSpirits)
				{
					_spirit.Attachment.OnInfluencePickup(ref m_influenceAmount);
				}
			}
			
			if(a_player as Midas)			// midas is actually evil
			{
				// Only the gain up to the cap is recorded: at 995 influence a doubled 10 records
				// 4, while the message and lifetime total still use 10.
				GameStats.SetInfluenceGained(Mathf.Min(m_influenceAmount * 2, 999 - Player.CurrentInfluence));
				Player.CurrentInfluence = Mathf.Min(999, Player.CurrentInfluence + m_influenceAmount * 2);
				m_gameManager.GUI.SendMessageText("|" + (m_influenceAmount * 2) + "  " + Localize.String("星币"), m_influenceTex, false);
				PersistentManager.SetTotalInfluenceCount(m_influenceAmount * 2);
			}
			else
			{
				GameStats.SetInfluenceGained(Mathf.Min(m_influenceAmount, 999 - Player.CurrentInfluence));
				Player.CurrentInfluence = Mathf.Min(999, Player.CurrentInfluence + m_influenceAmount);
				m_gameManager.GUI.SendMessageText("|" + m_influenceAmount + "  " + Localize.String("星币"), m_influenceTex, false);
				PersistentManager.SetTotalInfluenceCount(m_influenceAmount);
			}
			
			if(Player.CurrentInfluence == 999)
				Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_999_INFLUENCE);
			
			m_levelModule.UpdatePersistentObjectList(gameObject, false);
			Destroy(gameObject);
		}
	}

	protected override void RotatePickup()
	{
		// Don't spin
	}
}
