/**************************************************
 * 
 * Class is supposed to act as a single point of storage for
 * the entire game. Where you can 'ask' this class
 * for globals or results from previous sessions 
 * of playing the game. Acts as a central class
 * for persistence logic.
 * 
 **************************************************/

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static store for everything the game keeps between sessions. Almost every member reads or writes
/// one Unity PlayerPrefs key and supplies a default for a missing key. Collections of flags are
/// packed into one int per key, with one bit per enum value or page offset, so each mask can hold
/// bits 0 to 31 only. A few values live in memory for the current run and are never saved: the
/// cached difficulty and the used-attachment lists. Some setters write first and then call
/// Achievements or UnlockManager, so those checks see the new value.
/// </summary>
public static class PersistentManager
{
    // GameManger One Time Grab
    private static GameManager s_gameManager;

    /// <summary>
    /// Each constant string below is the stored PlayerPrefs key for one value. If a string is
    /// renamed, existing saves read as the getter's default. If two constants share a string, they
    /// share one stored value. The version number is written as a float only inside
    /// DeleteAllSaveData, next to the first-play flag.
    /// </summary>
    private const string VERSION_KEY = "VSNK";
    private const float CURRENT_VERSION_NUMBER = 1.0f;

    /// <summary>
    /// The static constructor reads this flag with a default of 0. A missing key or a stored 0
    /// makes it wipe all save data, and DeleteAllSaveData then sets the flag to 1 so the wipe
    /// happens only once.
    /// </summary>
    private const string FIRST_PLAY_KEY = "FPYK";
    private const string GAME_DIFFICULTY_LEVEL_KEY = "GDLK";

    /* General Config Saving */
    private const string MUSIC_VOLUME_KEY = "MVEK";
    private const string SFX_VOLUME_KEY = "SVEK";
    private const string IS_FULLSCREEN_KEY = "IFSK";
    private const string SCREEN_RESOLUTION_KEY = "SRNK";
    private const string VSYNC_ENABLED_KEY = "VSEK";
    private const string ALIASING_LEVEL_KEY = "AALK";
    private const string AUTO_TOGGLE_MINIMAP_KEY = "ATMK";
    private const string EIGHT_WAY_AIM_KEY = "EWAK";
    private const string POST_PROCESSING_LEVEL_KEY = "PPLK";

    /* Playable Unlock Status Saving */
    private const string MEMNON_UNLOCKED_KEY = "MNUK";
    private const string THESEUS_UNLOCKED_KEY = "TSUK";
    private const string GILGAMESH_UNLOCKED_KEY = "GMUK";
    private const string CHULAINN_UNLOCKED_KEY = "CNUK";
    private const string GHAT_UNLOCKED_KEY = "GTUK";
    private const string MIDAS_UNLOCKED_KEY = "MSUK";
    private const string HANUMAN_UNLOCKED_KEY = "HMUK";

    /* Playable Player Unlock Status Saving */
    private const string GILGAMESH_PLAYER_UNLOCKED_KEY = "GPMUK";
    private const string CHULAINN_PLAYER_UNLOCKED_KEY = "CPNUK";
    private const string GHAT_PLAYER_UNLOCKED_KEY = "GPTUK";
    private const string MIDAS_PLAYER_UNLOCKED_KEY = "MPSUK";

    /// <summary>
    /// Holds a running total. SetTotalInfluenceCount adds to this value instead of replacing it.
    /// </summary>
    private const string TOTAL_INFLUENCE_KEY = "TIEK";
    private const string SPELL_EQUIPPED_KEY = "SPEK";

    /* Aspect Definition/Unlock Status Saving */
    private const string ASPECT_WEAPON_DEFINITION_KEY = "AWDK";
    private const string ASPECT_PLAYER_DEFINITION_KEY = "APDK";
    private const string ASPECT_SPELL_DEFINITION_KEY = "ASDK";
    private const string ASPECT_UNLOCKED_KEY = "ATUK";

    /* Gamplay Unlock Status Saving */
    private const string SPIRIT_UNLOCKED_KEY = "SPUK";
    private const string BOSS_DEFEATED_KEY = "BDFK";
    private const string PLAYER_BOSS_DEFEATED_KEY = "PBDFK";
    private const string WEAPON_UNLOCKED_KEY = "WPUK";
    private const string SPELL_UNLOCKED_KEY = "SLUK";
    private const string DEFEATED_GAME_WITH_KEY = "DGWK";

    /// <summary>
    /// Holds a float that SetUniqueScaler increases by adding to it and ResetUniqueScaler sets back
    /// to 0.
    /// </summary>
    private const string UNIQUE_DROP_SCALE_KEY = "UDSK";

    /* Journal Discovery Status Saving */
    private const string JOURNAL_ASPECT_DISCOVERED_KEY = "JADK";
    private const string JOURNAL_BREATH_DISCOVERED_KEY = "JBDK";
    /// <summary>
    /// Spirit discovery uses two masks because its accepted types run from 1 to 58, which is more
    /// bits than one int holds. Types up to 29 go in the low mask at bit a_type. Higher types go in
    /// the high mask at bit a_type minus 29.
    /// </summary>
    private const string JOURNAL_SPIRIT_DISCOVERED_KEY_LOW = "JSLK";
    private const string JOURNAL_SPIRIT_DISCOVERED_KEY_HIGH = "JSHK";
    private const string JOURNAL_WEAPON_DISCOVERED_KEY = "JWDK";
    private const string JOURNAL_SPELL_DISCOVERED_KEY = "JSDK";

    /* Journal Viewed Status Saving */
    private const string JOURNAL_ASPECT_VIEWED_KEY = "JAVK";
    private const string JOURNAL_BREATH_VIEWED_KEY = "JBVK";
    /// <summary>
    /// These viewed masks split spirit journal pages the same way, using the page offset from 47.
    /// Offsets up to 29 use the low mask, and larger offsets use the high mask at offset minus 29.
    /// </summary>
    private const string JOURNAL_SPIRIT_VIEWED_KEY_LOW = "JSLV";
    private const string JOURNAL_SPIRIT_VIEWED_KEY_HIGH = "JSHV";
    private const string JOURNAL_WEAPON_VIEWED_KEY = "JWVK";
    private const string JOURNAL_SPELL_VIEWED_KEY = "JSVK";

    /* Event Room Visiting Status Saving */
    private const string EVENT_ROOM_VISITED_KEY = "ERVK";

    // Keyboard Controls Saving
    private const string KEYBOARD_CONTROLS_BUTTON_MOVEUP = "KBMUK";
    private const string KEYBOARD_CONTROLS_BUTTON_MOVEDOWN = "KBMDK";
    private const string KEYBOARD_CONTROLS_BUTTON_MOVELEFT = "KBMLK";
    private const string KEYBOARD_CONTROLS_BUTTON_MOVERIGHT = "KBMRK";

    private const string KEYBOARD_CONTROLS_BUTTON_MELEE = "KBMAK";
    private const string KEYBOARD_CONTROLS_BUTTON_LAUNCH = "KBLAK";

    private const string KEYBOARD_CONTROLS_BUTTON_JUMP = "KBJK";
    private const string KEYBOARD_CONTROLS_BUTTON_PARRY = "KBPK";
    private const string KEYBOARD_CONTROLS_BUTTON_LEFTDASH = "KBLDK";
    private const string KEYBOARD_CONTROLS_BUTTON_RIGHTDASH = "KBRDK";
    private const string KEYBOARD_CONTROLS_BUTTON_SPELLSTANCE = "KBSSK";
    private const string KEYBOARD_CONTROLS_BUTTON_USEITEM = "KBUIK";

    private const string KEYBOARD_CONTROLS_BUTTON_MAP = "KBMPK";
    private const string KEYBOARD_CONTROLS_BUTTON_PAUSE = "KBPSK";

    private const string KEYBOARD_CONTROLS_BUTTON_ACCEPT = "KBAK";
    private const string KEYBOARD_CONTROLS_BUTTON_CANCEL = "KBCK";

    // Controller One Controls Saving
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_MOVEUP = "JOMUK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_MOVEDOWN = "JOMDK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_MOVELEFT = "JOMLK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_MOVERIGHT = "JOMRK";

    private const string JOYSTICK_ONE_CONTROLS_BUTTON_MELEE = "JOMAK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_LAUNCH = "JOLAK";

    private const string JOYSTICK_ONE_CONTROLS_BUTTON_JUMP = "JOJK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_PARRY = "JOPK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_LEFTDASH = "JOLDK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_RIGHTDASH = "JORDK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_SPELLSTANCE = "JOSSK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_USEITEM = "JOUIK";

    private const string JOYSTICK_ONE_CONTROLS_BUTTON_MAP = "JOMPK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_PAUSE = "JOPSK";

    private const string JOYSTICK_ONE_CONTROLS_BUTTON_ACCEPT = "JOAK";
    private const string JOYSTICK_ONE_CONTROLS_BUTTON_CANCEL = "JOCK";

    // Controller Two Controls Saving
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_MOVEUP = "JTMUK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_MOVEDOWN = "JTMDK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_MOVELEFT = "JTMLK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_MOVERIGHT = "JTMRK";

    private const string JOYSTICK_TWO_CONTROLS_BUTTON_MELEE = "JTMAK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_LAUNCH = "JTLAK";

    private const string JOYSTICK_TWO_CONTROLS_BUTTON_JUMP = "JTJK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_PARRY = "JTPK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_LEFTDASH = "JTLDK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_RIGHTDASH = "JTRDK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_SPELLSTANCE = "JTSSK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_USEITEM = "JTUIK";

    private const string JOYSTICK_TWO_CONTROLS_BUTTON_MAP = "JTMPK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_PAUSE = "JTPSK";

    private const string JOYSTICK_TWO_CONTROLS_BUTTON_ACCEPT = "JTAK";
    private const string JOYSTICK_TWO_CONTROLS_BUTTON_CANCEL = "JTCK";

    /// <summary>
    /// The in-memory copy of the difficulty. It is 0 until LoadGameData or SaveGameDifficultyLevel
    /// assigns it, so reading GameDifficultyLevel earlier gives 0 whatever is saved.
    /// </summary>
    private static int m_gameDifficultyLevel;

    /// <summary>
    /// These lists exist only in memory and no method here writes them to PlayerPrefs. They stay
    /// null until ResetGame or the first Add call creates them, so the getters can return null
    /// before that.
    /// </summary>
    private static List<WeaponAttachment.AttachmentType> m_spiritUsedAttachments;
    private static List<WeaponAttachment.AttachmentType> m_weaponTierTwoUsedAttachments;
    /// <summary>
    /// Tier three records pairs of attachment types rather than single types. It has its own fixed
    /// cap in AddPairToTierThreeUsedAttachments.
    /// </summary>
    private static List<Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>> m_weaponTierThreeUsedAttachments;

    /// <summary>
    /// Runs once, before the first use of any member of this class. Because of that, the
    /// GameManager lookup and the first-play wipe happen on the first call, whichever member it is.
    /// </summary>
    static PersistentManager()
    {
        // A GameObject tagged GameManager with a GameManager component must exist when the class
        // is first used. If none exists, the lookup result is null and GetComponent fails inside
        // the static constructor. The reference is kept for SetAspectDefinitionUnlocked, which
        // sends discovery text through its GUI.
        s_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        // On a fresh install, or after the flag has been cleared, everything is wiped and the
        // default unlocks are seeded. DeleteAllSaveData stores 1 under this key, so later first
        // uses skip this branch.
        if (PlayerPrefs.GetInt(FIRST_PLAY_KEY, 0) == 0)
        {
            // Delete All Saved Information
            DeleteAllSaveData();
        }
    }

    /// <summary>
    /// Only the difficulty is copied from PlayerPrefs into memory here. Every other value is read
    /// from PlayerPrefs each time its getter is called, so those values need no loading step.
    /// </summary>
    public static void LoadGameData()
    {
        LoadGameDifficultyLevel();
    }

    /**************************************************
     **************************************************
     * 
     * GAME DIFFICULTY LEVEL ACCESS METHODS
     * 
     **************************************************
     **************************************************/

    public static int GameDifficultyLevel
    {
        // Returns the cached field, not PlayerPrefs. A difficulty saved in an earlier session
        // shows here only after LoadGameData has run.
        get { return m_gameDifficultyLevel; }
    }

    /// <summary>
    /// Keeps the memory copy and the stored value equal by writing both in the same call. No range
    /// check is applied, so any int is accepted and saved.
    /// </summary>
    public static void SaveGameDifficultyLevel(int a_level)
    {
        m_gameDifficultyLevel = a_level;
        PlayerPrefs.SetInt(GAME_DIFFICULTY_LEVEL_KEY, m_gameDifficultyLevel);
    }

    private static void LoadGameDifficultyLevel()
    {
        // When no difficulty has been saved, the level defaults to 0.
        m_gameDifficultyLevel = PlayerPrefs.GetInt(GAME_DIFFICULTY_LEVEL_KEY, 0);
    }

    /**************************************************
     **************************************************
     * 
     * ATTACHMENT TIER USAGE ACCESS METHODS
     * 
     **************************************************
     **************************************************/

    public static void ResetGame()
    {
        // Clear Used Attachments
        ClearSpiritUsedAttachments();
        // Each clear creates its list if it is still null. After ResetGame, all three getters
        // return empty lists instead of null. PlayerPrefs is untouched, so this history lasts only
        // while the process runs.
        ClearTierTwoUsedAttachments();
        ClearTierThreeUsedAttachments();
    }

    /// <summary>
    /// Returns the stored list instance itself, not a copy. Callers that change it change the
    /// tracked history, and they see later clears because the Clear methods empty the same
    /// instance.
    /// </summary>
    public static List<WeaponAttachment.AttachmentType> SpiritUsedAttachments
    {
        get { return m_spiritUsedAttachments; }
    }

    public static List<WeaponAttachment.AttachmentType> WeaponTierTwoUsedAttachments
    {
        get { return m_weaponTierTwoUsedAttachments; }
    }

    public static List<Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>> WeaponTierThreeUsedAttachments
    {
        get { return m_weaponTierThreeUsedAttachments; }
    }

    /// <summary>
    /// Records that a spirit attachment type was used this run. Once the list reaches the computed
    /// maximum, the history restarts with only the new type. No duplicate check is made, so a
    /// repeated type counts toward the limit.
    /// </summary>
    public static void AddTypeToSpiritUsedAttachments(WeaponAttachment.AttachmentType a_type)
    {
        // The maximum is the number of AttachmentType values, minus three, minus this constant.
        // For example, an enum with 60 values gives a total of 57 and a maximum of 40.
        int preSpiritAttachTypes = 17;
        // Attachment count exculding null and unlockable start
        int totalAttachmentTypes = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)).Length - 2 - 1;

        int maxAttachmentTypes = totalAttachmentTypes - preSpiritAttachTypes;

        // The list grows by one per call, so testing for equality is enough to catch the moment it
        // is full. At the limit the list is emptied and the new type becomes its only entry.
        if (m_spiritUsedAttachments != null && m_spiritUsedAttachments.Count == maxAttachmentTypes)
        {
            ClearSpiritUsedAttachments();
            m_spiritUsedAttachments.Add(a_type);
        }
        else
        {
            // On the first call the list does not exist yet. ClearSpiritUsedAttachments creates
            // it, so the Add below has a list to work on.
            if (m_spiritUsedAttachments == null)
                ClearSpiritUsedAttachments();

            m_spiritUsedAttachments.Add(a_type);
        }
    }

    /// <summary>
    /// Works like the spirit version, with the same size formula and the same constant 17, but on a
    /// separate list. For example, with 60 enum values the maximum is again 40 entries before the
    /// history restarts.
    /// </summary>
    public static void AddTypeToTierTwoUsedAttachments(WeaponAttachment.AttachmentType a_type)
    {
        int preTierTwoAttachTypes = 17;
        // Attachment count exculding null and unlockable start
        int totalAttachmentTypes = System.Enum.GetValues(typeof(WeaponAttachment.AttachmentType)).Length - 2 - 1;

        int maxAttachmentTypes = totalAttachmentTypes - preTierTwoAttachTypes;

        if (m_weaponTierTwoUsedAttachments != null && m_weaponTierTwoUsedAttachments.Count == maxAttachmentTypes)
        {
            ClearTierTwoUsedAttachments();
            m_weaponTierTwoUsedAttachments.Add(a_type);
        }
        else
        {
            if (m_weaponTierTwoUsedAttachments == null)
                ClearTierTwoUsedAttachments();

            m_weaponTierTwoUsedAttachments.Add(a_type);
        }
    }

    /// <summary>
    /// The cap here is a fixed 100 pairs instead of one computed from the enum. The test is at
    /// least 100 rather than equal, and the pair is added as the first entry of the emptied list.
    /// </summary>
    public static void AddPairToTierThreeUsedAttachments(Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType> a_pair)
    {
        int maxAttachmentPairs = 100;

        if (m_weaponTierThreeUsedAttachments != null && m_weaponTierThreeUsedAttachments.Count >= maxAttachmentPairs)
        {
            ClearTierThreeUsedAttachments();
            m_weaponTierThreeUsedAttachments.Add(a_pair);
        }
        else
        {
            if (m_weaponTierThreeUsedAttachments == null)
                ClearTierThreeUsedAttachments();

            m_weaponTierThreeUsedAttachments.Add(a_pair);
        }
    }

    /// <summary>
    /// When the list already exists, it is emptied in place rather than replaced. Any caller still
    /// holding the instance from SpiritUsedAttachments then sees an empty list instead of stale
    /// data.
    /// </summary>
    private static void ClearSpiritUsedAttachments()
    {
        if (m_spiritUsedAttachments == null)
            m_spiritUsedAttachments = new List<WeaponAttachment.AttachmentType>();
        else
            m_spiritUsedAttachments.Clear();
    }

    /// <summary>
    /// Creates the tier two list when it is null and empties it in place otherwise, like the spirit
    /// version.
    /// </summary>
    private static void ClearTierTwoUsedAttachments()
    {
        if (m_weaponTierTwoUsedAttachments == null)
            m_weaponTierTwoUsedAttachments = new List<WeaponAttachment.AttachmentType>();
        else
            m_weaponTierTwoUsedAttachments.Clear();
    }

    /// <summary>
    /// Creates the tier three pair list when it is null and empties it in place otherwise, so
    /// references already handed out stay valid.
    /// </summary>
    private static void ClearTierThreeUsedAttachments()
    {
        if (m_weaponTierThreeUsedAttachments == null)
            m_weaponTierThreeUsedAttachments = new List<Pair<WeaponAttachment.AttachmentType, WeaponAttachment.AttachmentType>>();
        else
            m_weaponTierThreeUsedAttachments.Clear();
    }

    /**************************************************
     **************************************************
     * 
     * ALL SAVE DATA ACCESS METHODS
     * 
     **************************************************
     **************************************************/

    public static void DeleteAllSaveData()
    {
        // Removes every PlayerPrefs key, including control bindings, display and audio settings
        // and all progress masks. Until new values are saved, every getter here returns its
        // default.
        PlayerPrefs.DeleteAll();

        // These two characters are unlocked through their plain setters, which call no
        // achievement. The other character setters do call one when set to true.
        SetMemnonUnlocked(true);
        SetTheseusUnlocked(true);

        // Seeds the starting aspects into the aspect unlock mask. No achievement or unlock check
        // is involved, and the journal and definition masks are not touched.
        SetAspectUnlocked(Aspect.AspectType.ASPECT_Agni);
        SetAspectUnlocked(Aspect.AspectType.ASPECT_Itzli);
        SetAspectUnlocked(Aspect.AspectType.ASPECT_Loki);
        SetAspectUnlocked(Aspect.AspectType.ASPECT_Skadi);
        SetAspectUnlocked(Aspect.AspectType.ASPECT_Zephyrus);
        SetAspectUnlocked(Aspect.AspectType.ASPECT_Fortuna);

        // This write must come after DeleteAll, or it would be erased. Once stored, it stops the
        // static constructor from wiping the save again on the next launch.
        PlayerPrefs.SetInt(FIRST_PLAY_KEY, 1);
        PlayerPrefs.SetFloat(VERSION_KEY, CURRENT_VERSION_NUMBER);
    }

    /**************************************************
     **************************************************
     * 
     * CONTROL SAVE DATA ACCESS METHODS
     * 
     **************************************************
     **************************************************/

    public static ButtonType GetControls(ControlsType a_controlsType, InputType a_inputType)
    {
        // Maps a control to its per-control getter. Each getter then picks the key for the given
        // input device and returns the saved binding or that control's default.
        switch (a_controlsType)
        {
            case ControlsType.CONTROLS_MoveUp: return GetMoveUpButton(a_inputType);
            case ControlsType.CONTROLS_MoveDown: return GetMoveDownButton(a_inputType);
            case ControlsType.CONTROLS_MoveLeft: return GetMoveLeftButton(a_inputType);
            case ControlsType.CONTROLS_MoveRight: return GetMoveRightButton(a_inputType);

            case ControlsType.CONTROLS_MeleeAttack: return GetMeleeAttackButton(a_inputType);
            case ControlsType.CONTROLS_LaunchAttack: return GetLaunchAttackButton(a_inputType);

            case ControlsType.CONTROLS_Jump: return GetJumpButton(a_inputType);
            case ControlsType.CONTROLS_Parry: return GetParryButton(a_inputType);
            case ControlsType.CONTROLS_DashLeft: return GetLeftDashButton(a_inputType);
            case ControlsType.CONTROLS_DashRight: return GetRightDashButton(a_inputType);
            case ControlsType.CONTROLS_SpellStance: return GetSpellStanceButton(a_inputType);
            case ControlsType.CONTROLS_UseItem: return GetUseItemButton(a_inputType);

            case ControlsType.CONTROLS_Map: return GetMapButton(a_inputType);
            case ControlsType.CONTROLS_Pause: return GetPauseButton(a_inputType);

            case ControlsType.CONTROLS_Accept: return GetAcceptButton(a_inputType);
            case ControlsType.CONTROLS_Cancel: return GetCancelButton(a_inputType);

            // Throws for any ControlsType with no case here, unlike SetControls, which ignores
            // such values.
            default: throw new System.Exception("No Get Button Defined For Controls Type: " + a_controlsType);
        }
    }

    public static ButtonType GetMoveUpButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            // Bindings are stored as the int value of ButtonType and cast back when read. If
            // ButtonType members are reordered or inserted, saved bindings come back as different
            // buttons. The default applies only when the key is missing.
            case InputType.INPUT_Keyboard: return (ButtonType) PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_MOVEUP, (int)ButtonType.BUTTON_Keyboard_UpArrow);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVEUP, (int)ButtonType.BUTTON_Keyboard_UpArrow);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVEUP, (int)ButtonType.BUTTON_Keyboard_UpArrow);

            default: throw new System.Exception("No Move Up Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetMoveDownButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_MOVEDOWN, (int)ButtonType.BUTTON_Keyboard_DownArrow);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVEDOWN, (int)ButtonType.BUTTON_Keyboard_DownArrow);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVEDOWN, (int)ButtonType.BUTTON_Keyboard_DownArrow);

            default: throw new System.Exception("No Move Down Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetMoveLeftButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_MOVELEFT, (int)ButtonType.BUTTON_Keyboard_LeftArrow);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVELEFT, (int)ButtonType.BUTTON_Keyboard_LeftArrow);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVELEFT, (int)ButtonType.BUTTON_Keyboard_LeftArrow);

            default: throw new System.Exception("No Move Left Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetMoveRightButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_MOVERIGHT, (int)ButtonType.BUTTON_Keyboard_RightArrow);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVERIGHT, (int)ButtonType.BUTTON_Keyboard_RightArrow);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVERIGHT, (int)ButtonType.BUTTON_Keyboard_RightArrow);

            default: throw new System.Exception("No Move Right Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetMeleeAttackButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_MELEE, (int)ButtonType.BUTTON_Keyboard_Y);
            // From melee onward, each controller has its own default that names its own pad, so
            // the two controllers do not share a default binding.
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MELEE, (int)ButtonType.BUTTON_Joystick_1_Button_2);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MELEE, (int)ButtonType.BUTTON_Joystick_2_Button_2);
            
            default: throw new System.Exception("No Melee Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetLaunchAttackButton(InputType a_inputType)
    {   
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_LAUNCH, (int)ButtonType.BUTTON_Keyboard_Z);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_LAUNCH, (int)ButtonType.BUTTON_Joystick_1_Button_3);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_LAUNCH, (int)ButtonType.BUTTON_Joystick_2_Button_3);

            default: throw new System.Exception("No Launch Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetJumpButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            // The default jump bindings are the same buttons as the default Accept bindings
            // further down. Rebinding one of them does not change the other.
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_JUMP, (int)ButtonType.BUTTON_Keyboard_LeftShift);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_JUMP, (int)ButtonType.BUTTON_Joystick_1_Button_0);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_JUMP, (int)ButtonType.BUTTON_Joystick_2_Button_0);

            default: throw new System.Exception("No Jump Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetParryButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_PARRY, (int)ButtonType.BUTTON_Keyboard_A);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_PARRY, (int)ButtonType.BUTTON_Joystick_1_Button_1);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_PARRY, (int)ButtonType.BUTTON_Joystick_2_Button_1);

            default: throw new System.Exception("No Parry Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetLeftDashButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_LEFTDASH, (int)ButtonType.BUTTON_Keyboard_W);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_LEFTDASH, (int)ButtonType.BUTTON_Joystick_1_Button_4);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_LEFTDASH, (int)ButtonType.BUTTON_Joystick_2_Button_4);

            default: throw new System.Exception("No Left Dash Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetRightDashButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_RIGHTDASH, (int)ButtonType.BUTTON_Keyboard_R);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_RIGHTDASH, (int)ButtonType.BUTTON_Joystick_1_Button_5);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_RIGHTDASH, (int)ButtonType.BUTTON_Joystick_2_Button_5);

            default: throw new System.Exception("No Right Dash Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetSpellStanceButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_SPELLSTANCE, (int)ButtonType.BUTTON_Keyboard_V);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_SPELLSTANCE, (int)ButtonType.BUTTON_Joystick_1_Button_8);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_SPELLSTANCE, (int)ButtonType.BUTTON_Joystick_2_Button_8);

            default: throw new System.Exception("No Spell Stance Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetUseItemButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_USEITEM, (int)ButtonType.BUTTON_Keyboard_T);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_USEITEM, (int)ButtonType.BUTTON_Joystick_1_Button_9);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_USEITEM, (int)ButtonType.BUTTON_Joystick_2_Button_9);

            default: throw new System.Exception("No Spell Stance Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetMapButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_MAP, (int)ButtonType.BUTTON_Keyboard_P);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MAP, (int)ButtonType.BUTTON_Joystick_1_Button_6);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MAP, (int)ButtonType.BUTTON_Joystick_2_Button_6);

            default: throw new System.Exception("No Map Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetPauseButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_PAUSE, (int)ButtonType.BUTTON_Keyboard_Esc);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_PAUSE, (int)ButtonType.BUTTON_Joystick_1_Button_7);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_PAUSE, (int)ButtonType.BUTTON_Joystick_2_Button_7);

            default: throw new System.Exception("No Pause Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetAcceptButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            // These defaults equal the Jump defaults, and the keyboard Cancel default equals the
            // keyboard Pause default. Each control still has its own key, so rebinding one leaves
            // the other unchanged.
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_ACCEPT, (int)ButtonType.BUTTON_Keyboard_LeftShift);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_ACCEPT, (int)ButtonType.BUTTON_Joystick_1_Button_0);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_ACCEPT, (int)ButtonType.BUTTON_Joystick_2_Button_0);

            default: throw new System.Exception("No Accept Button Defined For: " + a_inputType);
        }
    }

    public static ButtonType GetCancelButton(InputType a_inputType)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: return (ButtonType)PlayerPrefs.GetInt(KEYBOARD_CONTROLS_BUTTON_CANCEL, (int)ButtonType.BUTTON_Keyboard_Esc);
            case InputType.INPUT_JoystickOne: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_ONE_CONTROLS_BUTTON_CANCEL, (int)ButtonType.BUTTON_Joystick_1_Button_1);
            case InputType.INPUT_JoystickTwo: return (ButtonType)PlayerPrefs.GetInt(JOYSTICK_TWO_CONTROLS_BUTTON_CANCEL, (int)ButtonType.BUTTON_Joystick_2_Button_1);

            default: throw new System.Exception("No Cancel Button Defined For: " + a_inputType);
        }
    }

    /// <summary>
    /// Routes a new binding to the per-control setter. Unknown controls are ignored without error.
    /// No check is made for conflicts, so two controls can end up bound to the same button.
    /// </summary>
    public static void SetControls(ControlsType a_controlsType, InputType a_inputType, ButtonType a_buttonType)
    {
        switch (a_controlsType)
        {
            case ControlsType.CONTROLS_MoveUp: SetMoveUpButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_MoveDown: SetMoveDownButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_MoveLeft: SetMoveLeftButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_MoveRight: SetMoveRightButton(a_inputType, a_buttonType);
                break;

            case ControlsType.CONTROLS_MeleeAttack: SetMeleeAttackButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_LaunchAttack: SetLaunchAttackButton(a_inputType, a_buttonType);
                break;

            case ControlsType.CONTROLS_Jump: SetJumpButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_Parry: SetParryButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_DashLeft: SetLeftDashButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_DashRight: SetRightDashButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_SpellStance: SetSpellStanceButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_UseItem: SetUseItemButton(a_inputType, a_buttonType);
                break;

            case ControlsType.CONTROLS_Map: SetMapButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_Pause: SetPauseButton(a_inputType, a_buttonType);
                break;

            case ControlsType.CONTROLS_Accept: SetAcceptButton(a_inputType, a_buttonType);
                break;
            case ControlsType.CONTROLS_Cancel: SetCancelButton(a_inputType, a_buttonType);
                break;
        }
    }

    public static void SetMoveUpButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            // Writes the enum's int value. The matching getter casts it back, so a stored value is
            // read back exactly as it was set.
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_MOVEUP, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVEUP, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVEUP, (int)a_type);
                break;
        }
    }

    public static void SetMoveDownButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_MOVEDOWN, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVEDOWN, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVEDOWN, (int)a_type);
                break;
        }
    }

    public static void SetMoveLeftButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_MOVELEFT, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVELEFT, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVELEFT, (int)a_type);
                break;
        }
    }

    public static void SetMoveRightButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_MOVERIGHT, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MOVERIGHT, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MOVERIGHT, (int)a_type);
                break;
        }
    }

    public static void SetMeleeAttackButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_MELEE, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MELEE, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MELEE, (int)a_type);
                break;
        }
    }

    public static void SetLaunchAttackButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_LAUNCH, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_LAUNCH, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_LAUNCH, (int)a_type);
                break;
        }
    }

    public static void SetJumpButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_JUMP, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_JUMP, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_JUMP, (int)a_type);
                break;
        }
    }

    public static void SetParryButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_PARRY, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_PARRY, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_PARRY, (int)a_type);
                break;
        }
    }

    public static void SetLeftDashButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_LEFTDASH, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_LEFTDASH, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_LEFTDASH, (int)a_type);
                break;
        }
    }

    public static void SetRightDashButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_RIGHTDASH, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_RIGHTDASH, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_RIGHTDASH, (int)a_type);
                break;
        }
    }

    public static void SetSpellStanceButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_SPELLSTANCE, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_SPELLSTANCE, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_SPELLSTANCE, (int)a_type);
                break;
        }
    }

    public static void SetUseItemButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_USEITEM, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_USEITEM, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_USEITEM, (int)a_type);
                break;
        }
    }

    public static void SetMapButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_MAP, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_MAP, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_MAP, (int)a_type);
                break;
        }
    }

    public static void SetPauseButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_PAUSE, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_PAUSE, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_PAUSE, (int)a_type);
                break;
        }
    }

    public static void SetAcceptButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_ACCEPT, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_ACCEPT, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_ACCEPT, (int)a_type);
                break;
        }
    }

    public static void SetCancelButton(InputType a_inputType, ButtonType a_type)
    {
        switch (a_inputType)
        {
            case InputType.INPUT_Keyboard: PlayerPrefs.SetInt(KEYBOARD_CONTROLS_BUTTON_CANCEL, (int)a_type);
                break;
            case InputType.INPUT_JoystickOne: PlayerPrefs.SetInt(JOYSTICK_ONE_CONTROLS_BUTTON_CANCEL, (int)a_type);
                break;
            case InputType.INPUT_JoystickTwo: PlayerPrefs.SetInt(JOYSTICK_TWO_CONTROLS_BUTTON_CANCEL, (int)a_type);
                break;
        }
    }

    /**************************************************
     **************************************************
     * 
     * CONFIGURATION SAVE DATA ACCESS METHODS
     * 
     **************************************************
     **************************************************/

    /* General Config Saving */
    public static bool GetFullscreen()
    {
        // Defaults to fullscreen. Only a stored 1 reads as true, so any other stored value reads
        // as windowed.
        if (PlayerPrefs.GetInt(IS_FULLSCREEN_KEY, 1) == 1)
            return true;
        return false;
    }

    public static void SetFullscreen(bool a_fullscreen)
    {
        if (a_fullscreen)
            PlayerPrefs.SetInt(IS_FULLSCREEN_KEY, 1);
        else
            PlayerPrefs.SetInt(IS_FULLSCREEN_KEY, 0);
    }

    /// <summary>
    /// Returns a stored int with a default of 0. No range check is made on reading or writing, so
    /// the caller must interpret the number and check its bounds.
    /// </summary>
    public static int GetScreenResolution()
    {
        return PlayerPrefs.GetInt(SCREEN_RESOLUTION_KEY, 0);
    }

    public static void SetScreenResolution(int a_resolution)
    {
        PlayerPrefs.SetInt(SCREEN_RESOLUTION_KEY, a_resolution);
    }

    /// <summary>
    /// The volume getters return defaults of 0.85 for music and 0.9 for effects when nothing is
    /// stored. The setters below store any float without clamping.
    /// </summary>
    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 0.85f);
    }

    public static void SetMusicVolume(float a_volume)
    {
        PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, a_volume);
    }

    public static float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat(SFX_VOLUME_KEY, 0.9f);
    }

    public static void SetSFXVolume(float a_volume)
    {
        PlayerPrefs.SetFloat(SFX_VOLUME_KEY, a_volume);
    }

    /// <summary>
    /// When no level is stored, the default is 2, which is one of the values SetAntiAliasingLevel
    /// accepts.
    /// </summary>
    public static int GetAntiAliasingLevel()
    {
        return PlayerPrefs.GetInt(ALIASING_LEVEL_KEY, 2);
    }

    public static void SetAntiAliasingLevel(int a_level)
    {
        // Only 0, 2, 4 or 8 is saved. Any other value, such as 3, is ignored without error and the
        // previous setting stays.
        if (a_level == 0 || a_level == 2 || a_level == 4 || a_level == 8)
            PlayerPrefs.SetInt(ALIASING_LEVEL_KEY, a_level);
    }

    /// <summary>
    /// Defaults to enabled. Only a stored 0 reads as false, which is the reverse of the fullscreen
    /// test, where only 1 reads as true.
    /// </summary>
    public static bool GetVSyncEnabled()
    {
        if (PlayerPrefs.GetInt(VSYNC_ENABLED_KEY, 1) == 0)
            return false;
        else
            return true;
    }

    public static void SetVSyncEnabled(bool a_enabled)
    {
        if (a_enabled)
            PlayerPrefs.SetInt(VSYNC_ENABLED_KEY, 1);
        else
            PlayerPrefs.SetInt(VSYNC_ENABLED_KEY, 0);
    }

    /// <summary>
    /// The minimap auto-toggle defaults to on when nothing is stored, and any nonzero value reads
    /// as true.
    /// </summary>
    public static bool GetAutoToggleMinimap()
    {
        if (PlayerPrefs.GetInt(AUTO_TOGGLE_MINIMAP_KEY, 1) == 0)
            return false;
        else
            return true;
    }

    public static void SetAutoToggleMinimap(bool a_value)
    {
        if (a_value)
            PlayerPrefs.SetInt(AUTO_TOGGLE_MINIMAP_KEY, 1);
        else
            PlayerPrefs.SetInt(AUTO_TOGGLE_MINIMAP_KEY, 0);
    }

    /// <summary>
    /// Eight-way aiming defaults to off, and any nonzero stored value reads as true.
    /// </summary>
    public static bool GetEightWayAiming()
    {
        if (PlayerPrefs.GetInt(EIGHT_WAY_AIM_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    public static void SetEightWayAiming(bool a_value)
    {
        if (a_value)
            PlayerPrefs.SetInt(EIGHT_WAY_AIM_KEY, 1);
        else
            PlayerPrefs.SetInt(EIGHT_WAY_AIM_KEY, 0);
    }

    /// <summary>
    /// Defaults to 2. The setter below stores any int unchecked.
    /// </summary>
    public static int GetPostProcessingLevel()
    {
        return PlayerPrefs.GetInt(POST_PROCESSING_LEVEL_KEY, 2);
    }

    public static void SetPostProcessingLevel(int a_level)
    {
        PlayerPrefs.SetInt(POST_PROCESSING_LEVEL_KEY, a_level);
    }

    /* Playable Unlock Status Saving */
    public static bool GetMemnonUnlocked()
    {
        if (PlayerPrefs.GetInt(MEMNON_UNLOCKED_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    public static void SetMemnonUnlocked(bool a_value)
    {
        if (a_value)
            PlayerPrefs.SetInt(MEMNON_UNLOCKED_KEY, 1);
        else
            PlayerPrefs.SetInt(MEMNON_UNLOCKED_KEY, 0);
    }

    public static bool GetTheseusUnlocked()
    {
        if (PlayerPrefs.GetInt(THESEUS_UNLOCKED_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    public static void SetTheseusUnlocked(bool a_value)
    {
        if (a_value)
            PlayerPrefs.SetInt(THESEUS_UNLOCKED_KEY, 1);
        else
            PlayerPrefs.SetInt(THESEUS_UNLOCKED_KEY, 0);
    }

    public static bool GetGilgameshUnlocked()
    {
        if (PlayerPrefs.GetInt(GILGAMESH_UNLOCKED_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Setting true also calls the matching achievement each time. Setting false only clears the
    /// stored flag and leaves any achievement already granted unchanged. The Chulainn, Ghat, Midas
    /// and Hanuman setters follow the same pattern.
    /// </summary>
    public static void SetGilgameshUnlocked(bool a_value)
    {
        if (a_value)
        {
            PlayerPrefs.SetInt(GILGAMESH_UNLOCKED_KEY, 1);
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_UNLOCK_GIL);
        }
        else
            PlayerPrefs.SetInt(GILGAMESH_UNLOCKED_KEY, 0);
    }

    public static bool GetChulainnUnlocked()
    {
        if (PlayerPrefs.GetInt(CHULAINN_UNLOCKED_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    public static void SetChulainnUnlocked(bool a_value)
    {
        if (a_value)
        {
            PlayerPrefs.SetInt(CHULAINN_UNLOCKED_KEY, 1);
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_UNLOCK_CHU);
        }
        else
            PlayerPrefs.SetInt(CHULAINN_UNLOCKED_KEY, 0);
    }

    public static bool GetGhatUnlocked()
    {
        if (PlayerPrefs.GetInt(GHAT_UNLOCKED_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    public static void SetGhatUnlocked(bool a_value)
    {
        if (a_value)
        {
            PlayerPrefs.SetInt(GHAT_UNLOCKED_KEY, 1);
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_UNLOCK_GHAT);
        }
        else
            PlayerPrefs.SetInt(GHAT_UNLOCKED_KEY, 0);
    }

    public static bool GetMidasUnlocked()
    {
        if (PlayerPrefs.GetInt(MIDAS_UNLOCKED_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    public static void SetMidasUnlocked(bool a_value)
    {
        if (a_value)
        {
            PlayerPrefs.SetInt(MIDAS_UNLOCKED_KEY, 1);
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_UNLOCK_MIDAS);
        }
        else
            PlayerPrefs.SetInt(MIDAS_UNLOCKED_KEY, 0);
    }

    public static bool GetHanumanUnlocked()
    {
        if (PlayerPrefs.GetInt(HANUMAN_UNLOCKED_KEY, 0) == 0)
            return false;
        else
            return true;
    }

    public static void SetHanumanUnlocked(bool a_value)
    {
        if (a_value)
        {
            PlayerPrefs.SetInt(HANUMAN_UNLOCKED_KEY, 1);
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_UNLOCK_HANUMAN);
        }
        else
            PlayerPrefs.SetInt(HANUMAN_UNLOCKED_KEY, 0);
    }

    /* Playable Player Unlock Status Saving */
    public static bool GetPlayerUnlocked(UnlockType a_type)
    {
        switch (a_type)
        {

            case UnlockType.UNLOCK_GilgameshPlayer:
                if (PlayerPrefs.GetInt(GILGAMESH_PLAYER_UNLOCKED_KEY, 0) == 0)
                    return false;
                else
                    return true;
            case UnlockType.UNLOCK_ChulainnPlayer:
                if (PlayerPrefs.GetInt(CHULAINN_PLAYER_UNLOCKED_KEY, 0) == 0)
                    return false;
                else
                    return true;
            case UnlockType.UNLOCK_GhatPlayer:
                if (PlayerPrefs.GetInt(GHAT_PLAYER_UNLOCKED_KEY, 0) == 0)
                    return false;
                else
                    return true;
            case UnlockType.UNLOCK_MidasPlayer:
                if (PlayerPrefs.GetInt(MIDAS_PLAYER_UNLOCKED_KEY, 0) == 0)
                    return false;
                else
                    return true;
            // Any UnlockType not listed reads as false, not as an error.
            default:
                return false;

        }
    }

    /// <summary>
    /// Can only set these flags, never clear them. Unlisted types are ignored. No achievement is
    /// involved here.
    /// </summary>
    public static void SetPlayerUnlocked(UnlockType a_type)
    {
        switch (a_type)
        {
            case UnlockType.UNLOCK_GilgameshPlayer:
                PlayerPrefs.SetInt(GILGAMESH_PLAYER_UNLOCKED_KEY, 1);
                break;
            case UnlockType.UNLOCK_ChulainnPlayer:
                PlayerPrefs.SetInt(CHULAINN_PLAYER_UNLOCKED_KEY, 1);
                break;
            case UnlockType.UNLOCK_GhatPlayer:
                PlayerPrefs.SetInt(GHAT_PLAYER_UNLOCKED_KEY, 1);
                break;
            case UnlockType.UNLOCK_MidasPlayer:
                PlayerPrefs.SetInt(MIDAS_PLAYER_UNLOCKED_KEY, 1);
                break;
        }
    }

    /* Influence Saving */
    public static int GetTotalInfluenceCount()
    {
        return PlayerPrefs.GetInt(TOTAL_INFLUENCE_KEY, 0);
    }

    public static void SetTotalInfluenceCount(int a_amount)
    {
        // Adds the amount to the saved total rather than replacing it. For example, a stored 120
        // plus a call with 30 stores 150. Zero and negative amounts are ignored, so the total
        // never decreases here.
        if (a_amount > 0)
        {
            PlayerPrefs.SetInt(TOTAL_INFLUENCE_KEY, PlayerPrefs.GetInt(TOTAL_INFLUENCE_KEY, 0) + a_amount);
            // The check runs after the write, so UnlockManager receives the updated total, for
            // example 150 and not 120.
            UnlockManager.CheckInfluenceCount(GetTotalInfluenceCount());
        }
    }

    /* Equipped Spell Saving */
    public static bool GetSpellEquipped(Spell.SpellType a_type)
    {
        // Each spell type owns the bit at its enum value. A type of 3 tests mask bit 3, so a mask
        // of 8 reads as equipped for type 3 only.
        if ((PlayerPrefs.GetInt(SPELL_EQUIPPED_KEY, 0) & (1 << (int)a_type)) == 0)
            return false;
        else
            return true;
    }

    public static void SetSpellEquipped(Spell.SpellType a_type)
    {
        // The equip check runs only when a new bit is set. Calling again for a spell already
        // equipped leaves the mask alone and does not run UnlockManager's count check again.
        if (GetSpellEquipped(a_type) == false)
        {
            PlayerPrefs.SetInt(SPELL_EQUIPPED_KEY, PlayerPrefs.GetInt(SPELL_EQUIPPED_KEY, 0)
                | 1 << (int)a_type);
            UnlockManager.CheckSpellEquipCount(GetTotalSpellsEquipped());
        }
    }

    /// <summary>
    /// Counts the spells ever equipped as the number of set bits in the mask, using
    /// DravalixMath.GetNumberOfSetBits. A mask of 11 has bits 0, 1 and 3 set and gives 3.
    /// </summary>
    public static int GetTotalSpellsEquipped()
    {
        return DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(SPELL_EQUIPPED_KEY, 0));
    }

    /* Aspect Definition/Unlock Status Saving */
    public static bool GetAspectDefinitionUnlocked(Aspect.AspectType a_type,
        Aspect.AspectDefinitionType a_defType)
    {
        switch (a_defType)
        {
            case Aspect.AspectDefinitionType.DEFINITION_Weapon:
                if ((PlayerPrefs.GetInt(ASPECT_WEAPON_DEFINITION_KEY, 0) & (1 << (int)a_type)) == 0)
                    return false;
                else
                    return true;

            case Aspect.AspectDefinitionType.DEFINITION_Player:
                if ((PlayerPrefs.GetInt(ASPECT_PLAYER_DEFINITION_KEY, 0) & (1 << (int)a_type)) == 0)
                    return false;
                else
                    return true;

            case Aspect.AspectDefinitionType.DEFINITION_Spell:
                if ((PlayerPrefs.GetInt(ASPECT_SPELL_DEFINITION_KEY, 0) & (1 << (int)a_type)) == 0)
                    return false;
                else
                    return true;

            default:
                // Unknown definition types throw here. SetAspectDefinitionUnlocked calls this
                // method first, so it fails the same way before any sound or write happens.
                throw new System.Exception(a_defType.ToString() + " is not a proper Aspect Definition Type");
        }
    }

    public static void SetAspectDefinitionUnlocked(Aspect.AspectType a_type,
        Aspect.AspectDefinitionType a_defType)
    {
        // Everything in this block happens only when a definition becomes newly unlocked, so
        // repeated calls cause no sound, journal change or GUI text.
        if (GetAspectDefinitionUnlocked(a_type, a_defType) == false)
        {
            // The sound plays before the mask is written. The bit is then set before
            // SetJournalAspectDiscovered runs, so that method's count of at least 60 definitions
            // already includes this one.
            SoundManager.PlayOneShotMenuAudio(SoundType.SOUND_UncoverAspect);

            switch (a_defType)
            {
                case Aspect.AspectDefinitionType.DEFINITION_Weapon:
                    PlayerPrefs.SetInt(ASPECT_WEAPON_DEFINITION_KEY, PlayerPrefs.GetInt(ASPECT_WEAPON_DEFINITION_KEY, 0)
                        | 1 << (int)a_type);
                    break;

                case Aspect.AspectDefinitionType.DEFINITION_Player:
                    PlayerPrefs.SetInt(ASPECT_PLAYER_DEFINITION_KEY, PlayerPrefs.GetInt(ASPECT_PLAYER_DEFINITION_KEY, 0)
                        | 1 << (int)a_type);
                    break;

                case Aspect.AspectDefinitionType.DEFINITION_Spell:
                    PlayerPrefs.SetInt(ASPECT_SPELL_DEFINITION_KEY, PlayerPrefs.GetInt(ASPECT_SPELL_DEFINITION_KEY, 0)
                        | 1 << (int)a_type);
                    break;
            }

            // Unlock Aspect In Journal

            SetJournalAspectDiscovered(a_type);

            // Recently Unlocked Aspects Are NOT Viewed By Default
            SetJournalAspectViewed(a_type.ConvertToJournalPage(), false);

            // Send Discovery Text To User
            s_gameManager.GUI.SendDiscoveryText(a_type.ConvertToJournalPage());

            // Reports the summed total across all three definition masks. For example, 5 weapon, 3
            // player and 2 spell bits give 10.
            UnlockManager.CheckAspectDefinitionCount(GetTotalAspectDefinitionsUnlocked());
        }
    }

    /// <summary>
    /// Adds the set-bit counts of the weapon, player and spell definition masks. Both the
    /// 60-definition achievement test and GetJournalTotalDiscovered use this sum.
    /// </summary>
    public static int GetTotalAspectDefinitionsUnlocked()
    {
        int sum = 0;
        sum += DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(ASPECT_WEAPON_DEFINITION_KEY, 0));
        sum += DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(ASPECT_PLAYER_DEFINITION_KEY, 0));
        sum += DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(ASPECT_SPELL_DEFINITION_KEY, 0));
        return sum;
    }

    public static bool GetAspectUnlocked(Aspect.AspectType a_type)
    {
        // Uses a mask separate from the definition masks. An aspect can be unlocked here while
        // none of its definitions are.
        if ((PlayerPrefs.GetInt(ASPECT_UNLOCKED_KEY, 0) & (1 << (int)a_type)) == 0)
            return false;
        else
            return true;
    }

    public static void SetAspectUnlocked(Aspect.AspectType a_type)
    {
        // ORs in the aspect's bit only when it is not already set. No sound, journal update or
        // achievement follows, unlike SetAspectDefinitionUnlocked.
        if (GetAspectUnlocked(a_type) == false)
            PlayerPrefs.SetInt(ASPECT_UNLOCKED_KEY, PlayerPrefs.GetInt(ASPECT_UNLOCKED_KEY, 0)
                | 1 << (int)a_type);
    }

    /* Gameplay Unlock Status Saving */
    public static bool GetSpiritUnlocked(WeaponAttachment.AttachmentType a_type)
    {
        // Types below 43 read as unlocked without looking at the mask. Higher types map to bit
        // a_type minus 44, so type 50 tests bit 6.
        if ((int)a_type < 43)
            return true;
        else if ((PlayerPrefs.GetInt(SPIRIT_UNLOCKED_KEY, 0) & (1 << ((int)a_type - 44))) == 0)
            return false;
        else
            return true;
    }

    public static void SetSpiritUnlocked(WeaponAttachment.AttachmentType a_type)
    {
        // Only types 44 to 58 are stored, in bits 0 to 14. Any other type is ignored without
        // error.
        if ((int)a_type > 43 &&
            (int)a_type < 59)
            PlayerPrefs.SetInt(SPIRIT_UNLOCKED_KEY, PlayerPrefs.GetInt(SPIRIT_UNLOCKED_KEY, 0)
                | 1 << ((int)a_type - 44));
    }

    public static bool GetBossDefeated(BossType a_type)
    {
        // Tests the bit at the boss type's enum value, with no range check. Bosses that
        // SetBossDefeated never stores read as not defeated.
        if ((PlayerPrefs.GetInt(BOSS_DEFEATED_KEY, 0) & (1 << (int)a_type)) == 0)
            return false;
        else
            return true;
    }

    public static void SetBossDefeated(BossType a_type)
    {
        // Only types 2 to 20 are recorded. The achievement check runs after the write, so the boss
        // just defeated counts toward it.
        if ((int)a_type > 1 &&
            (int)a_type < 21)
        {
            PlayerPrefs.SetInt(BOSS_DEFEATED_KEY, PlayerPrefs.GetInt(BOSS_DEFEATED_KEY, 0)
                | 1 << (int)a_type);
            if (GetAllGruntiesKilled() == true)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_KILL_GRUNTYS);
        }
    }

    /// <summary>
    /// Only player types 1 to 7 are recorded. No getter is provided for this mask.
    /// </summary>
    public static void SetPlayerBossDefeated(PlayerType a_type)
    {
        if ((int)a_type > 0 &&
            (int)a_type < 8)
        {
            PlayerPrefs.SetInt(PLAYER_BOSS_DEFEATED_KEY, PlayerPrefs.GetInt(PLAYER_BOSS_DEFEATED_KEY, 0) | 1 << (int)a_type);
            // Only bits 1 to 7 can be set here, so a count of 7 means every one of those player
            // types has been defeated.
            if (DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(PLAYER_BOSS_DEFEATED_KEY, 0)) >= 7)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_KILL_ALL_PLAYERS);
        }
    }

    public static bool GetWeaponUnlocked(Weapon.WeaponType a_type)
    {
        // Types below 31 read as unlocked. Higher types map to bit a_type minus 32, so type 34
        // tests bit 2.
        if ((int)a_type < 31)
            return true;
        else if ((PlayerPrefs.GetInt(WEAPON_UNLOCKED_KEY, 0) & (1 << ((int)a_type - 32))) == 0)
            return false;
        else
            return true;
    }

    public static void SetWeaponUnlocked(Weapon.WeaponType a_type)
    {
        // Only types 32 to 37 are stored, in bits 0 to 5.
        if ((int)a_type > 31 &&
            (int)a_type < 38)
            PlayerPrefs.SetInt(WEAPON_UNLOCKED_KEY, PlayerPrefs.GetInt(WEAPON_UNLOCKED_KEY, 0)
                | 1 << ((int)a_type - 32));
    }

    public static bool GetSpellUnlocked(Spell.SpellType a_type)
    {
        // Only types 28 to 34 look at the mask, and every other type reads as unlocked. Type 31
        // maps to bit 2.
        if ((int)a_type < 28 || (int)a_type > 34)
            return true;
        else if ((PlayerPrefs.GetInt(SPELL_UNLOCKED_KEY, 0) & (1 << ((int)a_type - 29))) == 0)
            return false;
        else
            return true;
    }

    public static void SetSpellUnlocked(Spell.SpellType a_type)
    {
        // Only types 29 to 33 are stored, in bits 0 to 4.
        if ((int)a_type > 28 && (int)a_type < 34)
            PlayerPrefs.SetInt(SPELL_UNLOCKED_KEY, PlayerPrefs.GetInt(SPELL_UNLOCKED_KEY, 0)
                | 1 << ((int)a_type - 29));
    }

    public static bool GetDefeatedGameWith(PlayerType a_type)
    {
        // Tests the bit at the player type's enum value.
        if ((PlayerPrefs.GetInt(DEFEATED_GAME_WITH_KEY, 0) & (1 << (int)a_type)) == 0)
            return false;
        else
            return true;
    }

    public static void SetDefeatedGameWith(PlayerType a_type)
    {
        // No range check is made here. Whatever the player type, its enum value becomes the shift
        // amount.
        PlayerPrefs.SetInt(DEFEATED_GAME_WITH_KEY, PlayerPrefs.GetInt(DEFEATED_GAME_WITH_KEY, 0) | 1 << (int)a_type);
        // This achievement call runs on every win, including repeat wins with the same character.
        Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME);

        // Counts the distinct player types that have won. When the count reaches 7, the
        // all-characters achievement is called.
        if (DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(DEFEATED_GAME_WITH_KEY, 0)) >= 7)
            Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_BEAT_GAME_ALL_CHARS);
    }

    public static bool GetGameDefeated()
    {
        // True once any win has been recorded under any player type.
        return DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(DEFEATED_GAME_WITH_KEY, 0)) > 0;
    }

    public static float GetUniqueScaler()
    {
        // Returns the accumulated float, which is 0 when nothing is stored.
        return PlayerPrefs.GetFloat(UNIQUE_DROP_SCALE_KEY, 0.0f);
    }

    public static void SetUniqueScaler(float a_increaseAmount)
    {
        // Adds to the stored value instead of replacing it. Starting at 0, two calls with 0.25
        // leave 0.5. A negative argument lowers the value.
        PlayerPrefs.SetFloat(UNIQUE_DROP_SCALE_KEY, PlayerPrefs.GetFloat(UNIQUE_DROP_SCALE_KEY, 0.0f) + a_increaseAmount);
    }

    public static void ResetUniqueScaler()
    {
        // Puts the scaler back to 0. This is the only method here that lowers it, apart from
        // SetUniqueScaler called with a negative amount.
        PlayerPrefs.SetFloat(UNIQUE_DROP_SCALE_KEY, 0.0f);
    }

    /* Journal Discovery/Viewed Status Saving */

    /* Journal Aspect Logging */

    public static bool GetJournalAspectDiscovered(Aspect.AspectType a_type)
    {
        // Check Aspect Is Within Journal Scope
        if ((int)a_type <= 0 || (int)a_type >= 22)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_ASPECT_DISCOVERED_KEY, 0) & (1 << (int)a_type)) == 0)
            return false;
        else
            return true;
    }

    public static void SetJournalAspectDiscovered(Aspect.AspectType a_type)
    {
        // Only aspect types 1 to 21 are recorded, at bit a_type. That makes 21 the largest
        // possible count, which is the threshold GetJournalTotalDiscovered uses.
        if ((int)a_type > 0 && (int)a_type < 22)
        {
            PlayerPrefs.SetInt(JOURNAL_ASPECT_DISCOVERED_KEY, PlayerPrefs.GetInt(JOURNAL_ASPECT_DISCOVERED_KEY, 0)
                | 1 << (int)a_type);
            // This test uses the definition total, not the journal total, so the blessing
            // achievement depends on definitions unlocked. Both achievement checks run after the
            // new bit is written.
            if (GetTotalAspectDefinitionsUnlocked() >= 60)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_BLESSINGS);
            // Every discovery setter ends with this call. The all-discovered achievement is
            // granted by whichever discovery completes the last category.
            if (GetJournalTotalDiscovered() == true)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_ALL);
        }
    }

    /* Journal Breath Logging */

    public static bool GetJournalBreathDiscovered(Breath.BreathType a_type)
    {
        // Check Breath Is Within Journal Scope
        if ((int)a_type <= 0 || (int)a_type >= 22)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_BREATH_DISCOVERED_KEY, 0) & (1 << (int)a_type)) == 0)
            return false;
        else
            return true;
    }

    public static void SetJournalBreathDiscovered(Breath.BreathType a_type)
    {
        // Breath types 1 to 21 go into bits 1 to 21. A count of 21 therefore means every accepted
        // breath type has been discovered.
        if ((int)a_type > 0 && (int)a_type < 22)
        {
            PlayerPrefs.SetInt(JOURNAL_BREATH_DISCOVERED_KEY, PlayerPrefs.GetInt(JOURNAL_BREATH_DISCOVERED_KEY, 0)
                | 1 << (int)a_type);
            if (GetTotalJournalBreathDiscoveries() >= 21)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_BREATHS);
            if (GetJournalTotalDiscovered() == true)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_ALL);
        }
    }

    /* Journal Spirit Logging */

    public static bool GetJournalSpiritDiscovered(WeaponAttachment.AttachmentType a_type)
    {
        // Check Spirit Is Within Journal Scope
        if ((int)a_type <= 0 || (int)a_type >= 59 || a_type == WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart)
            return false;
        else if ((int)a_type <= 29)
        {
            // Spirits up to type 29 use the low mask at their own value, so type 12 tests bit 12
            // of the low mask.
            if ((PlayerPrefs.GetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_LOW, 0) & (1 << (int)a_type)) == 0)
                return false;
            else
                return true;
        }
        else
        {
            // Higher spirits use the high mask, moved down by 29. Type 35 tests bit 6 of the high
            // mask.
            if ((PlayerPrefs.GetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_HIGH, 0) & (1 << ((int)a_type - 29))) == 0)
                return false;
            else
                return true;
        }
    }

    public static void SetJournalSpiritDiscovered(WeaponAttachment.AttachmentType a_type)
    {
        // Accepts types 1 to 58 except ATTACHMENT_UnlockableStart. That value is never recorded,
        // even if it falls inside the range.
        if ((int)a_type > 0 && (int)a_type < 59 && a_type != WeaponAttachment.AttachmentType.ATTACHMENT_UnlockableStart)
        {
            if ((int)a_type <= 29)
            {
                PlayerPrefs.SetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_LOW, PlayerPrefs.GetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_LOW, 0)
                    | 1 << (int)a_type);
            }
            else
            {
                PlayerPrefs.SetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_HIGH, PlayerPrefs.GetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_HIGH, 0)
                    | 1 << ((int)a_type - 29));
            }
            // The count adds the set bits of both spirit masks.
            if (GetTotalJournalSpiritDiscoveries() >= 57)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_SPIRITS);
            if (GetJournalTotalDiscovered() == true)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_ALL);
        }
    }

    /* Journal Weapon Logging */

    public static bool GetJournalWeaponDiscovered(JournalPage a_type)
    {
        // Check Weapon Is Within Journal Scope
        if ((int)a_type <= 106 || (int)a_type >= 123)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_WEAPON_DISCOVERED_KEY, 0) & (1 << ((int)a_type - 106))) == 0)
            return false;
        else
            return true;
    }

    public static void SetJournalWeaponDiscovered(JournalPage a_type)
    {
        // Takes journal pages, not weapon types. Pages 107 to 122 map to bits 1 to 16, so page 110
        // sets bit 4 and a count of 16 means every accepted page.
        if ((int)a_type > 106 && (int)a_type < 123)
        {
            PlayerPrefs.SetInt(JOURNAL_WEAPON_DISCOVERED_KEY, PlayerPrefs.GetInt(JOURNAL_WEAPON_DISCOVERED_KEY, 0)
                    | 1 << ((int)a_type - 106));
            if (GetTotalJournalWeaponDiscoveries() >= 16)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_WEAPONS);
            if (GetJournalTotalDiscovered() == true)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_ALL);
        }
    }

    /* Journal Spell Logging */

    public static bool GetJournalSpellDiscovered(JournalPage a_type)
    {
        // Check Spell Is Within Journal Scope
        if ((int)a_type <= 124 || (int)a_type >= 139)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_SPELL_DISCOVERED_KEY, 0) & (1 << ((int)a_type - 124))) == 0)
            return false;
        else
            return true;
    }

    public static void SetJournalSpellDiscovered(JournalPage a_type)
    {
        // Spell pages 125 to 138 map to bits 1 to 14, so page 130 sets bit 6 and a count of 14
        // covers every accepted page.
        if ((int)a_type > 124 && (int)a_type < 139)
        {
            PlayerPrefs.SetInt(JOURNAL_SPELL_DISCOVERED_KEY, PlayerPrefs.GetInt(JOURNAL_SPELL_DISCOVERED_KEY, 0)
                    | 1 << ((int)a_type - 124));
            if (GetTotalJournalSpellDiscoveries() >= 14)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_SPELLS);
            if (GetJournalTotalDiscovered() == true)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_DISCOVER_ALL);
        }
    }

    /* Journal Total To Unlock Achievement */

    // Aspect
    public static int GetTotalJournalAspectDiscoveries()
    {
        return DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(JOURNAL_ASPECT_DISCOVERED_KEY, 0));
    }

    // Breath
    public static int GetTotalJournalBreathDiscoveries()
    {
        return DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(JOURNAL_BREATH_DISCOVERED_KEY, 0));
    }

    // Spirit
    public static int GetTotalJournalSpiritDiscoveries()
    {
        // Adds the set-bit counts of the low and high spirit masks. For example, 20 low and 15
        // high give 35.
        return (DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_LOW, 0)) +
            DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(JOURNAL_SPIRIT_DISCOVERED_KEY_HIGH, 0)));
    }

    // Weapon
    public static int GetTotalJournalWeaponDiscoveries()
    {
        return DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(JOURNAL_WEAPON_DISCOVERED_KEY, 0));
    }

    // Spell
    public static int GetTotalJournalSpellDiscoveries()
    {
        return DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(JOURNAL_SPELL_DISCOVERED_KEY, 0));
    }

    /* Journal Viewed Status */

    public static bool GetJournalAspectViewed(JournalPage a_type)
    {
        // Check Aspect Is Within Journal Scope
        if ((int)a_type <= 1 || (int)a_type >= 23)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_ASPECT_VIEWED_KEY, 0) & (1 << ((int)a_type - 1))) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// This is the only viewed setter that can clear a bit. SetAspectDefinitionUnlocked uses it to
    /// mark a newly unlocked aspect's page as unviewed again.
    /// </summary>
    public static void SetJournalAspectViewed(JournalPage a_type, bool a_viewed)
    {
        if ((int)a_type > 1 && (int)a_type < 23)
        {
            if (a_viewed)
            {
                PlayerPrefs.SetInt(JOURNAL_ASPECT_VIEWED_KEY, PlayerPrefs.GetInt(JOURNAL_ASPECT_VIEWED_KEY, 0)
                        | 1 << ((int)a_type - 1));
            }
            else
            {
                // AND with the inverted bit clears just this page's flag and keeps the others. For
                // page 5, bit 4 is removed.
                PlayerPrefs.SetInt(JOURNAL_ASPECT_VIEWED_KEY, PlayerPrefs.GetInt(JOURNAL_ASPECT_VIEWED_KEY, 0)
                        & ~(1 << ((int)a_type - 1)));
            }
        }
    }

    public static bool GetJournalBreathViewed(JournalPage a_type)
    {
        // Check Breath Is Within Journal Scope
        if ((int)a_type <= 24 || (int)a_type >= 46)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_BREATH_VIEWED_KEY, 0) & (1 << ((int)a_type - 24))) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Breath pages 25 to 45 map to bits 1 to 21, so page 30 sets bit 6. This setter can only mark
    /// pages as viewed.
    /// </summary>
    public static void SetJournalBreathViewed(JournalPage a_type)
    {
        if ((int)a_type > 24 && (int)a_type < 46)
        {
            PlayerPrefs.SetInt(JOURNAL_BREATH_VIEWED_KEY, PlayerPrefs.GetInt(JOURNAL_BREATH_VIEWED_KEY, 0)
                    | 1 << ((int)a_type - 24));
        }
    }

    public static bool GetJournalSpiritViewed(JournalPage a_type)
    {
        // Check Spirit Is Within Journal Scope
        if ((int)a_type <= 47 || (int)a_type >= 105)
            return false;
        else if ((int)a_type - 47 <= 29)
        {
            // Spirit pages 48 to 104 become offsets 1 to 57 from page 47. Offsets up to 29 use the
            // low mask directly, so page 60 tests low bit 13.
            if ((PlayerPrefs.GetInt(JOURNAL_SPIRIT_VIEWED_KEY_LOW, 0) & (1 << ((int)a_type - 47))) == 0)
                return false;
            else
                return true;
        }
        else
        {
            // Larger offsets use the high mask minus 29. Page 80 has offset 33, so it tests high
            // bit 4.
            if ((PlayerPrefs.GetInt(JOURNAL_SPIRIT_VIEWED_KEY_HIGH, 0) & (1 << ((int)a_type - 47 - 29))) == 0)
                return false;
            else
                return true;
        }
    }

    public static void SetJournalSpiritViewed(JournalPage a_type)
    {
        if ((int)a_type > 47 && (int)a_type < 105)
        {
            // Uses the same low and high split as GetJournalSpiritViewed, so the setter and getter
            // agree on the bit for each page.
            if ((int)a_type - 47 <= 29)
            {
                PlayerPrefs.SetInt(JOURNAL_SPIRIT_VIEWED_KEY_LOW, PlayerPrefs.GetInt(JOURNAL_SPIRIT_VIEWED_KEY_LOW, 0)
                    | 1 << ((int)a_type - 47));
            }
            else
            {
                PlayerPrefs.SetInt(JOURNAL_SPIRIT_VIEWED_KEY_HIGH, PlayerPrefs.GetInt(JOURNAL_SPIRIT_VIEWED_KEY_HIGH, 0)
                    | 1 << ((int)a_type - 47 - 29));
            }
        }
    }

    public static bool GetJournalWeaponViewed(JournalPage a_type)
    {
        // Check Weapon Is Within Journal Scope
        if ((int)a_type <= 106 || (int)a_type >= 123)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_WEAPON_VIEWED_KEY, 0) & (1 << ((int)a_type - 106))) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Uses the same page range and offset as the weapon discovery mask, but under its own viewed
    /// key, so being discovered and being viewed are tracked apart.
    /// </summary>
    public static void SetJournalWeaponViewed(JournalPage a_type)
    {
        if ((int)a_type > 106 && (int)a_type < 123)
        {
            PlayerPrefs.SetInt(JOURNAL_WEAPON_VIEWED_KEY, PlayerPrefs.GetInt(JOURNAL_WEAPON_VIEWED_KEY, 0)
                    | 1 << ((int)a_type - 106));
        }
    }

    public static bool GetJournalSpellViewed(JournalPage a_type)
    {
        // Check Spell Is Within Journal Scope
        if ((int)a_type <= 124 || (int)a_type >= 139)
            return false;
        else if ((PlayerPrefs.GetInt(JOURNAL_SPELL_VIEWED_KEY, 0) & (1 << ((int)a_type - 124))) == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Spell pages 125 to 138 map to bits 1 to 14 of the viewed key, the same offsets that
    /// discovery uses.
    /// </summary>
    public static void SetJournalSpellViewed(JournalPage a_type)
    {
        if ((int)a_type > 124 && (int)a_type < 139)
        {
            PlayerPrefs.SetInt(JOURNAL_SPELL_VIEWED_KEY, PlayerPrefs.GetInt(JOURNAL_SPELL_VIEWED_KEY, 0)
                    | 1 << ((int)a_type - 124));
        }
    }

    /* Event Room Visiting Status */
    public static bool GetEventRoomVisited(EventType a_type)
    {
        // Tests any event type without a range check. Types outside 1 to 29 cannot be stored by
        // SetEventRoomVisited, so they read as not visited.
        if ((PlayerPrefs.GetInt(EVENT_ROOM_VISITED_KEY, 0) & (1 << ((int)a_type))) == 0)
            return false;
        else
            return true;
    }

    public static void SetEventRoomVisited(EventType a_type)
    {
        // Only event types 1 to 29 are recorded, at their own bit.
        if ((int)a_type > 0 && (int)a_type < 30)
        {
            PlayerPrefs.SetInt(EVENT_ROOM_VISITED_KEY, PlayerPrefs.GetInt(EVENT_ROOM_VISITED_KEY, 0) | 1 << ((int)a_type));
            // Only bits 1 to 29 can be set, so a count of 29 means every accepted event room has
            // been visited.
            if (DravalixMath.GetNumberOfSetBits(PlayerPrefs.GetInt(EVENT_ROOM_VISITED_KEY, 0)) >= 29)
                Achievements.SetAchievementUnlocked(AchievementType.ACHIEVEMENT_ACH_VISIT_ALL_EVENTS);
        }
    }

    /// <summary>
    /// Requires every category to be complete at the same time: 60 definitions, plus full aspect,
    /// breath, spirit, weapon and spell journal counts. The masks are read from PlayerPrefs on each
    /// call, with no cached values.
    /// </summary>
    private static bool GetJournalTotalDiscovered()
    {
        // Check validity of all used keys
        if ((GetTotalAspectDefinitionsUnlocked() >= 60)
            && (GetTotalJournalAspectDiscoveries() >= 21)
            && (GetTotalJournalBreathDiscoveries() >= 21)
            && (GetTotalJournalSpiritDiscoveries() >= 57)
            && (GetTotalJournalWeaponDiscoveries() >= 16)
            && (GetTotalJournalSpellDiscoveries() >= 14))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Checks four fixed boss bits, 2, 3, 19 and 20, and reports true only when all four are set.
    /// SetBossDefeated writes the new bit before calling this, so the last of the four to be set
    /// triggers the achievement.
    /// </summary>
    private static bool GetAllGruntiesKilled()
    {
        bool allDead = true;

        if ((PlayerPrefs.GetInt(BOSS_DEFEATED_KEY, 0) & (1 << (2))) == 0)
            allDead = false;
        if ((PlayerPrefs.GetInt(BOSS_DEFEATED_KEY, 0) & (1 << (3))) == 0)
            allDead = false;
        if ((PlayerPrefs.GetInt(BOSS_DEFEATED_KEY, 0) & (1 << (19))) == 0)
            allDead = false;
        if ((PlayerPrefs.GetInt(BOSS_DEFEATED_KEY, 0) & (1 << (20))) == 0)
            allDead = false;

        return allDead;
    }
}
