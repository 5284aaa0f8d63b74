/*
 * Applies a permanent stat boost on contact, with per-type limits checked in OnTriggerEnter before
 * PickupItem runs. PickupItem either consumes the boost and notifies the equipped melee weapon's
 * attachments and the consumed spirits, or, for a Midas player, may turn it into one influence
 * point instead. The boost type left after that choice drives the message, icon and particles. In
 * both cases the object is then recorded in the level's persistent list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pickup: Stat Boost
/// </summary>
public class Pickup_StatBoost : Pickup
{
	public StatBoost.BoostType m_boostType;
	/// <summary>
	/// This multiplies the amount shown in the message: max mana shows ten per unit, while melee,
	/// spell and stagger power show five per unit. For example, 2 on a mana boost shows +20.
	/// </summary>
	public int m_boostAmount = 1;
	
	public Texture2D m_maxHealthTex;
	public Texture2D m_meleeDamageTex;
	public Texture2D m_meleeStaggerTex;
	public Texture2D m_maxManaTex;
	public Texture2D m_spellDamageTex;


	protected override void Awake()
	{
		m_pickupType = PickupType.PICKUP_StatBoost;
		base.Awake();
	}
	
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="a_hit">collider that we hit</param>
	protected override void OnTriggerEnter( Collider a_hit )
	{
		Player player = a_hit.GetComponent< Player >();
		if ( player != null )
		{
			switch ( m_boostType )
			{
			case StatBoost.BoostType.BOOST_MaxHealth:
				// The health gate checks current health, not max health. Hanuman accepts the
				// pickup below 700 and every other player below 1400; a player at or above the
				// limit leaves the pickup in place.
				if ( ( player as Hanuman ) != null && player.CurrentHealth < 700 )
				{
					PickupItem( player );
				}
				else if ( ( player as Hanuman ) == null && player.CurrentHealth < 1400 )
				{
					PickupItem( player );
				}
				break;

			case StatBoost.BoostType.BOOST_MaxMana:
				PickupItem( player );
				break;

			case StatBoost.BoostType.BOOST_MeleePower:
				// Melee, spell and stagger power each stop being picked up once their total
				// reaches 20.
				if ( player.GetTotalMeleePowerStat() < 20 )
				{
					PickupItem( player );
				}
				break;

			case StatBoost.BoostType.BOOST_SpellPower:
				if ( player.GetTotalSpellPowerStat() < 20 )
				{
					PickupItem( player );
				}
				break;

			case StatBoost.BoostType.BOOST_Stagger:
				if ( player.GetTotalStaggerPowerStat() < 20 )
				{
					PickupItem( player );
				}
				break;

			case StatBoost.BoostType.BOOST_Milk:
				PickupItem( player );
				break;

			// Other types, such as melee speed or mana regen, are not picked up by contact here.
			default:
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Pickups the item.
	/// </summary>
	protected override void PickupItem( Player a_player )
	{
		// m_lootPickedUp guards the whole body, so base.PickupItem and the golden roll run at most
		// once per pickup.
		if ( a_player != null && !m_lootPickedUp )
		{
			base.PickupItem( a_player );
			m_lootPickedUp = true;

			float chanceToBecomeGolden = 0.0f;
			// The 'as' test also matches subclasses of Midas; every other player skips the roll.
			if ( ( a_player as Midas ) != null )
			{
				chanceToBecomeGolden = Random.Range( 0.0f, 1.0f );
			}
			
			if ( !m_pickedUp )
			{
				m_pickedUp = true;

				// Milk is never turned golden. For Midas, a roll below 0.5 consumes the boost and
				// anything else becomes influence. Other players keep 0 and always consume.
				if ( m_boostType == StatBoost.BoostType.BOOST_Milk || chanceToBecomeGolden < 0.5f )
				{
					a_player.ConsumeStatBoost( m_boostType, m_boostAmount );

					// Attachments and spirits are notified only after ConsumeStatBoost has applied
					// the stat.
					if ( a_player.SpiritBuffsEnabled )
					{
						foreach ( WeaponAttachment attachment in a_player.EquippedMeleeWeapon.Attachments )
						{
							attachment.OnPickupStatBoost( a_player );
						}

						foreach ( Spirit spirit in a_player.ConsumedSpirits )
						{
							spirit.Attachment.OnPickupStatBoost( a_player );
						}
					}

					if ( m_boostType == StatBoost.BoostType.BOOST_Milk )
					{
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_StatPickup );
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossAlchDrink, 0.3f );
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossAlchDrink, 0.8f );
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_BossAlchDrink, 1.3f );
					}
					else if ( m_boostType == StatBoost.BoostType.BOOST_MaxHealth )
					{
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_StatPickup );
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_WholeHealthPickup, 0.3f );
					}
					else if ( m_boostType == StatBoost.BoostType.BOOST_MaxMana || m_boostType == StatBoost.BoostType.BOOST_SpellPower )
					{
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_HachimanSpellUp );
					}
					else if ( m_boostType == StatBoost.BoostType.BOOST_MeleePower || m_boostType == StatBoost.BoostType.BOOST_Stagger )
					{
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_HachimanMeleeUp );
					}
					else
					{
						SoundManager.PlayOneShotAudioClip( SoundType.SOUND_StatPickup );
					}
				}
				// Midas may change his pickup into a golden influence.
				else
				{
					// Setting BOOST_None sends the message switch below to the golden text.
					// Influence rises by one and is capped at 999.
					m_boostType = StatBoost.BoostType.BOOST_None;
					Player.CurrentInfluence = Mathf.Min( 999, Player.CurrentInfluence + 1 );

					m_dissolveItem = true;
					renderer.material.SetColor( "_Color", new Color( 1.0f, 0.84f, 0.0f ) );
					renderer.material.SetColor( "_PrimaryColor", Color.white );
					renderer.material.SetColor( "_SecondColor", Color.white );
					SoundManager.PlayOneShotAudioClip( SoundType.SOUND_GoldenStat );
					ParticleManager.SpawnMidasGoldTouch( transform.position );
				}
				
				// Draw GUI UpdateText
				List<Texture2D> guiText = new List<Texture2D>( 2 );
				
				// The '||' prefix matches the two entries added to guiText, the icon and the
				// trailing null. Types with no icon send plain text instead.
				switch ( m_boostType )
				{
				case StatBoost.BoostType.BOOST_MaxHealth:
					guiText.Add( m_maxHealthTex );
					guiText.Add( null );
					// Max health shows its item text with no amount, unlike mana and the power
					// stats.
					m_gameManager.GUI.SendMessageText( "||" + StatBoost_Health.GetItemText(), guiText, false );
					ParticleManager.SpawnMeleePowerStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_MaxMana:
					guiText.Add( m_maxManaTex );
					guiText.Add( null );
					m_gameManager.GUI.SendMessageText( "||+" + ( m_boostAmount * 10 ) + StatBoost_Mana.GetItemText(), guiText, false );
					ParticleManager.SpawnManaStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_MeleePower:
					guiText.Add( m_meleeDamageTex );
					guiText.Add( null );
					m_gameManager.GUI.SendMessageText( "||+" + ( m_boostAmount * 5 ) + StatBoost_MeleePower.GetItemText(), guiText, false );
					ParticleManager.SpawnMeleePowerStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_MeleeSpeed:
					m_gameManager.GUI.SendMessageText( StatBoost_MeleeSpeed.GetItemText(), false );
					ParticleManager.SpawnMeleePowerStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_SpellPower:
					guiText.Add( m_spellDamageTex );
					guiText.Add( null );
					m_gameManager.GUI.SendMessageText( "||+" + ( m_boostAmount * 5 ) + StatBoost_SpellPower.GetItemText(), guiText, false );
					ParticleManager.SpawnManaStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_SpellSpeed:
					m_gameManager.GUI.SendMessageText( StatBoost_SpellSpeed.GetItemText(), false );
					ParticleManager.SpawnManaStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_SpellLifetime:
					m_gameManager.GUI.SendMessageText( StatBoost_SpellLifetime.GetItemText(), false );
					ParticleManager.SpawnManaStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_KnockbackForce:
					m_gameManager.GUI.SendMessageText( StatBoost_KnockbackForce.GetItemText(), false );
					ParticleManager.SpawnMeleePowerStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_ManaRegen:
					m_gameManager.GUI.SendMessageText( StatBoost_ManaRegen.GetItemText(), false );
					ParticleManager.SpawnManaStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_Stagger:
					guiText.Add( m_meleeStaggerTex );
					guiText.Add( null );
					m_gameManager.GUI.SendMessageText( "||+" + ( m_boostAmount * 5 ) + StatBoost_StaggerDamage.GetItemText(), guiText, false );
					ParticleManager.SpawnMeleePowerStatUp( transform.position );
					break;

				case StatBoost.BoostType.BOOST_Milk:
					m_gameManager.GUI.SendMessageText( StatBoost_Milk.GetItemText(), false );
					ParticleManager.SpawnMeleePowerStatUp( transform.position );
					ParticleManager.SpawnManaStatUp( transform.position );
					break;

				// Golden Midas Influence
				case StatBoost.BoostType.BOOST_None:
					m_gameManager.GUI.SendMessageText( Localize.String( "你触摸的一切皆变为黄金…" ), false );
					break;

				default:
					break;
				}
				guiText.Clear();
				guiText = null;
				
				// Both outcomes reach this point, so a golden-touched boost is recorded as spent
				// just like a consumed one.
				m_levelModule.UpdatePersistentObjectList(gameObject, false);
				StartPlayerHover( a_player );
			}
		}
	}
}
