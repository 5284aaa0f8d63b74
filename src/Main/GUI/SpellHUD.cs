/*
 * Shows a modal panel that compares the player's equipped spell with a spell from a pickup and
 * asks whether to swap. ActivateHUD stores the player, pickup and new spell and caches both icons.
 * Each frame, UpdateHUD reads controller input to move a Yes/No cursor and commit it, while
 * DrawSpellHUD draws both spells side by side, tints the new spell's stats against the old ones,
 * and handles mouse clicks and hover for keyboard players. Every choice calls ChooseSpell on the
 * pickup and then DeactivateHUD, which clears the session references and tells the GUIManager to
 * close the HUD. Initialize must run before drawing, and ActivateHUD must run before UpdateHUD or
 * DrawSpellHUD, because both read m_player.EquippedSpell without a null check.
 */
using UnityEngine;

public class SpellHUD : MonoBehaviour
{
	public Texture2D m_border;
	public Texture2D m_backgroundTexture;
	/// <summary>
	/// One shared style that every text label reuses, so each label first sets the colour, size and
	/// alignment it needs. Whatever was set last carries into the next label and into the next
	/// frame.
	/// </summary>
	public GUIStyle m_textStyle;
	private GUIStyle m_backgroundStyle;
	private GUIStyle m_iconStyle;

	/// <summary>
	/// Only Yes and No are assigned in this class, and the cursor toggles between those two.
	/// </summary>
	enum SpellSelection
	{
		SELECTION_None,
		SELECTION_Yes,
		SELECTION_No,
		SELECTION_Max,
	}

	private GUIManager m_guiManager;
	private Player m_player;
	private Pickup_Spell m_pickup;
	private Spell m_newSpell;
	/// <summary>
	/// Which button is highlighted and what Accept commits. Every new prompt resets it to Yes.
	/// </summary>
	private SpellSelection m_selection;

	/// <summary>
	/// Fetched once in ActivateHUD and reused on every draw call.
	/// </summary>
	private Texture2D m_oldSpellIcon;
	private Texture2D m_newSpellIcon;
	
	/// <summary>
	/// Stores the manager before InitializeStyles runs, because that method reads the manager's
	/// background texture.
	/// </summary>
	public void Initialize(GUIManager a_manager)
	{
		// First do a refrence of the guimanager
		m_guiManager = a_manager;
		
		m_player = null;
		m_pickup = null;
		m_newSpell = null;
		m_selection = SpellSelection.SELECTION_Yes;

		InitializeStyles();
	}

	void InitializeStyles()
	{
		// The specific element for the HUD
		m_backgroundStyle = new GUIStyle();
		// DrawSpellHUD assigns this again on every call, because the same style is switched to
		// m_backgroundEquip for the two spell panels.
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;

		// Styling for the icon
		m_iconStyle = new GUIStyle();
	}
	
	/// <summary>
	/// Drops the references to the two runtime-created styles.
	/// </summary>
	void OnDestroy()
	{
		if(m_backgroundStyle != null)
		{
			m_backgroundStyle = null;
		}
		
		if(m_iconStyle != null)
		{
			m_iconStyle = null;
		}
	}

	/// <summary>
	/// Starts one prompt session. The player must have an EquippedSpell, because its icon is read
	/// here and its stats are read on every draw.
	/// </summary>
	public void ActivateHUD(Player a_player, Pickup_Spell a_pickup, Spell a_newSpell)
	{
		m_player = a_player;
		m_pickup = a_pickup;
		m_newSpell = a_newSpell;
		// Each prompt opens with the cursor on Yes, whatever was chosen last time.
		m_selection = SpellSelection.SELECTION_Yes;
		m_oldSpellIcon = m_player.EquippedSpell.GetSpellIcon();
		m_newSpellIcon = m_newSpell.GetSpellIcon();
	}

	/// <summary>
	/// References are cleared before the manager is told to close the HUD. After this, UpdateHUD
	/// and DrawSpellHUD must not run again until a new ActivateHUD. Every caller in this class
	/// passes false.
	/// </summary>
	void DeactivateHUD(bool a_conflicts)
	{
		m_player = null;
		m_pickup = null;
		m_newSpell = null;

		m_guiManager.DeactivateSpellHUD(a_conflicts);
	}

	/// <summary>
	/// Polls input once per frame. Right moves the cursor to No and left moves it to Yes. Each move
	/// only counts when the selection actually changes, so holding a direction ticks once.
	/// </summary>
	public void UpdateHUD()
	{
		// Update the selection
		if(InputManager.PressingRightRaw(m_player.ControllerType) && m_selection != SpellSelection.SELECTION_No)
		{
			// Play a ticking sound effect
			PlayClipTickSFX();

			m_selection = SpellSelection.SELECTION_No;
		}
		
		else if(InputManager.PressingLeftRaw(m_player.ControllerType) && m_selection != SpellSelection.SELECTION_Yes)
		{
			// Play a ticking sound effect
			PlayClipTickSFX();

			m_selection = SpellSelection.SELECTION_Yes;
		}

		// Accept is checked after the movement input, so a frame with both commits the selection
		// that was just changed.
		if(InputManager.PressingAccept(m_player.ControllerType))
		{
			if(m_selection == SpellSelection.SELECTION_Yes)
			{
				PlayClipConfirmSFX();

				// Yes equips the new spell and plays the confirm sound. The No branch declines
				// silently.
				m_pickup.ChooseSpell(true, m_player);
				DeactivateHUD(false);
			}

			else
			{
				m_pickup.ChooseSpell(false, m_player);
				DeactivateHUD(false);
			}
		}

		else if(InputManager.PressingCancel(m_player.ControllerType))
		{				
			// Cancel always declines, whichever button is highlighted.
			m_pickup.ChooseSpell(false, m_player);
			DeactivateHUD(false);
		}
	}

	/// <summary>
	/// Immediate-mode GUI, so every rect is recomputed from the screen size on each call. A centred
	/// background covers 80% of the screen, an inset area rCR holds two panels of 49% width each
	/// with a 2% gap between them, and the prompt and buttons sit below.
	/// </summary>
	public void DrawSpellHUD()
	{
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;
		// Example: on a 1920x1080 screen this gives x 192, y 108, width 1536, height 864.
		Rect actualBackground = new Rect(0.1f*Screen.width, 0.1f*Screen.height, 0.8f*Screen.width, 0.8f*Screen.height);
		GUI.Label(actualBackground, string.Empty, m_backgroundStyle);
		
		// Draw the tooltip first
		m_textStyle.normal.textColor = Color.grey;
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(32);
		m_textStyle.alignment = TextAnchor.UpperLeft;
		// The x and y offsets both use 5% of the background height, so the margins are equal (43.2
		// px in the example).
		GUI.Label(new Rect(actualBackground.xMin + 0.05f*actualBackground.height, actualBackground.yMin + 0.05f*actualBackground.height, actualBackground.width, 0.05f*actualBackground.height), Localize.String("当前装备"), m_textStyle);

		// Drawing the current and new spell versus
		Rect rCR = new Rect(actualBackground.xMin + 0.05f*actualBackground.height, actualBackground.yMin + 0.1f*actualBackground.height,
		                    actualBackground.width - 0.1f*actualBackground.height, 0.85f*actualBackground.height);
		// In the example, rCR is x 235.2, y 194.4, width 1449.6, height 734.4. Child rects below
		// are relative to its top-left corner until the matching EndGroup after the buttons.
		GUI.BeginGroup(rCR);
		
		// The top of both boxes are encompassed within an empty box that's the icon plus an inch of margin
		float iconLength = 0.12f*rCR.width;
		
		// First the CURRENT SPELL
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundEquip;
		// Left panel for the equipped spell, nested inside rCR, so its contents are positioned
		// relative to the panel. iconLength is 12% of rCR width (about 174 px in the example).
		GUI.BeginGroup(new Rect(0.0f, 0.0f, 0.49f*rCR.width, 0.88f*rCR.height), m_backgroundStyle);
		m_iconStyle.normal.background = m_guiManager.m_nameplate;
		// The nameplate starts just right of the square icon and spans the rest of the panel
		// width.
		GUI.Label(new Rect(iconLength + 0.005f*rCR.height, 0.01f*rCR.height, 0.49f*rCR.width - iconLength - 0.01f*rCR.height, iconLength), string.Empty, m_iconStyle);

		// Then the nameplate placement
		m_textStyle.normal.textColor = m_player.EquippedSpell.GetSpellColor();
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(35);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(iconLength + 0.005f*rCR.height, 0.01f*rCR.height, 0.49f*rCR.width - iconLength - 0.02f*rCR.height, iconLength), m_player.EquippedSpell.GetSpellName(), m_textStyle);

		// Drawing the icon second
		m_iconStyle.normal.background = m_oldSpellIcon;
		GUI.Label(new Rect(0.005f*rCR.height, 0.01f*rCR.height, iconLength, iconLength), string.Empty, m_iconStyle);

		// Drawing the description
		m_textStyle.normal.textColor = Color.white;
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(16);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		m_textStyle.fontStyle = FontStyle.Italic;
		float flavorTextSize = 0.07f*rCR.height;
		float statsWidth = 0.08f*rCR.width;
		float descriptionWidth = 0.48f*rCR.width - statsWidth;
		float lineHeight = 0.04f*rCR.height;
		// Y of the first stats row, below the icon, the flavour text and one and a half rows of
		// gap. Example: 173.95 + 51.41 + 44.06 ≈ 269.4 px, with lineHeight 29.38.
		float upperStatsStartingPoint = iconLength + flavorTextSize + 1.5f*lineHeight;
		GUI.Label(new Rect(0.01f*rCR.width, iconLength + 1*lineHeight, 0.47f*rCR.width, flavorTextSize), m_player.EquippedSpell.GetSpellFlavorText(), m_textStyle);
		
		// Then the stats using a smaller text size
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
		m_textStyle.fontStyle = FontStyle.Normal;
		m_textStyle.alignment = TextAnchor.MiddleRight;

		// First line is mana cost
		if(m_player.EquippedSpell.ManaCost > 0)
		{
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_player.EquippedSpell.ManaCost.ToString(), m_textStyle);
		}

		else
		{
			// A cost of zero or less shows a yellow localized "Special" instead of a number.
			m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), Localize.String("Special"), m_textStyle);
		}
		
		// Resets the colour the yellow branch may have left, before the row's label text is drawn.
		m_textStyle.normal.textColor = Color.white;
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		// Values sit right-aligned in a narrow left column, and labels are left-aligned in the
		// column to their right.
		GUI.Label(new Rect(statsWidth + 0.04f*rCR.width, upperStatsStartingPoint, descriptionWidth, lineHeight), Localize.String("法术耗费"), m_textStyle);
		
		// Second line is damage
		upperStatsStartingPoint += lineHeight;
		if(m_player.EquippedSpell.SpellDamage > 0)
		{
			// Alignment must go back to right here, because the previous row's label left it at
			// MiddleLeft.
			m_textStyle.alignment = TextAnchor.MiddleRight;
			if(m_player.EquippedSpell.NumProjectiles == 1)
			{
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_player.EquippedSpell.SpellDamage.ToString(), m_textStyle);
			}

			else
			{
				// Multi-projectile spells show per-projectile damage plus a count, e.g. 12 with 3
				// projectiles gives "12 (x3)".
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_player.EquippedSpell.SpellDamage.ToString()+" (x"+m_player.EquippedSpell.NumProjectiles.ToString()+")", m_textStyle);
			}
		}
		
		else
		{
			m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), Localize.String("Special"), m_textStyle);
		}

		m_textStyle.normal.textColor = Color.white;
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(statsWidth + 0.04f*rCR.width, upperStatsStartingPoint, descriptionWidth, lineHeight), Localize.String("Damage"), m_textStyle);
		
		// Third line is stagger damage
		upperStatsStartingPoint += lineHeight;
		if(m_player.EquippedSpell.StaggerDamage > 0)
		{
			m_textStyle.alignment = TextAnchor.MiddleRight;
			if(m_player.EquippedSpell.NumProjectiles == 1)
			{
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_player.EquippedSpell.StaggerDamage.ToString(), m_textStyle);
			}
			
			else
			{
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_player.EquippedSpell.StaggerDamage.ToString()+" (x"+m_player.EquippedSpell.NumProjectiles.ToString()+")", m_textStyle);
			}
		}
		
		else
		{
			m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), Localize.String("Special"), m_textStyle);
		}

		m_textStyle.normal.textColor = Color.white;
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(statsWidth + 0.04f*rCR.width, upperStatsStartingPoint, descriptionWidth, lineHeight), Localize.String("动摇伤害"), m_textStyle);

		// Finally draw the entirety of the special description
		m_textStyle.normal.textColor = new Color(0.0f, 1.0f, 1.0f);
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
		m_textStyle.alignment = TextAnchor.UpperLeft;
		// The description starts three rows below the last stat. In the example, y = 328.2 + 88.1
		// ≈ 416.3, and the height is 624.2 − 416.3 ≈ 207.9, which fills down to 85% of rCR height.
		upperStatsStartingPoint += 3*lineHeight;
		GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, 0.45f*rCR.width, 0.85f*rCR.height - upperStatsStartingPoint), m_player.EquippedSpell.GetSpellDescription(), m_textStyle);

		// Closes the left panel group.
		GUI.EndGroup();
		
		// Next the NEW SPELL
		m_backgroundStyle.normal.background = m_guiManager.m_backgroundEquip;
		// Right panel for the new spell, starting at 51% of rCR width.
		GUI.BeginGroup(new Rect(0.51f*rCR.width, 0.0f, 0.49f*rCR.width, 0.88f*rCR.height), m_backgroundStyle);
		m_iconStyle.normal.background = m_guiManager.m_nameplate;
		GUI.Label(new Rect(iconLength + 0.005f*rCR.height, 0.01f*rCR.height, 0.49f*rCR.width - iconLength - 0.01f*rCR.height, iconLength), string.Empty, m_iconStyle);

		// Then the nameplate placement
		m_textStyle.normal.textColor = m_newSpell.GetSpellColor();
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(35);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(iconLength + 0.005f*rCR.height, 0.01f*rCR.height, 0.49f*rCR.width - iconLength - 0.02f*rCR.height, iconLength), m_newSpell.GetSpellName(), m_textStyle);

		// Drawing the icon second
		m_iconStyle.normal.background = m_newSpellIcon;
		GUI.Label(new Rect(0.005f*rCR.height, 0.01f*rCR.height, iconLength, iconLength), string.Empty, m_iconStyle);
		
		// Drawing the description
		m_textStyle.normal.textColor = Color.white;
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(16);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		m_textStyle.fontStyle = FontStyle.Italic;
		GUI.Label(new Rect(0.01f*rCR.width, iconLength + 1*lineHeight, 0.47f*rCR.width, flavorTextSize), m_newSpell.GetSpellFlavorText(), m_textStyle);
		
		// Then the stats using a smaller text size
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
		m_textStyle.fontStyle = FontStyle.Normal;
		// Resets the row position, which the left panel advanced.
		upperStatsStartingPoint = iconLength + flavorTextSize + 1.5f*lineHeight;

		// First line is mana cost
		m_textStyle.normal.textColor = ColorComparison(m_player.EquippedSpell.ManaCost, m_newSpell.ManaCost, false);
		m_textStyle.alignment = TextAnchor.MiddleRight;
		if(m_newSpell.ManaCost > 0)
		{
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_newSpell.ManaCost.ToString(), m_textStyle);
		}
		
		else
		{
			m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), Localize.String("Special"), m_textStyle);
		}

		// Draw the labels themselves
		m_textStyle.normal.textColor = Color.white;
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(statsWidth + 0.04f*rCR.width, upperStatsStartingPoint, descriptionWidth, lineHeight), Localize.String("法术耗费"), m_textStyle);

		// Second line is damage
		upperStatsStartingPoint += lineHeight;
		if(m_newSpell.SpellDamage > 0)
		{
			// Compares total damage across projectiles. For example, equipped 20×1 = 20 against
			// new 8×3 = 24 gives green. The value is only tinted when the new spell has positive
			// damage.
			m_textStyle.normal.textColor = ColorComparison((m_player.EquippedSpell.SpellDamage*m_player.EquippedSpell.NumProjectiles), (m_newSpell.SpellDamage*m_newSpell.NumProjectiles), true);
			m_textStyle.alignment = TextAnchor.MiddleRight;
			if(m_newSpell.NumProjectiles == 1)
			{
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_newSpell.SpellDamage.ToString(), m_textStyle);
			}
			
			else
			{
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_newSpell.SpellDamage.ToString()+" (x"+m_newSpell.NumProjectiles.ToString()+")", m_textStyle);
			}
		}
		
		else
		{
			m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), Localize.String("Special"), m_textStyle);
		}
		
		m_textStyle.normal.textColor = Color.white;
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(statsWidth + 0.04f*rCR.width, upperStatsStartingPoint, descriptionWidth, lineHeight), Localize.String("Damage"), m_textStyle);

		// Third line is stagger damage
		upperStatsStartingPoint += lineHeight;
		if(m_newSpell.StaggerDamage > 0)
		{
			// Same total-across-projectiles comparison, applied to stagger damage.
			m_textStyle.normal.textColor = ColorComparison((m_player.EquippedSpell.StaggerDamage*m_player.EquippedSpell.NumProjectiles), (m_newSpell.StaggerDamage*m_newSpell.NumProjectiles), true);
			m_textStyle.alignment = TextAnchor.MiddleRight;
			if(m_newSpell.NumProjectiles == 1)
			{
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_newSpell.StaggerDamage.ToString(), m_textStyle);
			}
			
			else
			{
				GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), m_newSpell.StaggerDamage.ToString()+" (x"+m_newSpell.NumProjectiles.ToString()+")", m_textStyle);
			}
		}
		
		else
		{
			m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
			GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, statsWidth, lineHeight), Localize.String("Special"), m_textStyle);
		}
		
		m_textStyle.normal.textColor = Color.white;
		m_textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(statsWidth + 0.04f*rCR.width, upperStatsStartingPoint, descriptionWidth, lineHeight), Localize.String("动摇伤害"), m_textStyle);

		// Finally draw the entirety of the special description
		m_textStyle.normal.textColor = new Color(0.0f, 1.0f, 1.0f);
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
		m_textStyle.alignment = TextAnchor.UpperLeft;
		upperStatsStartingPoint += 3*lineHeight;
		GUI.Label(new Rect(0.02f*rCR.width, upperStatsStartingPoint, 0.45f*rCR.width, 0.85f*rCR.height - upperStatsStartingPoint), m_newSpell.GetSpellDescription(), m_textStyle);

		GUI.EndGroup();

		// Choice for the player as to whether to accept or decline
		m_textStyle.normal.textColor = Color.white;
		m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(32);
		m_textStyle.alignment = TextAnchor.MiddleCenter;
		// The prompt sits below both panels, at 90% of rCR height.
		GUI.Label(new Rect(0, 0.90f*rCR.height, rCR.width, 0.05f*rCR.height), Localize.String("装备新法术？"), m_textStyle);

		// Both buttons are always drawn, and the selected one is green. Their tooltips "Yes" and
		// "No" are read after the group closes to detect mouse hover.
		if(m_selection == SpellSelection.SELECTION_Yes)
		{
			m_textStyle.normal.textColor = Color.green;
			// A click is only acted on for keyboard players, while other controllers commit
			// through UpdateHUD. The m_player check stops the second button from dereferencing
			// after the first button's click has already deactivated the HUD in this same call.
			if(GUI.Button(new Rect(0.4f*rCR.width, 0.95f*rCR.height, 0.1f*rCR.width, 0.05f*rCR.height), new GUIContent(Localize.String("Yes"), "Yes"), m_textStyle) && m_player != null)
			{
				// This is for when mouse control is in use
				if(m_player.ControllerType == InputType.INPUT_Keyboard)
				{
					PlayClipConfirmSFX();

					m_pickup.ChooseSpell(true, m_player);
					DeactivateHUD(false);
				}
			}

			m_textStyle.normal.textColor = Color.white;
			if(GUI.Button(new Rect(0.5f*rCR.width, 0.95f*rCR.height, 0.1f*rCR.width, 0.05f*rCR.height), new GUIContent(Localize.String("No"), "No"), m_textStyle) && m_player != null)
			{
				// This is for when mouse control is in use
				if(m_player.ControllerType == InputType.INPUT_Keyboard)
				{
					m_pickup.ChooseSpell(false, m_player);
					DeactivateHUD(false);
				}
			}
		}

		else
		{
			m_textStyle.normal.textColor = Color.white;
			if(GUI.Button(new Rect(0.4f*rCR.width, 0.95f*rCR.height, 0.1f*rCR.width, 0.05f*rCR.height), new GUIContent(Localize.String("Yes"), "Yes"), m_textStyle) && m_player != null)
			{
				// This is for when mouse control is in use
				if(m_player.ControllerType == InputType.INPUT_Keyboard)
				{
					PlayClipConfirmSFX();

					m_pickup.ChooseSpell(true, m_player);
					DeactivateHUD(false);
				}
			}
			
			m_textStyle.normal.textColor = Color.green;
			if(GUI.Button(new Rect(0.5f*rCR.width, 0.95f*rCR.height, 0.1f*rCR.width, 0.05f*rCR.height), new GUIContent(Localize.String("No"), "No"), m_textStyle) && m_player != null)
			{
				// This is for when mouse control is in use
				if(m_player.ControllerType == InputType.INPUT_Keyboard)
				{
					m_pickup.ChooseSpell(false, m_player);
					DeactivateHUD(false);
				}
			}
		}

		// Closes the rCR group opened before the panels.
		GUI.EndGroup();

		// This is for keyboard ticking through (which is small and jerky but need to allow it)
		if(m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard)
		{
			if(GUI.tooltip.Equals("Yes") && m_selection.Equals(SpellSelection.SELECTION_No))
			{
				m_selection = SpellSelection.SELECTION_Yes;

				PlayClipTickSFX();
			}

			else if(GUI.tooltip.Equals("No") && m_selection.Equals(SpellSelection.SELECTION_Yes))
			{
				m_selection = SpellSelection.SELECTION_No;

				PlayClipTickSFX();
			}
		}
	}

	/// <summary>
	/// Returns the colour for a new value compared with the old one. With a_compareHigh true, a
	/// higher new value is green and a lower one red. With it false, the colours are reversed.
	/// Equal values are white. Example: old 5, new 7 with a_compareHigh true gives green.
	/// </summary>
	Color ColorComparison(int a_first, int a_second, bool a_compareHigh)
	{
		if(a_first > a_second)
		{
			if(a_compareHigh)
			{
				return Color.red;
			}
			
			else
			{
				return Color.green;
			}
		}
		
		else if(a_first < a_second)
		{
			if(a_compareHigh)
			{
				return Color.green;
			}

			else
			{
				return Color.red;
			}
		}
		
		else
		{
			return Color.white;
		}
	}

	/// <summary>
	/// Same rules as the int overload, applied to float values.
	/// </summary>
	Color ColorComparison(float a_first, float a_second, bool a_compareHigh)
	{
		if(a_first > a_second)
		{
			if(a_compareHigh)
			{
				return Color.red;
			}

			else
			{
				return Color.green;
			}
		}

		else if(a_first < a_second)
		{
			if(a_compareHigh)
			{
				return Color.green;
			}
			
			else
			{
				return Color.red;
			}
		}
		
		else
		{
			return Color.white;
		}
	}

	/// <summary>
	/// Played whenever the Yes/No cursor changes, from either input path.
	/// </summary>
	void PlayClipTickSFX()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
	}

	/// <summary>
	/// Played only when the new spell is accepted.
	/// </summary>
	void PlayClipConfirmSFX()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_HachimanSpellUp);
	}

	void PlayClipCancleSFX()
	{
		SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
	}
}
