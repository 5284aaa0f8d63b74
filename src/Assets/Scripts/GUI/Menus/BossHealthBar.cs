/*
 * Runs the boss encounter HUD. Activate records one or two boss characters, lays out
 * screen-relative rectangles and starts the BossCinematic coroutine. That coroutine locks the game
 * in a transitioning state while letterbox bars and the boss name slide across the screen. Shortly
 * after Activate, ActivateBossBar sums the bosses' maximum health. UpdateBossBar recomputes
 * current health and, when it reaches zero, applies end-of-fight effects to players and hides the
 * boss HUD through the GUIManager. DrawBossBar belongs in an OnGUI pass and draws either the
 * cinematic overlay or the segmented bar. Initialize must run before Activate because it creates
 * the list and styles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossHealthBar : MonoBehaviour
{
	/// <summary>
	/// Letterbox bars move at this many pixels per second; the name text moves 10 times faster in
	/// its fast phases and 0.1 times as fast in its slow drift.
	/// </summary>
	private const float CINEMATIC_MOVE_SPEED = 250f;
	
	public Texture2D m_cinematicBorder;
	/// <summary>
	/// DrawBossBar reads indices 0 to 4 in turn: left cap, center, right cap, border and fill.
	/// </summary>
	public Texture2D[] m_healthBar;
	public Texture2D m_bossSkull;
	public Texture2D m_shield;
	public GUIStyle m_textStyle;
	
	private GUIStyle m_healthBarStyle;
	private GUIStyle m_cinematicStyle;
	
	private Rect m_centerBarRect;
	private Rect m_leftBarRect;
	private Rect m_rightBarRect;
	private float m_healthBarHeight;
	private float m_healthBarWidth;
	private float m_healthBarXStart;
	private float m_healthBarYStart;
	
	private GUIManager m_guiManager;
	private List<Character> m_bosses;
	private int m_currentHealth;
	private int m_totalHealth;
	
	private bool m_bossCinematicActive;
	/// <summary>
	/// Height of each letterbox bar, set to 15% of screen height by CalcPositions.
	/// </summary>
	private float m_cinemtaticSize;
	private Rect m_topCinematicRect;
	private Rect m_bottomCinematicRect;
	private string m_bossName;
	private Rect m_nameRect;
	/// <summary>
	/// Set by BossCallback; BossCinematic waits on it after asking the first boss to finish its
	/// cinematic.
	/// </summary>
	private bool m_receivedCallback;

	private bool m_shieldActive;

	// Use this for initialization
	public void Initialize(GUIManager a_manager)
	{
		m_guiManager = a_manager;
		
		m_bosses = new List<Character>();
		
		m_healthBarStyle = new GUIStyle();
		m_healthBarStyle.normal.background = m_healthBar[0];
		
		m_cinematicStyle = new GUIStyle();
		m_cinematicStyle.normal.background = m_cinematicBorder;

		m_shieldActive = false;
	}
	
	public void Activate(string a_bossName, 
						 Character a_boss,
						 Character a_secondBoss = null) 
	{
		m_bossName = a_bossName;
		
		m_bosses.Clear();
		m_bosses.Add(a_boss);
		
		if(a_secondBoss != null)
		{
			m_bosses.Add(a_secondBoss);	
		}
		
		// ActivateBossBar adds to this total rather than assigning it, so it must start at zero
		// for each fight.
		m_totalHealth = 0;
		CalcPositions();
		
		m_bossCinematicActive = true;
		
		// The total is summed on a 0.01-second Invoke, so it stays zero until then; only the
		// cinematic overlay is drawn in that window.
		Invoke("ActivateBossBar", 0.01f);
		StartCoroutine("BossCinematic");
	}
	
	/// <summary>
	/// Sizes are fractions of the current screen. On 1920x1080 the bar is 1248 wide, starts at x
	/// 336 and y 1026, and each letterbox is 162 tall.
	/// </summary>
	public void CalcPositions() 
	{
		m_healthBarHeight = 0.03f * Screen.height;
		m_healthBarWidth = 0.65f * Screen.width;
		m_healthBarXStart = 0.5f * (Screen.width - m_healthBarWidth);
		m_healthBarYStart = 0.95f * Screen.height;
		m_cinemtaticSize = 0.15f * Screen.height;
		
		// On 1920 wide, the center piece is 1248 - 192 = 1056 wide and each cap is 144, so the
		// three pieces span x 288 to 1632.
		float centerXSize = m_healthBarWidth - (0.1f * Screen.width);
		float sideSizeX = 0.075f * Screen.width;
		
		// These rows are 1.2 times the bar height and start 0.1 times higher, so they overhang the
		// border row equally above and below.
		m_centerBarRect = new Rect(0.5f * (Screen.width - centerXSize),
								  m_healthBarYStart - (0.1f * m_healthBarHeight),
								  centerXSize,
								  1.2f * m_healthBarHeight); 
		
		m_leftBarRect = new Rect(m_centerBarRect.xMin - sideSizeX,
								m_healthBarYStart - (0.1f * m_healthBarHeight),
								sideSizeX,
								1.2f * m_healthBarHeight); 
		
		m_rightBarRect = new Rect(m_centerBarRect.xMax,
								 m_healthBarYStart - (0.1f * m_healthBarHeight),
								 sideSizeX,
								 1.2f * m_healthBarHeight);
		
		// Both letterboxes start just outside the screen, one above the top and one below the
		// bottom.
		m_topCinematicRect = new Rect(0,
								      -m_cinemtaticSize,
								      Screen.width,
								      m_cinemtaticSize);
		
		m_bottomCinematicRect = new Rect(0,
								      Screen.height,
								      Screen.width,
								      m_cinemtaticSize);
		
		m_nameRect = new Rect(0,
							  0,
							  Screen.width,
							  m_cinemtaticSize);
	}
	
	public void UpdateBossBar()
	{
		m_currentHealth = 0;
		
		// Null entries are skipped and add nothing to the sum.
		for(int i = m_bosses.Count - 1; i >= 0; --i)
		{
			if(m_bosses[i] != null)
			{
				m_currentHealth += m_bosses[i].CurrentHealth;
			}
		}
		
		// The fight ends only when the summed health is exactly zero.
		if(m_currentHealth == 0)
		{
			bool unlockAchievement = false;
			
			if(m_guiManager.GameManager.ActivePlayers != null)
			{
				for(int i = 0; i < m_guiManager.GameManager.ActivePlayers.Length; ++i)
	   	        {
					if(m_guiManager.GameManager.ActivePlayers[i] != null && 
			           m_guiManager.GameManager.ActivePlayers[i].GetComponent<Character>() != null)
					{
						Character theCharacter = m_guiManager.GameManager.ActivePlayers[i].GetComponent<Character>();
						
						if (theCharacter is Theseus)
						{
							theCharacter.AdjustHealth(400);
							SoundManager.PlayOneShotAudioClip(SoundType.SOUND_WholeHealthPickup);
						}
						
						// MaxHealth / 100 is integer division. With an astral boss of
						// BOSS_Theseus, MaxHealth 1350 gives 13, under 14, so a max-health boost
						// is applied; Hanuman needs a result under 7, so 1350 gives none.
						if(StoryManager.GetAstralBoss() == BossType.BOSS_Theseus &&
						   theCharacter.MaxHealth / 100 < 14) 
						{
							if(!(theCharacter is Hanuman))
							{
								theCharacter.ConsumeStatBoost(StatBoost.BoostType.BOOST_MaxHealth, 1);
							}
							else 
							{
								if(theCharacter.MaxHealth / 100 < 7)
								{
									theCharacter.ConsumeStatBoost(StatBoost.BoostType.BOOST_MaxHealth, 1);
								}
							}
						}
						
						if(theCharacter.SpiritBuffsEnabled)
						{
							foreach (WeaponAttachment attachment in theCharacter.EquippedMeleeWeapon.Attachments)
							{
								attachment.OnBossClear(theCharacter);
							}
							
							foreach (Spirit spirit in theCharacter.ConsumedSpirits)
							{
								spirit.Attachment.OnBossClear(theCharacter);
							}
						}
						
						// One player whose health plus armor equals exactly 25 is enough to unlock
						// the achievement.
						if(theCharacter.CurrentHealth + theCharacter.CurrentArmorHealth == 25)
						{
							unlockAchievement = true;
						}
					}
	   	        }
			}
			
			if(unlockAchievement)
			{
				Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_KILL_BOSS_WITH_QUARTER_HEART);
			}
			
			m_guiManager.DeactivateBossHUD();
		}
	}
	
	public void DrawBossBar()
	{
		// While the cinematic runs, only the letterbox and name are drawn. The bar appears once
		// BossCinematic clears the flag.
		if(!m_bossCinematicActive)
		{
			// A single style is reused, with its background swapped before each label. Later
			// labels draw over earlier ones: pieces, border, fill, skull, then shield.
			m_healthBarStyle.normal.background = m_healthBar[0];
			GUI.Label(m_leftBarRect, string.Empty, m_healthBarStyle); 
			m_healthBarStyle.normal.background = m_healthBar[1];
			GUI.Label(m_centerBarRect, string.Empty, m_healthBarStyle); 
			m_healthBarStyle.normal.background = m_healthBar[2];
			GUI.Label(m_rightBarRect, string.Empty, m_healthBarStyle); 
			
			// UI Border Around the Health Bar
			m_healthBarStyle.normal.background = m_healthBar[3];
			GUI.Label(new Rect(m_healthBarXStart,
					       m_healthBarYStart,
					       m_healthBarWidth,
					       m_healthBarHeight), string.Empty, m_healthBarStyle); 
			
	       	// Health Left
			float healthWidth = (float)m_currentHealth / (float)m_totalHealth * m_healthBarWidth;
			// The fill width is the health fraction of the bar width; 600 of 1200 health on a
			// 1248-wide bar gives 624. The group clips a full-width label, so the texture is
			// cropped rather than squashed.
			GUI.BeginGroup(new Rect(m_healthBarXStart,
					       m_healthBarYStart,
					       healthWidth,
					       m_healthBarHeight));
			m_healthBarStyle.normal.background = m_healthBar[4];
			GUI.Label(new Rect(0,
					       0,
					       m_healthBarWidth,
					       m_healthBarHeight), string.Empty, m_healthBarStyle); 
			GUI.EndGroup();
			
			m_healthBarStyle.normal.background = m_bossSkull;
			GUI.Label(new Rect(m_healthBarXStart - 0.045f * Screen.width, 
						   m_healthBarYStart - 0.0165f * Screen.height,
						   0.065f * Screen.width,
						   0.065f * Screen.height), string.Empty, m_healthBarStyle); 

			if(m_shieldActive)
			{
				m_healthBarStyle.normal.background = m_shield;
				GUI.Label(new Rect(m_healthBarXStart - 0.05f * Screen.width, 
							   m_healthBarYStart - 0.0475f * Screen.height,
							   0.075f * Screen.width,
							   0.115f * Screen.height), string.Empty, m_healthBarStyle);
			}
		}
		else 
		{
			GUI.Label(m_topCinematicRect, string.Empty, m_cinematicStyle); 
			GUI.Label(m_bottomCinematicRect, string.Empty, m_cinematicStyle); 
			GUI.Label(m_nameRect, m_bossName, m_textStyle);
		}
	}
	
	private void ActivateBossBar() 
	{
		// Adds each non-null boss's GetTotalMaxHealth, then flags the boss bar active on the
		// manager.
		for(int i = m_bosses.Count - 1; i >= 0; --i)
		{
			if(m_bosses[i] != null)
			{
				m_totalHealth += m_bosses[i].GetTotalMaxHealth();
			}
		}
		
		m_guiManager.ActiveBossBar = true;
	}
	
	IEnumerator BossCinematic()
	{
		SoundManager.StopBGMAudio();
		m_guiManager.GameManager.State = GameManager.GameState.STATE_Transitioning;
		m_guiManager.GameManager.GameStateIsLocked = true;
		m_receivedCallback = false;
		
		// The player HUD stays visible in levels whose name contains "BattleRoom".
		if(!Application.loadedLevelName.Contains("BattleRoom"))
		{
			m_guiManager.ActivePlayerHUD = false;
		}
		
		// The same minimap reference is kept so it can be re-enabled after the cinematic.
		GameObject _minimapCam = GameObject.FindGameObjectWithTag("MinimapCamera");
		if(_minimapCam != null && _minimapCam.GetComponent<MinimapManager>() != null)
		{
			_minimapCam.GetComponent<MinimapManager>().enabled = false;
		}
		
		// Positions are reset so each run starts from off screen.
		m_topCinematicRect.y = -m_cinemtaticSize;
		m_bottomCinematicRect.y = Screen.height;
		m_nameRect.x = Screen.width;

		// Bars slide inward and snap to their final spots on overshoot. A 162-pixel bar at 250
		// px/s takes about 0.65 s.
		while(m_topCinematicRect.y < 0)
		{
			m_topCinematicRect.y += CINEMATIC_MOVE_SPEED * Time.deltaTime;
			m_bottomCinematicRect.y -= CINEMATIC_MOVE_SPEED * Time.deltaTime;

			if(m_topCinematicRect.y > 0)
			{
				m_topCinematicRect.y = 0;
				m_bottomCinematicRect.y = Screen.height - m_cinemtaticSize;
			}

			yield return null;
		}

		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(70);
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_CinematicWooshIn);
		// The name enters from the right edge at 2500 px/s until it is within 2.5% of the screen
		// width. It then drifts at 25 px/s to -2.5%, which takes about 3.8 s on 1920 wide, and
		// finally exits left at the fast speed.
		while(m_nameRect.x > 0.025f * Screen.width)
		{
			m_nameRect.x -= CINEMATIC_MOVE_SPEED * Time.deltaTime * 10;
			
			if(m_nameRect.x < 0)
			{
				m_nameRect.x = 0;
			}
			
			yield return null;
		}
		
		while(m_nameRect.x > -(0.025f * Screen.width))
		{
			m_nameRect.x -= CINEMATIC_MOVE_SPEED * Time.deltaTime * 0.1f;
			
			yield return null;
		}
		
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_CinematicWooshOut);
		while(m_nameRect.x >= -Screen.width)
		{
			m_nameRect.x -= CINEMATIC_MOVE_SPEED * Time.deltaTime * 10;
			
			yield return null;
		}

		// Only the first boss is asked for a callback. With no first boss, the wait is skipped.
		if(m_bosses.Count > 0 && m_bosses[0] != null)
		{
			m_bosses[0].CinematicDoneMessage(BossCallback);
			
			while(!m_receivedCallback)
			{
				yield return null;
			}
		}
		
		Camera.main.GetComponent<CameraFollow>().RemoveTargetCharacter(); // In case we still need to follow npcs in a cinematic

		// The game is unlocked before the bars slide out, so play resumes while they leave.
		m_guiManager.GameManager.GameStateIsLocked = false;
		m_guiManager.GameManager.State = GameManager.GameState.STATE_Active;
		
		while(m_bottomCinematicRect.y <= Screen.height)
		{
			m_topCinematicRect.y -= CINEMATIC_MOVE_SPEED * Time.deltaTime;
			m_bottomCinematicRect.y += CINEMATIC_MOVE_SPEED * Time.deltaTime;
			
			yield return null;
		}
		
		if(!Application.loadedLevelName.Contains("BattleRoom"))
		{
			m_guiManager.ActivePlayerHUD = true;
		}
		
		if(_minimapCam != null && _minimapCam.GetComponent<MinimapManager>() != null)
		{
			_minimapCam.GetComponent<MinimapManager>().enabled = true;
		}
		
		// Clearing this switches DrawBossBar from the overlay to the health bar.
		m_bossCinematicActive = false;
		
		// Themes not listed here leave background music stopped.
		switch (m_guiManager.GameManager.Level.LevelTheme)
		{
			case LevelManager.LevelType.LEVEL_Spring:
			{
				SoundManager.PlayBGMAudio(SoundType.SOUND_SpringBoss, true, false);
				break;
			}
			case LevelManager.LevelType.LEVEL_Summer:
			{
				SoundManager.PlayBGMAudio(SoundType.SOUND_SummerBoss, true, false);
				break;
			}
			case LevelManager.LevelType.LEVEL_Fall:
			{
				SoundManager.PlayBGMAudio(SoundType.SOUND_FallBoss, true, false);
				break;
			}
			case LevelManager.LevelType.LEVEL_Winter:
			{
				SoundManager.PlayBGMAudio(SoundType.SOUND_WinterBoss, true, false);
				break;
			}
			case LevelManager.LevelType.LEVEL_Astral:
			{
				SoundManager.PlayBGMAudio(SoundType.SOUND_AstralBoss, true, false);
				break;
			}
		}
	}
	
	private void BossCallback()
	{
		m_receivedCallback = true;
	}
	
	/// <summary>
	/// Gets or sets whether the shield is active.
	/// </summary>
	public bool ShieldActive 
	{
		get { return m_shieldActive; } 
		set { m_shieldActive = value; } 
	}
}
