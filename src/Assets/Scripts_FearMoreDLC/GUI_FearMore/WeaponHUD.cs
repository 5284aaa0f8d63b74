/*
 * Draws a two-panel comparison between the player's equipped melee weapon and a weapon being
 * picked up, and turns the player's Yes/No choice into a call on the pickup. The owning GUIManager
 * calls Initialize once, then ActivateHUD each time a comparison opens, then UpdateHUD for
 * controller and keyboard input and DrawWeaponHUD from the GUI pass. Either path ends in
 * DeactivateHUD, which clears the stored player, pickup and weapon and hands control back to the
 * manager. The one shared m_textStyle is reconfigured before every label, so each label depends on
 * the settings made just before it.
 */
using System;
using UnityEngine;

public class WeaponHUD : MonoBehaviour
{
    /// <summary>
    /// Only Yes and No are ever assigned here; navigation toggles between them and the confirm step
    /// acts on whichever is current.
    /// </summary>
    private enum WeaponSelection
    {
        SELECTION_None,
        SELECTION_Yes,
        SELECTION_No,
        SELECTION_Max
    }
    public Texture2D m_border = null;
    public Texture2D m_backgroundTexture = null;
    /// <summary>
    /// Shared by every text label and mutated between draws, so its colour, size, alignment and
    /// font style are whatever the last assignment left.
    /// </summary>
    public GUIStyle m_textStyle = null;

    private GUIStyle m_backgroundStyle;
    private GUIStyle m_iconStyle;
    private GUIManager m_guiManager;

    private Player m_player;
    private Pickup_Weapon m_pickup;
    private Weapon m_newWeapon;
    private WeaponSelection m_selection;

    private Texture2D m_oldWeaponIcon;
    private Texture2D m_newWeaponIcon;

    /// <summary>
    /// Must run before any draw, since it builds the styles DrawWeaponHUD writes into; the manager
    /// is stored first because InitializeStyles reads its textures.
    /// </summary>
    public void Initialize(GUIManager a_manager)
    {
        m_guiManager = a_manager;
        m_player = null;
        m_pickup = null;
        m_newWeapon = null;
        m_selection = WeaponSelection.SELECTION_Yes;
        InitializeStyles();
    }
    private void InitializeStyles()
    {
        m_backgroundStyle = new GUIStyle();
        m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;
        m_iconStyle = new GUIStyle();
    }
    private void OnDestroy()
    {
        if(m_backgroundStyle != null)
        {
            m_backgroundStyle = null;
        }
        if (m_iconStyle != null)
        {
            m_iconStyle = null;
        }
    }
    /// <summary>
    /// The equipped weapon's icon and the new weapon's icon are cached once here rather than
    /// fetched each frame; the player must already have a melee weapon equipped.
    /// </summary>
    public void ActivateHUD(Player a_player, Pickup_Weapon a_pickup, Weapon a_newWeapon)
    {
        m_player = a_player;
        m_pickup = a_pickup;
        m_newWeapon = a_newWeapon;
        // Each new comparison starts highlighted on Yes, whatever the previous one ended on.
        m_selection = WeaponSelection.SELECTION_Yes;
        m_oldWeaponIcon = m_player.EquippedMeleeWeapon.GetWeaponIcon();
        m_newWeaponIcon = m_newWeapon.GetWeaponIcon();
    }
    /// <summary>
    /// Every call here passes false; references are dropped before notifying the manager, so
    /// nothing in this object should touch them afterwards.
    /// </summary>
    private void DeactivateHUD(bool a_conflicts)
    {
        m_player = null;
        m_pickup = null;
        m_newWeapon = null;
        m_guiManager.DeactivateWeaponHUD(a_conflicts);
    }
    /// <summary>
    /// Expects ActivateHUD to have run, since every branch reads m_player and m_pickup without a
    /// null check.
    /// </summary>
    public void UpdateHUD()
    {
        // The extra selection test makes the tick sound play only when the highlight actually
        // moves, not on every frame the direction is held.
        if (InputManager.PressingRightRaw(m_player.ControllerType) && m_selection != WeaponSelection.SELECTION_No)
        {
            PlayClipTickSFX();
            m_selection = WeaponSelection.SELECTION_No;
        }
        else if (InputManager.PressingLeftRaw(m_player.ControllerType) && m_selection != WeaponSelection.SELECTION_Yes)
        {
            PlayClipTickSFX();
            m_selection = WeaponSelection.SELECTION_Yes;
        }
        // Accept is checked after navigation, so a direction and accept in the same frame confirm
        // the newly moved highlight.
        if (InputManager.PressingAccept(m_player.ControllerType))
        {
            if (m_selection == WeaponSelection.SELECTION_Yes)
            {
                PlayClipConfirmSFX();
                m_pickup.ChooseWeapon(true, m_player);
                DeactivateHUD(false);
            }
            else
            {
                // Choosing No and pressing Accept has the same effect as Cancel: the pickup is
                // told the weapon was declined.
                m_pickup.ChooseWeapon(false, m_player);
                DeactivateHUD(false);
            }
        }
        else if (InputManager.PressingCancel(m_player.ControllerType))
        {
            m_pickup.ChooseWeapon(false, m_player);
            DeactivateHUD(false);
        }
    }
    public void DrawWeaponHUD()
    {
        // Reset every frame because the panel draws below overwrite this same style's background
        // with the equip texture.
        m_backgroundStyle.normal.background = m_guiManager.m_backgroundLarge;
        // Outer panel covers the middle 80% of the screen; on a 1920x1080 screen this is x 192, y
        // 108, 1536 by 864.
        Rect r = new Rect(0.1f * Screen.width, 0.1f * Screen.height, 0.8f * Screen.width, 0.8f * Screen.height);
        GUI.Label(r, string.Empty, m_backgroundStyle);

        m_textStyle.normal.textColor = Color.grey;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(32);
        m_textStyle.alignment = TextAnchor.UpperLeft;
        GUI.Label(new Rect(r.xMin + 0.05f * r.height, r.yMin + 0.05f * r.height, r.width, 0.05f * r.height), Localize.String("当前装备"), m_textStyle);

        // Inner area is inset by 5% of the outer height on each side; with the 1080p example it is
        // 1449.6 wide and 734.4 high, and everything below is measured from it.
        Rect r2 = new Rect(r.xMin + 0.05f * r.height, r.yMin + 0.1f * r.height, r.width - 0.1f * r.height, 0.85f * r.height);
        GUI.BeginGroup(r2);

        // Icon size and nameplate height, 12% of the inner width (about 174 pixels in the 1080p
        // example); the name label and nameplate start just to its right.
        float f = 0.12f * r2.width;
        m_backgroundStyle.normal.background = m_guiManager.m_backgroundEquip;
        // Left panel for the currently equipped weapon; the right panel at 0.51 mirrors its layout
        // for the new weapon.
        GUI.BeginGroup(new Rect(0.0f, 0.0f, 0.49f * r2.width, 0.88f * r2.height), m_backgroundStyle);

        m_iconStyle.normal.background = m_guiManager.m_nameplate;
        GUI.Label(new Rect(f + 0.005f * r2.height, 0.01f * r2.height, 0.49f * r2.width - f - 0.01f * r2.height, f), string.Empty, m_iconStyle);
        m_textStyle.normal.textColor = m_player.EquippedMeleeWeapon.GetWeaponColor();
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(35);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(new Rect(f + 0.015f * r2.height, 0.01f * r2.height, 0.49f * r2.width - f - 0.02f * r2.height, f), m_player.EquippedMeleeWeapon.GetWeaponName(), m_textStyle);
        m_iconStyle.normal.background = m_oldWeaponIcon;
        GUI.Label(new Rect(0.005f * r2.height, 0.01f * r2.height, f, f), string.Empty, m_iconStyle);

        m_textStyle.normal.textColor = Color.white;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(16);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        // Italic applies only to the description line; it is switched back to Normal before the
        // stat rows so they are not italicised.
        m_textStyle.fontStyle = FontStyle.Italic;

        // f2 is the description height, f3 the width of the right-aligned value column, f4 the
        // label column after it, f5 one stat row; f6 is the running y position, starting below the
        // icon, description and a half-row gap (about 269 in the 1080p example).
        float f2 = 0.07f * r2.height;
        float f3 = 0.08f * r2.width;
        float f4 = 0.48f * r2.width - f3;
        float f5 = 0.04f * r2.height;
        float f6 = f + f2 + 1.5f * f5;
        GUI.Label(new Rect(0.01f * r2.width, f + f5, 0.47f * r2.width, f2), m_player.EquippedMeleeWeapon.GetWeaponDecription(), m_textStyle);

        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
        m_textStyle.fontStyle = FontStyle.Normal;
        m_textStyle.alignment = TextAnchor.MiddleRight;

        // Each stat is a pair of labels on one row: the value right-aligned in the f3 column, then
        // its localized label left-aligned after a 2% gap, and f6 advances one row.
        GUI.Label(new Rect(0.0f, f6, f3, f5), m_player.EquippedMeleeWeapon.Damage.ToString(), m_textStyle);
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(new Rect(f3 + 0.02f * r2.width, f6, f4, f5), Localize.String("伤害"), m_textStyle);
        f6 += f5;

        m_textStyle.alignment = TextAnchor.MiddleRight;
        GUI.Label(new Rect(0.0f, f6, f3, f5), m_player.EquippedMeleeWeapon.StaggerDamage.ToString(), m_textStyle);
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(new Rect(f3 + 0.02f * r2.width, f6, f4, f5), Localize.String("动摇伤害"), m_textStyle);
        f6 += f5;

        m_textStyle.alignment = TextAnchor.MiddleRight;
        GUI.Label(new Rect(0.0f, f6, f3, f5), m_player.EquippedMeleeWeapon.GetBaseSwingTime().ToString(), m_textStyle);
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(new Rect(f3 + 0.02f * r2.width, f6, f4, f5), Localize.String("摇摆时间"), m_textStyle);

        m_textStyle.normal.textColor = new Color(0.0f, 1.0f, 1.0f);
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        // Two rows of space are skipped before the proficiency text, which itself takes two rows.
        f6 += 2 * f5;
        GUI.Label(new Rect(0.02f * r2.width, f6, 0.45f * r2.width, 2.0f * f5), m_player.EquippedMeleeWeapon.GetWeaponProficiency(m_player), m_textStyle);

        m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
        m_textStyle.alignment = TextAnchor.UpperLeft;
        f6 += 3 * f5;
        // Attachments are joined into one multi-line string, each prefixed with a plus sign, and
        // drawn in the height left down to 85% of the inner area.
        if(m_player.EquippedMeleeWeapon.Attachments.Count > 0)
        {
            string s = string.Empty;
            for(int i = 0; i < m_player.EquippedMeleeWeapon.Attachments.Count; i++)
            {
                s += "+ " + m_player.EquippedMeleeWeapon.Attachments[i].GetDescription() + "\n";
            }
            GUI.Label(new Rect(0.02f * r2.width, f6, 0.45f * r2.width, 0.85f * r2.height - f6), s, m_textStyle);
        }
        GUI.EndGroup();

        m_backgroundStyle.normal.background = m_guiManager.m_backgroundEquip;
        GUI.BeginGroup(new Rect(0.51f * r2.width, 0.0f, 0.49f * r2.width, 0.88f * r2.height), m_backgroundStyle);

        m_iconStyle.normal.background = m_guiManager.m_nameplate;
        GUI.Label(new Rect(f + 0.005f * r2.height, 0.01f * r2.height, 0.49f * r2.width - f - 0.01f * r2.height, f), string.Empty, m_iconStyle);
        m_textStyle.normal.textColor = m_newWeapon.GetWeaponColor();
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(35);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(new Rect(f + 0.015f * r2.height, 0.01f * r2.height, 0.49f * r2.width - f - 0.02f * r2.height, f), m_newWeapon.GetWeaponName(), m_textStyle);
        m_iconStyle.normal.background = m_newWeaponIcon;
        GUI.Label(new Rect(0.005f * r2.height, 0.01f * r2.height , f, f), string.Empty, m_iconStyle);

        m_textStyle.normal.textColor = Color.white;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(16);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        m_textStyle.fontStyle = FontStyle.Italic;
        GUI.Label(new Rect(0.01f * r2.width, f + f5, 0.47f * r2.width, f2), m_newWeapon.GetWeaponDecription(), m_textStyle);

        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
        m_textStyle.fontStyle = FontStyle.Normal;

        // Restarted at the same offset as the left panel so the two sets of stat rows line up.
        f6 = f + f2 + 1.5f * f5;

        // The new weapon's value is coloured against the current one: green when it is higher, red
        // when lower, white when equal.
        m_textStyle.normal.textColor = ColorComparison(m_player.EquippedMeleeWeapon.Damage, m_newWeapon.Damage, true);
        m_textStyle.alignment = TextAnchor.MiddleRight;
        GUI.Label(new Rect(0.0f, f6, f3, f5), m_newWeapon.Damage.ToString(), m_textStyle);
        // Only the value is coloured; the label text goes back to white.
        m_textStyle.normal.textColor = Color.white;
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(new Rect(f3 + 0.02f * r2.width, f6, f4, f5), Localize.String("Damage"), m_textStyle);
        f6 += f5;

        m_textStyle.normal.textColor = ColorComparison(m_player.EquippedMeleeWeapon.StaggerDamage, m_newWeapon.StaggerDamage, true);
        m_textStyle.alignment = TextAnchor.MiddleRight;
        GUI.Label(new Rect(0.0f, f6, f3, f5), m_newWeapon.StaggerDamage.ToString(), m_textStyle);
        m_textStyle.normal.textColor = Color.white;
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(new Rect(f3 + 0.02f * r2.width, f6, f4, f5), Localize.String("动摇伤害"), m_textStyle);
        f6 += f5;

        // Passed false because a shorter swing is better: a current time of 1.0 against a new 0.8
        // comes out green.
        m_textStyle.normal.textColor = ColorComparison(m_player.EquippedMeleeWeapon.GetBaseSwingTime(), m_newWeapon.GetBaseSwingTime(), false);
        m_textStyle.alignment = TextAnchor.MiddleRight;
        GUI.Label(new Rect(0.0f, f6, f3, f5), m_newWeapon.GetBaseSwingTime().ToString(), m_textStyle);
        m_textStyle.normal.textColor = Color.white;
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(new Rect(f3 + 0.02f * r2.width, f6, f4, f5), Localize.String("摇摆时间"), m_textStyle);

        m_textStyle.normal.textColor = new Color(0.0f, 1.0f, 1.0f);
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
        m_textStyle.alignment = TextAnchor.MiddleLeft;
        f6 += 2 * f5;
        GUI.Label(new Rect(0.02f * r2.width, f6, 0.45f * r2.width, 2.0f * f5), m_newWeapon.GetWeaponProficiency(m_player), m_textStyle);

        m_textStyle.normal.textColor = new Color(1.0f, 1.0f, 0.0f);
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(22);
        m_textStyle.alignment = TextAnchor.UpperLeft;
        f6 += 3 * f5;
        if (m_newWeapon.Attachments.Count > 0)
        {
            string s = string.Empty;
            for (int i = 0; i < m_newWeapon.Attachments.Count; i++)
            {
                s += "+ " + m_newWeapon.Attachments[i].GetDescription() + "\n";
            }
            GUI.Label(new Rect(0.02f * r2.width, f6, 0.45f * r2.width, 0.85f * r2.height - f6), s, m_textStyle);
        }
        GUI.EndGroup();

        m_textStyle.normal.textColor = Color.white;
        m_textStyle.fontSize = m_guiManager.GetDynamicTextSize(32);
        m_textStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(new Rect(0.0f, 0.9f * r2.height, r2.width, 0.05f * r2.height), Localize.String("装备新武器？"), m_textStyle);
        

        // The two branches differ only in which button is drawn green to mark the current
        // highlight.
        if (m_selection == WeaponSelection.SELECTION_Yes)
        {
            m_textStyle.normal.textColor = Color.green;
            // The mouse click only counts for keyboard players; the tooltip string identifies the
            // button for the hover check after the group closes.
            if (GUI.Button(new Rect(0.4f * r2.width, 0.95f * r2.height, 0.1f * r2.width, 0.05f * r2.height), new GUIContent(Localize.String("Yes"), "Yes"), m_textStyle) && m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard)
            {
                PlayClipConfirmSFX();
                m_pickup.ChooseWeapon(true, m_player);
                DeactivateHUD(false);
            }
            m_textStyle.normal.textColor = Color.white;
            if (GUI.Button(new Rect(0.5f * r2.width, 0.95f * r2.height, 0.1f * r2.width, 0.05f * r2.height), new GUIContent(Localize.String("No"), "No"), m_textStyle) && m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard)
            {
                m_pickup.ChooseWeapon(false, m_player);
                DeactivateHUD(false);
            }
        }
        else
        {
            m_textStyle.normal.textColor = Color.white;
            if (GUI.Button(new Rect(0.4f * r2.width, 0.95f * r2.height, 0.1f * r2.width, 0.05f * r2.height), new GUIContent(Localize.String("Yes"), "Yes"), m_textStyle) && m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard)
            {
                PlayClipConfirmSFX();
                m_pickup.ChooseWeapon(true, m_player);
                DeactivateHUD(false);
            }
            m_textStyle.normal.textColor = Color.green;
            if (GUI.Button(new Rect(0.5f * r2.width, 0.95f * r2.height, 0.1f * r2.width, 0.05f * r2.height), new GUIContent(Localize.String("No"), "No"), m_textStyle) && m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard)
            {
                m_pickup.ChooseWeapon(false, m_player);
                DeactivateHUD(false);
            }
        }
        // Closes the inner group opened before the panels, so the buttons above are placed
        // relative to it.
        GUI.EndGroup();

        // Hovering a button moves the highlight to it; GUI.tooltip holds the tooltip of the
        // control under the pointer, and the sound plays only when the selection changes.
        if (m_player != null && m_player.ControllerType == InputType.INPUT_Keyboard)
        {
            if (GUI.tooltip.Equals("Yes") && m_selection.Equals(WeaponSelection.SELECTION_No))
            {
                m_selection = WeaponSelection.SELECTION_Yes;
                PlayClipTickSFX();
            }
            else if (GUI.tooltip.Equals("No") && m_selection.Equals(WeaponSelection.SELECTION_Yes))
            {
                m_selection = WeaponSelection.SELECTION_No;
                PlayClipTickSFX();
            }
        }
    }
    /// <summary>
    /// a_first is the current weapon's value and a_second the new one's; a_compareHigh says whether
    /// a larger number is better, so with true, 10 against 12 gives green and 12 against 10 gives
    /// red.
    /// </summary>
    private Color ColorComparison(int a_first, int a_second, bool a_compareHigh)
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
            if (a_compareHigh)
            {
                return Color.green;
            }
            else
            {
                return Color.red;
            }
        }
        return Color.white;
    }
    /// <summary>
    /// Same rule for float stats such as swing time; values that compare equal give white.
    /// </summary>
    private Color ColorComparison(float a_first, float a_second, bool a_compareHigh)
    {
        if (a_first > a_second)
        {
            if (a_compareHigh)
            {
                return Color.red;
            }
            else
            {
                return Color.green;
            }
        }
        else if (a_first < a_second)
        {
            if (a_compareHigh)
            {
                return Color.green;
            }
            else
            {
                return Color.red;
            }
        }
        return Color.white;
    }
    private void PlayClipTickSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuTick);
    }
    private void PlayClipConfirmSFX()
    {
        // Confirming plays the equip-sword sound, not a generic menu confirm.
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_EquipSword);
    }
    private void PlayClipCancleSFX()
    {
        SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_MenuCancel);
    }
}
