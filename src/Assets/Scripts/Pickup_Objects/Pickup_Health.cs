/*
 * Heals a player who touches the heart, with two alternate outcomes. On the first non-sale contact
 * the heart may be swapped for an armored heart of matching size, and for a Gilgamesh player it
 * may crumble instead of healing. The heal amount is set in Awake from the inspector value and the
 * astral boss, then passed through the player's aspects, shown as icons and applied. A crumbling
 * heart dissolves its material in LateUpdate and destroys itself once its particles have run out.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Pickup: Full Heal
/// </summary>
public class Pickup_Health : Pickup
{
	public int m_healthGain = 0;
	public Texture2D m_quarterTex;
	public Texture2D m_halfTex;
	public Texture2D m_threeQuarterTex;
	public Texture2D m_wholeTex;
	
	private bool m_isCrumbling = false;
	private float m_crumbleTime = 0.0f;
	private float m_crumbleTimer = 0.0f;
	private Material m_material = null;
	private GameObject m_crumbleEffect = null;

	private bool m_hasGranBwaPlayed = false;
	private bool m_checkedToTurnArmored = false;
	
	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_Health;
		base.Awake();

		m_isCrumbling = false;
		m_crumbleTimer = 0.0f;
		m_material = GetComponent<Renderer>().material;
		m_hasGranBwaPlayed = false;
		m_checkedToTurnArmored = false;

		if( StoryManager.GetAstralBoss() == BossType.BOSS_Memnon )
		{
			m_healthGain += 25;
		}
		if( StoryManager.GetAstralBoss() == BossType.BOSS_Chulainn )
		{
			// Chulainn removes a quarter heart but never goes below 25: 50 becomes 25, and 25
			// stays 25.
			m_healthGain = Mathf.Max( 25, m_healthGain - 25 );
		}
	}
	
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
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
				// The armored roll happens only once per heart. Later contacts go straight to
				// PickupItem, so walking in and out again cannot reroll the conversion.
				if ( m_checkedToTurnArmored == false )
				{
					m_checkedToTurnArmored = true;
					float chanceToTurnArmored = 0.0f;
					if ( player.SpiritBuffsEnabled )
					{
						foreach ( WeaponAttachment attachment in player.EquippedMeleeWeapon.Attachments )
						{
							chanceToTurnArmored += attachment.ChanceToTurnArmored();
						}

						foreach ( Spirit spirit in player.ConsumedSpirits )
						{
							chanceToTurnArmored += spirit.Attachment.ChanceToTurnArmored();
						}
					}

					// Random.Range starts at 0.0001, so a total chance of 0 never converts, while
					// a total of 1 or more always converts as long as armor is below max. The
					// armored heart's size follows m_healthGain: 25 gives a quarter, 50 a half,
					// and any other value a full heart.
					if ( player.CurrentArmorHealth < player.GetTotalMaxHealth() && (Random.Range(0.0001f, 1.0f) <= chanceToTurnArmored) )
					{
						if ( m_healthGain == 25 )
						{
							LootManager.GetQuarterArmoredHeart( transform.position, false, false );
						}
						else if ( m_healthGain == 50 )
						{
							LootManager.GetHalfArmoredHeart( transform.position, false, false );
						}
						else
						{
							LootManager.GetFullArmoredHeart( transform.position, false, false );
						}
						m_levelModule.UpdatePersistentObjectList(gameObject, false);
						Destroy( gameObject );
					}
					else
					{
						PickupItem( player );
					}
				}
				else
				{
					PickupItem( player );
				}
			}
		}
	}
	
	
	/// <summary>
	/// Pickups the item.
	/// </summary>
	/// <param name="a_player">A_player.</param>
	protected override void PickupItem( Player a_player )
	{
		if ( a_player.CurrentHealth < a_player.GetTotalMaxHealth() && !m_isCrumbling && !m_pickedUp 
		    && !m_lootPickedUp )
		{
			// This flag is set before the Gilgamesh roll, so a heart that crumbles is also spent
			// and cannot be touched again for a retry.
			m_lootPickedUp = true;
			float spawnHealthChance = 0.0f;
			if ( a_player as Gilgamesh )
			{
				spawnHealthChance = Random.Range( 0.0f, 1.0f );
			}

			// Other players keep a chance of 0 and always heal. Gilgamesh heals when the roll is
			// at most 0.7, roughly 70% of the time, and otherwise sets off the crumble branch.
			if ( spawnHealthChance <= 0.7f )
			{
				m_pickedUp = true;

				int healthModifier = m_healthGain;
				for ( int i = 0; i < a_player.PlayerAspectSlots; ++i )
				{
					if ( a_player.PlayerAspects[i] != null && a_player.PlayerAspects[i].OnHealthPickup( transform.root.position, m_healthGain, ref healthModifier ) )
					{
						break;
					}
				}

				// The sound is chosen from healthModifier, since the aspects may have changed the
				// amount.
				if ( healthModifier < 100 )
				{
					SoundManager.PlayOneShotAudioClip( SoundType.SOUND_HalfHealthPickup );
				}
				else
				{
					SoundManager.PlayOneShotAudioClip( SoundType.SOUND_WholeHealthPickup );
				}

				List<Texture2D> guiText = new List<Texture2D>( 4 );
				string wSpacing = string.Empty;
				
				// The icon layout matches the armor pickup: one whole icon per 100, one partial
				// icon for 25, 50 or 75, then a trailing null, with one '|' per entry.
				for ( int i = 0; i < ( healthModifier / 100 ); ++i )
				{
					guiText.Add ( m_wholeTex );
					wSpacing += "|";
				}
				switch( healthModifier % 100 )
				{
				case 25:
					guiText.Add ( m_quarterTex );
					wSpacing += "|";
					break;
				case 50:
					guiText.Add ( m_halfTex );
					wSpacing += "|";
					break;
				case 75:
					guiText.Add ( m_threeQuarterTex );
					wSpacing += "|";
					break;
				default:
					break;
				}
				
				guiText.Add ( null );
				wSpacing += "|";
				m_gameManager.GUI.SendMessageText( wSpacing + Localize.String( "生命值" ), guiText, false );
				guiText.Clear();
				guiText = null;
				
				a_player.AdjustHealth( healthModifier );
				m_levelModule.UpdatePersistentObjectList(gameObject, false);
				StartPlayerHover( a_player );

				if ( a_player.m_isHealthCritical && 
				    a_player.CurrentHealth >= (a_player.MaxHealth / 6) )
				{
					a_player.m_isHealthCritical = false;
				}
			}
			else
			{
				tag = "CleanUp";
				
				m_crumbleEffect = ParticleManager.SpawnHeartDissolveParticle( transform.position );
				m_crumbleEffect.transform.parent = transform;
				
				m_crumbleTime = 0.0f;
				m_gameManager.GUI.SendMessageText( "一切化为乌有…", false );
				foreach( ParticleSystem system in m_crumbleEffect.GetComponentsInChildren<ParticleSystem>() )
				{
					// The crumble lasts as long as the longest child particle system, measured as
					// duration plus start lifetime.
					if ( ( system.duration + system.startLifetime ) > m_crumbleTime )
					{
						m_crumbleTime = system.duration + system.startLifetime;
					}
				}
				SoundManager.PlayOneShotAudioClip( SoundType.SOUND_HealthCrumble );
				
				m_levelModule.UpdatePersistentObjectList(gameObject, false);
				StartPlayerHover( a_player );
				
				m_isCrumbling = true;
			}
		}
	}
	
	
	/// <summary>
	/// Lates the update.
	/// </summary>
	protected override void LateUpdate ()
	{
		base.LateUpdate();
		
		if ( m_isCrumbling == true )
		{
			// Lerp clamps its factor to 0..1, so _Dissolve moves from 1 to -0.1 during the first
			// second and then holds. Destruction still waits for m_crumbleTime.
			m_material.SetFloat( "_Dissolve", Mathf.Lerp( 1.0f, -0.1f, m_crumbleTimer ) );
			m_crumbleTimer += Time.deltaTime;
			
			if ( m_crumbleTimer >= m_crumbleTime )
			{
				Destroy( gameObject );
			}
		}
	}
	
	
	/// <summary>
	/// Plays the gran bwa SFX.
	/// </summary>
	private void PlayGranBwaSFX()
	{
		if ( m_hasGranBwaPlayed == false )
		{
			SoundManager.PlayOneShotAudioClip( SoundType.SOUND_GranBwaBody );
			m_hasGranBwaPlayed = true;
		}
	}


	// Pickup Interface
	//------------------------------------------

	public override string GetPickupName()
	{
		// Only 50 uses the half-heart text; 25, 75 and 100 all report as a whole heart.
		if ( m_healthGain == 50 )
		{
			return Localize.String( "半颗心" );
		}

		return Localize.String( "整颗心" );
	}
}
