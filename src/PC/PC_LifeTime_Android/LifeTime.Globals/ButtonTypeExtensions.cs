/*
 * Converts between Unity KeyCode values and the game's ButtonType enum in both directions, and
 * supplies an on-screen icon texture for each ButtonType. Icon builds a Resources path from one of
 * three folder prefixes plus a per-button suffix. It loads the Texture2D on the first request and
 * keeps it in a static array indexed by the enum's integer value, so later calls for the same
 * button return the cached object. ToButtonType and ToKeyCode are plain switch tables, and each
 * undoes the other for every button that both of them list. All three methods throw
 * System.Exception for any value they do not list, so callers must pass only supported inputs or
 * catch the exception.
 */
using UnityEngine;

/// <summary>
/// Static extension class, so callers write someButton.Icon(), someKey.ToButtonType() or
/// someButton.ToKeyCode(). Its only mutable state is the texture cache, which every caller shares
/// for as long as the type stays loaded. The two conversion methods are stateless; only Icon reads
/// and writes the cache.
/// </summary>
public static class ButtonTypeExtensions
{
    /// <summary>
    /// Prefix for keyboard and mouse icons. Icon appends a suffix such as "Q" or "Arrow_Left",
    /// giving Resources paths like ControllerIcons/Keyboard/Keyboard_Black_Q. Resources.Load paths
    /// are relative to a Resources folder and carry no file extension, so each asset must be named
    /// exactly prefix plus suffix. Any mismatch only shows up at run time, as a null return from
    /// Icon.
    /// </summary>
    private const string KEYBOARD_PATH = "ControllerIcons/Keyboard/Keyboard_Black_";
    /// <summary>
    /// Prefix for joystick buttons 0 through 7 and the two triggers on both joysticks. For example,
    /// button 0 loads ControllerIcons/Xbox360/360_A and the right trigger loads
    /// ControllerIcons/Xbox360/360_RT. The suffixes here are controller labels, not button numbers.
    /// </summary>
    private const string CONTROLLER_PATH = "ControllerIcons/Xbox360/360_";
    /// <summary>
    /// Prefix for joystick buttons 8 through 19, whose suffix is the bare button number. Button 12
    /// on either joystick therefore loads ControllerIcons/Generic_Controller/Controller_Black_12.
    /// </summary>
    private const string GENERIC_PATH = "ControllerIcons/Generic_Controller/Controller_Black_";
    /// <summary>
    /// Lazy texture cache with one slot per ButtonType, indexed by the enum's integer value. A null
    /// slot means the texture is not loaded yet, or the last load found nothing, and Icon fills it
    /// on demand. Nothing in this class clears or replaces a filled slot, so once loaded, a texture
    /// stays referenced here for as long as the class is loaded.
    /// </summary>
    private static Texture2D[] s_buttonTextures;
    /// <summary>
    /// Static constructor, which runs once before the class is first used. It sizes the cache from
    /// Enum.GetValues(...).Length, one entry per declared enum member. The (int) casts in Icon stay
    /// within that array only while ButtonType's underlying values run from 0 up to the member
    /// count minus 1. For example, with 150 members the highest usable index is 149, and a member
    /// given an explicit value of 200 would make Icon throw IndexOutOfRangeException.
    /// </summary>
    static ButtonTypeExtensions()
    {
        // All slots start null, so no texture is loaded at startup. The cost of each
        // Resources.Load is paid the first time that particular button's icon is requested, which
        // can be in the middle of gameplay.
        s_buttonTextures = new Texture2D[System.Enum.GetValues(typeof(ButtonType)).Length];
    }

    /// <summary>
    /// Returns the icon texture for a_type. Every case follows the same steps: test the cache slot,
    /// load from Resources on a miss, store the result, then return the slot.
    /// Resources.Load&lt;Texture2D&gt; returns null when no Texture2D is found at the path. In that
    /// case the slot stays null, null is returned to the caller, and the load is tried again on the
    /// next call. Unity's == overload also reports a destroyed texture as null, so a texture
    /// destroyed elsewhere is loaded again rather than returned.
    /// </summary>
    public static Texture2D Icon(this ButtonType a_type)
    {
        // Each case block returns on its own, and there is no fall-through between cases. A
        // ButtonType member with no case here reaches the default and throws, so adding a member
        // to the enum needs a matching case in this switch.
        switch (a_type)
        {
        // Trace for Q. The first call finds the slot null, loads
        // ControllerIcons/Keyboard/Keyboard_Black_Q and stores it. A second call finds the slot
        // set and returns the same object without touching Resources again.
        case ButtonType.BUTTON_Keyboard_Q:
        {
            // This null test is the cache-hit check. Without it, every call would go back to
            // Resources.Load, and icon drawing could end up loading assets repeatedly.
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Q] == null)
            {
                // The generic type argument filters by type: if the object at the path is not a
                // Texture2D, Resources.Load<Texture2D> gives null rather than an object of another
                // type.
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Q] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Q");
            }
            // Returns the slot rather than a local variable, so a cache hit and a miss leave
            // through the same path. The reference can be null when the asset could not be found.
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Q];
        }
        // The letter keys W through M repeat the Q pattern. Each suffix is the single uppercase
        // letter from the enum member's name, so W loads Keyboard_Black_W.
        case ButtonType.BUTTON_Keyboard_W:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_W] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_W] = Resources.Load<Texture2D>(KEYBOARD_PATH + "W");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_W];
        }
        case ButtonType.BUTTON_Keyboard_E:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_E] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_E] = Resources.Load<Texture2D>(KEYBOARD_PATH + "E");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_E];
        }
        case ButtonType.BUTTON_Keyboard_R:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_R] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_R] = Resources.Load<Texture2D>(KEYBOARD_PATH + "R");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_R];
        }
        case ButtonType.BUTTON_Keyboard_T:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_T] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_T] = Resources.Load<Texture2D>(KEYBOARD_PATH + "T");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_T];
        }
        case ButtonType.BUTTON_Keyboard_Y:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Y] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Y] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Y");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Y];
        }
        case ButtonType.BUTTON_Keyboard_U:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_U] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_U] = Resources.Load<Texture2D>(KEYBOARD_PATH + "U");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_U];
        }
        case ButtonType.BUTTON_Keyboard_I:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_I] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_I] = Resources.Load<Texture2D>(KEYBOARD_PATH + "I");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_I];
        }
        case ButtonType.BUTTON_Keyboard_O:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_O] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_O] = Resources.Load<Texture2D>(KEYBOARD_PATH + "O");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_O];
        }
        case ButtonType.BUTTON_Keyboard_P:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_P] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_P] = Resources.Load<Texture2D>(KEYBOARD_PATH + "P");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_P];
        }
        // The letter cases follow keyboard rows: the top row Q to P, then A to L, then Z to M, not
        // alphabetical order. A switch matches by value, so this order changes nothing in the
        // result; it only decides where a given key sits in this list.
        case ButtonType.BUTTON_Keyboard_A:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_A] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_A] = Resources.Load<Texture2D>(KEYBOARD_PATH + "A");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_A];
        }
        case ButtonType.BUTTON_Keyboard_S:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_S] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_S] = Resources.Load<Texture2D>(KEYBOARD_PATH + "S");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_S];
        }
        case ButtonType.BUTTON_Keyboard_D:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_D] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_D] = Resources.Load<Texture2D>(KEYBOARD_PATH + "D");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_D];
        }
        case ButtonType.BUTTON_Keyboard_F:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F];
        }
        case ButtonType.BUTTON_Keyboard_G:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_G] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_G] = Resources.Load<Texture2D>(KEYBOARD_PATH + "G");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_G];
        }
        case ButtonType.BUTTON_Keyboard_H:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_H] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_H] = Resources.Load<Texture2D>(KEYBOARD_PATH + "H");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_H];
        }
        case ButtonType.BUTTON_Keyboard_J:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_J] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_J] = Resources.Load<Texture2D>(KEYBOARD_PATH + "J");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_J];
        }
        case ButtonType.BUTTON_Keyboard_K:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_K] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_K] = Resources.Load<Texture2D>(KEYBOARD_PATH + "K");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_K];
        }
        case ButtonType.BUTTON_Keyboard_L:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_L] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_L] = Resources.Load<Texture2D>(KEYBOARD_PATH + "L");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_L];
        }
        // The bottom letter row starts here. The suffixes stay the single letter, so Z loads
        // Keyboard_Black_Z, and the same rule holds through M.
        case ButtonType.BUTTON_Keyboard_Z:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Z] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Z] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Z");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Z];
        }
        case ButtonType.BUTTON_Keyboard_X:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_X] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_X] = Resources.Load<Texture2D>(KEYBOARD_PATH + "X");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_X];
        }
        case ButtonType.BUTTON_Keyboard_C:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_C] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_C] = Resources.Load<Texture2D>(KEYBOARD_PATH + "C");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_C];
        }
        case ButtonType.BUTTON_Keyboard_V:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_V] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_V] = Resources.Load<Texture2D>(KEYBOARD_PATH + "V");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_V];
        }
        case ButtonType.BUTTON_Keyboard_B:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_B] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_B] = Resources.Load<Texture2D>(KEYBOARD_PATH + "B");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_B];
        }
        case ButtonType.BUTTON_Keyboard_N:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_N] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_N] = Resources.Load<Texture2D>(KEYBOARD_PATH + "N");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_N];
        }
        case ButtonType.BUTTON_Keyboard_M:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_M] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_M] = Resources.Load<Texture2D>(KEYBOARD_PATH + "M");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_M];
        }
        // Top-row digits use the digit as their suffix, so BUTTON_Keyboard_1 loads
        // Keyboard_Black_1. The keypad digits further down request these same paths, so the
        // top-row 1 and the keypad 1 show the same artwork, each stored in its own cache slot.
        case ButtonType.BUTTON_Keyboard_1:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_1] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_1] = Resources.Load<Texture2D>(KEYBOARD_PATH + "1");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_1];
        }
        case ButtonType.BUTTON_Keyboard_2:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_2] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_2] = Resources.Load<Texture2D>(KEYBOARD_PATH + "2");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_2];
        }
        case ButtonType.BUTTON_Keyboard_3:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_3] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_3] = Resources.Load<Texture2D>(KEYBOARD_PATH + "3");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_3];
        }
        case ButtonType.BUTTON_Keyboard_4:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_4] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_4] = Resources.Load<Texture2D>(KEYBOARD_PATH + "4");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_4];
        }
        case ButtonType.BUTTON_Keyboard_5:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_5] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_5] = Resources.Load<Texture2D>(KEYBOARD_PATH + "5");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_5];
        }
        case ButtonType.BUTTON_Keyboard_6:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_6] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_6] = Resources.Load<Texture2D>(KEYBOARD_PATH + "6");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_6];
        }
        case ButtonType.BUTTON_Keyboard_7:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_7] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_7] = Resources.Load<Texture2D>(KEYBOARD_PATH + "7");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_7];
        }
        case ButtonType.BUTTON_Keyboard_8:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_8] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_8] = Resources.Load<Texture2D>(KEYBOARD_PATH + "8");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_8];
        }
        case ButtonType.BUTTON_Keyboard_9:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_9] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_9] = Resources.Load<Texture2D>(KEYBOARD_PATH + "9");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_9];
        }
        // Zero comes after 9, as on the physical row. Its path, Keyboard_Black_0, is also the one
        // requested for BUTTON_Keyboard_NumPad0.
        case ButtonType.BUTTON_Keyboard_0:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_0] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_0] = Resources.Load<Texture2D>(KEYBOARD_PATH + "0");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_0];
        }
        // Function keys use their full name as the suffix, so F1 loads Keyboard_Black_F1 and F10
        // loads Keyboard_Black_F10. The two-digit names need no special handling because each
        // suffix is a literal string, not built from a number.
        case ButtonType.BUTTON_Keyboard_F1:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F1] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F1] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F1");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F1];
        }
        case ButtonType.BUTTON_Keyboard_F2:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F2] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F2] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F2");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F2];
        }
        case ButtonType.BUTTON_Keyboard_F3:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F3] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F3] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F3");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F3];
        }
        case ButtonType.BUTTON_Keyboard_F4:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F4] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F4] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F4");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F4];
        }
        case ButtonType.BUTTON_Keyboard_F5:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F5] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F5] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F5");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F5];
        }
        case ButtonType.BUTTON_Keyboard_F6:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F6] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F6] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F6");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F6];
        }
        case ButtonType.BUTTON_Keyboard_F7:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F7] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F7] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F7");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F7];
        }
        case ButtonType.BUTTON_Keyboard_F8:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F8] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F8] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F8");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F8];
        }
        case ButtonType.BUTTON_Keyboard_F9:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F9] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F9] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F9");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F9];
        }
        // F10 through F12 follow the same rule as F1 to F9. Twelve function keys are handled here,
        // matching the twelve that the conversion methods accept.
        case ButtonType.BUTTON_Keyboard_F10:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F10] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F10] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F10");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F10];
        }
        case ButtonType.BUTTON_Keyboard_F11:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F11] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F11] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F11");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F11];
        }
        case ButtonType.BUTTON_Keyboard_F12:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F12] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F12] = Resources.Load<Texture2D>(KEYBOARD_PATH + "F12");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_F12];
        }
        // Arrow keys use suffixes of the form Arrow_<Direction>, reversing the word order of the
        // enum name. BUTTON_Keyboard_LeftArrow loads Keyboard_Black_Arrow_Left, and the other
        // three arrows follow the same pattern.
        case ButtonType.BUTTON_Keyboard_LeftArrow:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftArrow] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftArrow] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Arrow_Left");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftArrow];
        }
        case ButtonType.BUTTON_Keyboard_RightArrow:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightArrow] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightArrow] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Arrow_Right");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightArrow];
        }
        case ButtonType.BUTTON_Keyboard_UpArrow:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_UpArrow] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_UpArrow] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Arrow_Up");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_UpArrow];
        }
        case ButtonType.BUTTON_Keyboard_DownArrow:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_DownArrow] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_DownArrow] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Arrow_Down");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_DownArrow];
        }
        // Esc uses the short asset name Esc. In ToButtonType and ToKeyCode this button is paired
        // with KeyCode.Escape.
        case ButtonType.BUTTON_Keyboard_Esc:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Esc] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Esc] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Esc");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Esc];
        }
        // The asset is named Tilda, like the enum member. In the two conversion methods this
        // button is paired with KeyCode.BackQuote.
        case ButtonType.BUTTON_Keyboard_Tilda:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Tilda] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Tilda] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Tilda");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Tilda];
        }
        case ButtonType.BUTTON_Keyboard_Tab:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Tab] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Tab] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Tab");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Tab];
        }
        // The asset name, Caps_Lock, differs from the enum suffix, Caps, so the path is
        // Keyboard_Black_Caps_Lock rather than Keyboard_Black_Caps.
        case ButtonType.BUTTON_Keyboard_Caps:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Caps] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Caps] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Caps_Lock");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Caps];
        }
        // Left and right Shift load different assets: Shift for the left key and Shift_Alt for the
        // right one, so the two can look different on screen.
        case ButtonType.BUTTON_Keyboard_LeftShift:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftShift] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftShift] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Shift");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftShift];
        }
        // Shift is the only modifier here with a separate right-hand asset. Ctrl and Alt below
        // each share one asset between their left and right keys.
        case ButtonType.BUTTON_Keyboard_RightShift:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightShift] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightShift] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Shift_Alt");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightShift];
        }
        // Left and right Ctrl both load Keyboard_Black_Ctrl, so they show the same artwork. Each
        // side still has its own cache slot and its own first-time load call.
        case ButtonType.BUTTON_Keyboard_LeftCtrl:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftCtrl] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftCtrl] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Ctrl");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftCtrl];
        }
        // Same path as LeftCtrl; only the cache index, BUTTON_Keyboard_RightCtrl, differs.
        case ButtonType.BUTTON_Keyboard_RightCtrl:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightCtrl] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightCtrl] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Ctrl");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightCtrl];
        }
        // Alt follows the Ctrl rule: both sides load Keyboard_Black_Alt into separate slots.
        case ButtonType.BUTTON_Keyboard_LeftAlt:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftAlt] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftAlt] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Alt");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftAlt];
        }
        case ButtonType.BUTTON_Keyboard_RightAlt:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightAlt] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightAlt] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Alt");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightAlt];
        }
        // The main Enter key uses the Enter asset, while the keypad Enter further down uses the
        // separate Enter_Tall asset, so the two Enter keys look different. In the conversion
        // methods this button is paired with KeyCode.Return, not KeyCode.KeypadEnter.
        case ButtonType.BUTTON_Keyboard_Enter:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Enter] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Enter] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Enter");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Enter];
        }
        // The asset for Spacebar is named Space, which matches KeyCode.Space rather than the enum
        // suffix.
        case ButtonType.BUTTON_Keyboard_Spacebar:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Spacebar] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Spacebar] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Space");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Spacebar];
        }
        // Comma and Period load Mark_Left and Mark_Right. Their asset names give a position, not
        // the character, so the path cannot be derived from the enum name.
        case ButtonType.BUTTON_Keyboard_Comma:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Comma] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Comma] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mark_Left");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Comma];
        }
        // Mark_Right serves only the main-keyboard Period; the keypad period loads a different
        // asset named Period.
        case ButtonType.BUTTON_Keyboard_Period:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Period] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Period] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mark_Right");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Period];
        }
        // ForwardSlash and BackSlash both load Keyboard_Black_Slash. The two keys show the same
        // icon even though they convert to different KeyCodes, Slash and Backslash.
        case ButtonType.BUTTON_Keyboard_ForwardSlash:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_ForwardSlash] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_ForwardSlash] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Slash");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_ForwardSlash];
        }
        // Semicolon and Quote use their own names as suffixes, so their paths are
        // Keyboard_Black_Semicolon and Keyboard_Black_Quote.
        case ButtonType.BUTTON_Keyboard_Semicolon:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Semicolon] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Semicolon] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Semicolon");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Semicolon];
        }
        case ButtonType.BUTTON_Keyboard_Quote:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Quote] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Quote] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Quote");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Quote];
        }
        // The brackets use Bracket_<Side>, the same reversed word order as the arrow keys.
        // LeftBracket loads Keyboard_Black_Bracket_Left, and RightBracket loads
        // Keyboard_Black_Bracket_Right.
        case ButtonType.BUTTON_Keyboard_LeftBracket:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftBracket] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftBracket] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Bracket_Left");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_LeftBracket];
        }
        case ButtonType.BUTTON_Keyboard_RightBracket:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightBracket] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightBracket] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Bracket_Right");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_RightBracket];
        }
        // Shares its path with ForwardSlash above; only the cache slot, indexed by
        // BUTTON_Keyboard_BackSlash, is its own.
        case ButtonType.BUTTON_Keyboard_BackSlash:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_BackSlash] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_BackSlash] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Slash");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_BackSlash];
        }
        // The keyboard Minus and NumPadMinus both request Keyboard_Black_Minus, so the two minus
        // keys look the same.
        case ButtonType.BUTTON_Keyboard_Minus:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Minus] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Minus] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Minus");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Minus];
        }
        // The Equals button loads the asset named Plus, not one named Equals. The keypad plus key
        // loads the separate Plus_Tall asset, so the two do not share artwork.
        case ButtonType.BUTTON_Keyboard_Equals:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Equals] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Equals] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Plus");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Equals];
        }
        // Backspace is the last main-keyboard key in this list; the keypad cases follow.
        case ButtonType.BUTTON_Keyboard_Backspace:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Backspace] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Backspace] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Backspace");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Backspace];
        }
        // Keypad digits reuse the top-row digit assets, so NumPad0 through NumPad9 load
        // Keyboard_Black_0 through Keyboard_Black_9. The icon alone therefore cannot tell a keypad
        // digit from a top-row digit, although the ButtonTypes and their KeyCodes stay distinct.
        case ButtonType.BUTTON_Keyboard_NumPad0:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad0] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad0] = Resources.Load<Texture2D>(KEYBOARD_PATH + "0");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad0];
        }
        case ButtonType.BUTTON_Keyboard_NumPad1:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad1] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad1] = Resources.Load<Texture2D>(KEYBOARD_PATH + "1");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad1];
        }
        case ButtonType.BUTTON_Keyboard_NumPad2:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad2] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad2] = Resources.Load<Texture2D>(KEYBOARD_PATH + "2");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad2];
        }
        case ButtonType.BUTTON_Keyboard_NumPad3:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad3] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad3] = Resources.Load<Texture2D>(KEYBOARD_PATH + "3");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad3];
        }
        case ButtonType.BUTTON_Keyboard_NumPad4:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad4] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad4] = Resources.Load<Texture2D>(KEYBOARD_PATH + "4");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad4];
        }
        case ButtonType.BUTTON_Keyboard_NumPad5:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad5] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad5] = Resources.Load<Texture2D>(KEYBOARD_PATH + "5");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad5];
        }
        case ButtonType.BUTTON_Keyboard_NumPad6:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad6] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad6] = Resources.Load<Texture2D>(KEYBOARD_PATH + "6");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad6];
        }
        case ButtonType.BUTTON_Keyboard_NumPad7:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad7] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad7] = Resources.Load<Texture2D>(KEYBOARD_PATH + "7");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad7];
        }
        case ButtonType.BUTTON_Keyboard_NumPad8:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad8] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad8] = Resources.Load<Texture2D>(KEYBOARD_PATH + "8");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad8];
        }
        case ButtonType.BUTTON_Keyboard_NumPad9:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad9] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad9] = Resources.Load<Texture2D>(KEYBOARD_PATH + "9");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPad9];
        }
        // Keypad Divide and Multiply have their own assets, Divide and Asterisk. Of the keypad
        // operators, only Minus reuses a main-keyboard asset.
        case ButtonType.BUTTON_Keyboard_NumPadDivide:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadDivide] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadDivide] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Divide");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadDivide];
        }
        case ButtonType.BUTTON_Keyboard_NumPadMultiply:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadMultiply] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadMultiply] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Asterisk");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadMultiply];
        }
        // Same path as BUTTON_Keyboard_Minus; loaded into the keypad's own slot.
        case ButtonType.BUTTON_Keyboard_NumPadMinus:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadMinus] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadMinus] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Minus");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadMinus];
        }
        // Plus_Tall, which is different from the Plus asset used by the main-keyboard Equals
        // button.
        case ButtonType.BUTTON_Keyboard_NumPadPlus:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadPlus] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadPlus] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Plus_Tall");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadPlus];
        }
        // The keypad period loads an asset named Period, whereas the main-keyboard Period loads
        // Mark_Right, so the two period keys show different icons.
        case ButtonType.BUTTON_Keyboard_NumPadPeriod:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadPeriod] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadPeriod] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Period");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadPeriod];
        }
        // Enter_Tall, which is different from the Enter asset used by the main Enter key.
        case ButtonType.BUTTON_Keyboard_NumPadEnter:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadEnter] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadEnter] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Enter_Tall");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_NumPadEnter];
        }
        // Mouse buttons also live under the keyboard prefix. Mouse0, Mouse1 and Mouse2 load
        // Mouse_Left, Mouse_Right and Mouse_Middle.
        case ButtonType.BUTTON_Keyboard_Mouse0:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse0] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse0] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mouse_Left");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse0];
        }
        case ButtonType.BUTTON_Keyboard_Mouse1:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse1] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse1] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mouse_Right");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse1];
        }
        case ButtonType.BUTTON_Keyboard_Mouse2:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse2] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse2] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mouse_Middle");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse2];
        }
        // Mouse3 through Mouse6 all load Mouse_Simple. Those four extra buttons share one mouse
        // picture and cannot be told apart by their icons.
        case ButtonType.BUTTON_Keyboard_Mouse3:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse3] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse3] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mouse_Simple");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse3];
        }
        case ButtonType.BUTTON_Keyboard_Mouse4:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse4] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse4] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mouse_Simple");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse4];
        }
        case ButtonType.BUTTON_Keyboard_Mouse5:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse5] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse5] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mouse_Simple");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse5];
        }
        case ButtonType.BUTTON_Keyboard_Mouse6:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse6] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse6] = Resources.Load<Texture2D>(KEYBOARD_PATH + "Mouse_Simple");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Keyboard_Mouse6];
        }
        // Joystick buttons 0 to 7 use the 360 set in this order: 0 is A, 1 is B, 2 is X, 3 is Y, 4
        // is LB, 5 is RB, 6 is Back and 7 is Start. The icon depends only on the button index, so
        // whatever physical button a pad reports as index 0 is shown as A.
        case ButtonType.BUTTON_Joystick_1_Button_0:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_0] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_0] = Resources.Load<Texture2D>(CONTROLLER_PATH + "A");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_0];
        }
        case ButtonType.BUTTON_Joystick_1_Button_1:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_1] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_1] = Resources.Load<Texture2D>(CONTROLLER_PATH + "B");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_1];
        }
        case ButtonType.BUTTON_Joystick_1_Button_2:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_2] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_2] = Resources.Load<Texture2D>(CONTROLLER_PATH + "X");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_2];
        }
        case ButtonType.BUTTON_Joystick_1_Button_3:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_3] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_3] = Resources.Load<Texture2D>(CONTROLLER_PATH + "Y");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_3];
        }
        case ButtonType.BUTTON_Joystick_1_Button_4:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_4] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_4] = Resources.Load<Texture2D>(CONTROLLER_PATH + "LB");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_4];
        }
        case ButtonType.BUTTON_Joystick_1_Button_5:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_5] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_5] = Resources.Load<Texture2D>(CONTROLLER_PATH + "RB");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_5];
        }
        case ButtonType.BUTTON_Joystick_1_Button_6:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_6] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_6] = Resources.Load<Texture2D>(CONTROLLER_PATH + "Back");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_6];
        }
        case ButtonType.BUTTON_Joystick_1_Button_7:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_7] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_7] = Resources.Load<Texture2D>(CONTROLLER_PATH + "Start");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_7];
        }
        // From index 8 upward the icon comes from the generic controller set, whose suffix is the
        // raw index, so button 8 loads Controller_Black_8. Indices 8 through 19 all follow this
        // rule, with no controller labels.
        case ButtonType.BUTTON_Joystick_1_Button_8:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_8] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_8] = Resources.Load<Texture2D>(GENERIC_PATH + "8");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_8];
        }
        case ButtonType.BUTTON_Joystick_1_Button_9:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_9] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_9] = Resources.Load<Texture2D>(GENERIC_PATH + "9");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_9];
        }
        case ButtonType.BUTTON_Joystick_1_Button_10:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_10] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_10] = Resources.Load<Texture2D>(GENERIC_PATH + "10");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_10];
        }
        case ButtonType.BUTTON_Joystick_1_Button_11:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_11] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_11] = Resources.Load<Texture2D>(GENERIC_PATH + "11");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_11];
        }
        case ButtonType.BUTTON_Joystick_1_Button_12:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_12] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_12] = Resources.Load<Texture2D>(GENERIC_PATH + "12");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_12];
        }
        case ButtonType.BUTTON_Joystick_1_Button_13:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_13] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_13] = Resources.Load<Texture2D>(GENERIC_PATH + "13");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_13];
        }
        case ButtonType.BUTTON_Joystick_1_Button_14:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_14] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_14] = Resources.Load<Texture2D>(GENERIC_PATH + "14");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_14];
        }
        case ButtonType.BUTTON_Joystick_1_Button_15:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_15] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_15] = Resources.Load<Texture2D>(GENERIC_PATH + "15");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_15];
        }
        case ButtonType.BUTTON_Joystick_1_Button_16:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_16] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_16] = Resources.Load<Texture2D>(GENERIC_PATH + "16");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_16];
        }
        case ButtonType.BUTTON_Joystick_1_Button_17:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_17] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_17] = Resources.Load<Texture2D>(GENERIC_PATH + "17");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_17];
        }
        case ButtonType.BUTTON_Joystick_1_Button_18:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_18] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_18] = Resources.Load<Texture2D>(GENERIC_PATH + "18");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_18];
        }
        case ButtonType.BUTTON_Joystick_1_Button_19:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_19] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_19] = Resources.Load<Texture2D>(GENERIC_PATH + "19");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Button_19];
        }
        // The triggers get icons from the 360 set, LT and RT. No KeyCode converts to them in
        // ToButtonType, and ToKeyCode has no case for them, so ToKeyCode throws when given a
        // trigger. Icon is the only method in this class that accepts the trigger values.
        case ButtonType.BUTTON_Joystick_1_Trigger_Left:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Trigger_Left] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Trigger_Left] = Resources.Load<Texture2D>(CONTROLLER_PATH + "LT");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Trigger_Left];
        }
        case ButtonType.BUTTON_Joystick_1_Trigger_Right:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Trigger_Right] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Trigger_Right] = Resources.Load<Texture2D>(CONTROLLER_PATH + "RT");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_1_Trigger_Right];
        }
        // Joystick 2 repeats joystick 1's mapping with the same paths, so both pads show identical
        // icons. Because the slots are separate, each texture is requested once per joystick.
        case ButtonType.BUTTON_Joystick_2_Button_0:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_0] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_0] = Resources.Load<Texture2D>(CONTROLLER_PATH + "A");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_0];
        }
        case ButtonType.BUTTON_Joystick_2_Button_1:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_1] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_1] = Resources.Load<Texture2D>(CONTROLLER_PATH + "B");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_1];
        }
        case ButtonType.BUTTON_Joystick_2_Button_2:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_2] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_2] = Resources.Load<Texture2D>(CONTROLLER_PATH + "X");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_2];
        }
        case ButtonType.BUTTON_Joystick_2_Button_3:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_3] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_3] = Resources.Load<Texture2D>(CONTROLLER_PATH + "Y");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_3];
        }
        case ButtonType.BUTTON_Joystick_2_Button_4:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_4] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_4] = Resources.Load<Texture2D>(CONTROLLER_PATH + "LB");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_4];
        }
        case ButtonType.BUTTON_Joystick_2_Button_5:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_5] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_5] = Resources.Load<Texture2D>(CONTROLLER_PATH + "RB");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_5];
        }
        case ButtonType.BUTTON_Joystick_2_Button_6:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_6] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_6] = Resources.Load<Texture2D>(CONTROLLER_PATH + "Back");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_6];
        }
        case ButtonType.BUTTON_Joystick_2_Button_7:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_7] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_7] = Resources.Load<Texture2D>(CONTROLLER_PATH + "Start");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_7];
        }
        // As on joystick 1, indices 8 and up switch to the generic set, so joystick 2 button 8
        // also loads Controller_Black_8.
        case ButtonType.BUTTON_Joystick_2_Button_8:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_8] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_8] = Resources.Load<Texture2D>(GENERIC_PATH + "8");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_8];
        }
        case ButtonType.BUTTON_Joystick_2_Button_9:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_9] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_9] = Resources.Load<Texture2D>(GENERIC_PATH + "9");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_9];
        }
        case ButtonType.BUTTON_Joystick_2_Button_10:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_10] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_10] = Resources.Load<Texture2D>(GENERIC_PATH + "10");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_10];
        }
        case ButtonType.BUTTON_Joystick_2_Button_11:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_11] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_11] = Resources.Load<Texture2D>(GENERIC_PATH + "11");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_11];
        }
        case ButtonType.BUTTON_Joystick_2_Button_12:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_12] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_12] = Resources.Load<Texture2D>(GENERIC_PATH + "12");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_12];
        }
        case ButtonType.BUTTON_Joystick_2_Button_13:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_13] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_13] = Resources.Load<Texture2D>(GENERIC_PATH + "13");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_13];
        }
        case ButtonType.BUTTON_Joystick_2_Button_14:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_14] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_14] = Resources.Load<Texture2D>(GENERIC_PATH + "14");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_14];
        }
        case ButtonType.BUTTON_Joystick_2_Button_15:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_15] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_15] = Resources.Load<Texture2D>(GENERIC_PATH + "15");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_15];
        }
        case ButtonType.BUTTON_Joystick_2_Button_16:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_16] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_16] = Resources.Load<Texture2D>(GENERIC_PATH + "16");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_16];
        }
        case ButtonType.BUTTON_Joystick_2_Button_17:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_17] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_17] = Resources.Load<Texture2D>(GENERIC_PATH + "17");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_17];
        }
        case ButtonType.BUTTON_Joystick_2_Button_18:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_18] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_18] = Resources.Load<Texture2D>(GENERIC_PATH + "18");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_18];
        }
        case ButtonType.BUTTON_Joystick_2_Button_19:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_19] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_19] = Resources.Load<Texture2D>(GENERIC_PATH + "19");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Button_19];
        }
        // The joystick 2 triggers behave like joystick 1's: they have icons here but no KeyCode
        // mapping in either direction.
        case ButtonType.BUTTON_Joystick_2_Trigger_Left:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Trigger_Left] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Trigger_Left] = Resources.Load<Texture2D>(CONTROLLER_PATH + "LT");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Trigger_Left];
        }
        case ButtonType.BUTTON_Joystick_2_Trigger_Right:
        {
            if (s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Trigger_Right] == null)
            {
                s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Trigger_Right] = Resources.Load<Texture2D>(CONTROLLER_PATH + "RT");
            }
            return s_buttonTextures[(int)ButtonType.BUTTON_Joystick_2_Trigger_Right];
        }
        // Reached for any ButtonType without a case above, including an integer cast to ButtonType
        // that matches no declared member. The message adds the value's ToString: the member name
        // for a declared value, or the bare number otherwise. The throw happens before any array
        // access, so such a value never indexes the cache.
        default:
            throw new System.Exception("No Icon Defined For: " + a_type);
        }
    }

    /// <summary>
    /// Converts a Unity KeyCode to the matching ButtonType through a fixed table. Only the keys,
    /// mouse buttons and joystick buttons listed here are accepted. Anything else, such as
    /// KeyCode.None, function keys above F12, KeypadEquals or the Joystick1ButtonN codes, reaches
    /// the default and throws. Callers that pass arbitrary input therefore have to filter it or
    /// catch the exception first.
    /// </summary>
    public static ButtonType ToButtonType(this KeyCode a_type)
    {
        // The cases are grouped by kind, not ordered by KeyCode value. Because the switch matches
        // on value, this grouping has no effect on the result.
        switch (a_type)
        {
        case KeyCode.Q:
            return ButtonType.BUTTON_Keyboard_Q;
        case KeyCode.W:
            return ButtonType.BUTTON_Keyboard_W;
        case KeyCode.E:
            return ButtonType.BUTTON_Keyboard_E;
        case KeyCode.R:
            return ButtonType.BUTTON_Keyboard_R;
        case KeyCode.T:
            return ButtonType.BUTTON_Keyboard_T;
        case KeyCode.Y:
            return ButtonType.BUTTON_Keyboard_Y;
        case KeyCode.U:
            return ButtonType.BUTTON_Keyboard_U;
        case KeyCode.I:
            return ButtonType.BUTTON_Keyboard_I;
        case KeyCode.O:
            return ButtonType.BUTTON_Keyboard_O;
        case KeyCode.P:
            return ButtonType.BUTTON_Keyboard_P;
        case KeyCode.A:
            return ButtonType.BUTTON_Keyboard_A;
        case KeyCode.S:
            return ButtonType.BUTTON_Keyboard_S;
        case KeyCode.D:
            return ButtonType.BUTTON_Keyboard_D;
        case KeyCode.F:
            return ButtonType.BUTTON_Keyboard_F;
        case KeyCode.G:
            return ButtonType.BUTTON_Keyboard_G;
        case KeyCode.H:
            return ButtonType.BUTTON_Keyboard_H;
        case KeyCode.J:
            return ButtonType.BUTTON_Keyboard_J;
        case KeyCode.K:
            return ButtonType.BUTTON_Keyboard_K;
        case KeyCode.L:
            return ButtonType.BUTTON_Keyboard_L;
        case KeyCode.Z:
            return ButtonType.BUTTON_Keyboard_Z;
        case KeyCode.X:
            return ButtonType.BUTTON_Keyboard_X;
        case KeyCode.C:
            return ButtonType.BUTTON_Keyboard_C;
        case KeyCode.V:
            return ButtonType.BUTTON_Keyboard_V;
        case KeyCode.B:
            return ButtonType.BUTTON_Keyboard_B;
        case KeyCode.N:
            return ButtonType.BUTTON_Keyboard_N;
        case KeyCode.M:
            return ButtonType.BUTTON_Keyboard_M;
        // The top-row digits arrive as KeyCode.Alpha1 through Alpha0 and become BUTTON_Keyboard_1
        // through _0. The keypad digits have their own KeyCodes, handled below, so the two rows
        // stay separate ButtonTypes even though Icon draws them alike.
        case KeyCode.Alpha1:
            return ButtonType.BUTTON_Keyboard_1;
        case KeyCode.Alpha2:
            return ButtonType.BUTTON_Keyboard_2;
        case KeyCode.Alpha3:
            return ButtonType.BUTTON_Keyboard_3;
        case KeyCode.Alpha4:
            return ButtonType.BUTTON_Keyboard_4;
        case KeyCode.Alpha5:
            return ButtonType.BUTTON_Keyboard_5;
        case KeyCode.Alpha6:
            return ButtonType.BUTTON_Keyboard_6;
        case KeyCode.Alpha7:
            return ButtonType.BUTTON_Keyboard_7;
        case KeyCode.Alpha8:
            return ButtonType.BUTTON_Keyboard_8;
        case KeyCode.Alpha9:
            return ButtonType.BUTTON_Keyboard_9;
        case KeyCode.Alpha0:
            return ButtonType.BUTTON_Keyboard_0;
        // Only F1 to F12 are accepted; Unity's F13 to F15 fall through to the default and throw.
        case KeyCode.F1:
            return ButtonType.BUTTON_Keyboard_F1;
        case KeyCode.F2:
            return ButtonType.BUTTON_Keyboard_F2;
        case KeyCode.F3:
            return ButtonType.BUTTON_Keyboard_F3;
        case KeyCode.F4:
            return ButtonType.BUTTON_Keyboard_F4;
        case KeyCode.F5:
            return ButtonType.BUTTON_Keyboard_F5;
        case KeyCode.F6:
            return ButtonType.BUTTON_Keyboard_F6;
        case KeyCode.F7:
            return ButtonType.BUTTON_Keyboard_F7;
        case KeyCode.F8:
            return ButtonType.BUTTON_Keyboard_F8;
        case KeyCode.F9:
            return ButtonType.BUTTON_Keyboard_F9;
        case KeyCode.F10:
            return ButtonType.BUTTON_Keyboard_F10;
        case KeyCode.F11:
            return ButtonType.BUTTON_Keyboard_F11;
        case KeyCode.F12:
            return ButtonType.BUTTON_Keyboard_F12;
        // Several KeyCode names differ from the ButtonType they produce: Escape gives Esc,
        // BackQuote gives Tilda, CapsLock gives Caps, LeftControl gives LeftCtrl, Return gives
        // Enter, Space gives Spacebar and Slash gives ForwardSlash.
        case KeyCode.Escape:
            return ButtonType.BUTTON_Keyboard_Esc;
        case KeyCode.BackQuote:
            return ButtonType.BUTTON_Keyboard_Tilda;
        case KeyCode.Tab:
            return ButtonType.BUTTON_Keyboard_Tab;
        case KeyCode.CapsLock:
            return ButtonType.BUTTON_Keyboard_Caps;
        case KeyCode.LeftShift:
            return ButtonType.BUTTON_Keyboard_LeftShift;
        case KeyCode.RightShift:
            return ButtonType.BUTTON_Keyboard_RightShift;
        case KeyCode.LeftControl:
            return ButtonType.BUTTON_Keyboard_LeftCtrl;
        case KeyCode.RightControl:
            return ButtonType.BUTTON_Keyboard_RightCtrl;
        case KeyCode.LeftAlt:
            return ButtonType.BUTTON_Keyboard_LeftAlt;
        case KeyCode.RightAlt:
            return ButtonType.BUTTON_Keyboard_RightAlt;
        // Only KeyCode.Return produces BUTTON_Keyboard_Enter; KeyCode.KeypadEnter produces
        // BUTTON_Keyboard_NumPadEnter further down.
        case KeyCode.Return:
            return ButtonType.BUTTON_Keyboard_Enter;
        case KeyCode.Space:
            return ButtonType.BUTTON_Keyboard_Spacebar;
        case KeyCode.Comma:
            return ButtonType.BUTTON_Keyboard_Comma;
        case KeyCode.Period:
            return ButtonType.BUTTON_Keyboard_Period;
        case KeyCode.Slash:
            return ButtonType.BUTTON_Keyboard_ForwardSlash;
        case KeyCode.Semicolon:
            return ButtonType.BUTTON_Keyboard_Semicolon;
        case KeyCode.Quote:
            return ButtonType.BUTTON_Keyboard_Quote;
        case KeyCode.LeftBracket:
            return ButtonType.BUTTON_Keyboard_LeftBracket;
        case KeyCode.RightBracket:
            return ButtonType.BUTTON_Keyboard_RightBracket;
        case KeyCode.Backslash:
            return ButtonType.BUTTON_Keyboard_BackSlash;
        case KeyCode.Minus:
            return ButtonType.BUTTON_Keyboard_Minus;
        // KeyCode.Equals produces BUTTON_Keyboard_Equals, which Icon draws with the Plus asset.
        // KeyCode.Plus itself is not listed and throws.
        case KeyCode.Equals:
            return ButtonType.BUTTON_Keyboard_Equals;
        case KeyCode.Backspace:
            return ButtonType.BUTTON_Keyboard_Backspace;
        // Keypad digits map to the NumPad ButtonTypes, which keeps them apart from the Alpha
        // digits above.
        case KeyCode.Keypad0:
            return ButtonType.BUTTON_Keyboard_NumPad0;
        case KeyCode.Keypad1:
            return ButtonType.BUTTON_Keyboard_NumPad1;
        case KeyCode.Keypad2:
            return ButtonType.BUTTON_Keyboard_NumPad2;
        case KeyCode.Keypad3:
            return ButtonType.BUTTON_Keyboard_NumPad3;
        case KeyCode.Keypad4:
            return ButtonType.BUTTON_Keyboard_NumPad4;
        case KeyCode.Keypad5:
            return ButtonType.BUTTON_Keyboard_NumPad5;
        case KeyCode.Keypad6:
            return ButtonType.BUTTON_Keyboard_NumPad6;
        case KeyCode.Keypad7:
            return ButtonType.BUTTON_Keyboard_NumPad7;
        case KeyCode.Keypad8:
            return ButtonType.BUTTON_Keyboard_NumPad8;
        case KeyCode.Keypad9:
            return ButtonType.BUTTON_Keyboard_NumPad9;
        // Six non-digit keypad keys are accepted: Divide, Multiply, Minus, Plus, Period and Enter.
        // Any other keypad KeyCode, such as KeypadEquals, throws.
        case KeyCode.KeypadDivide:
            return ButtonType.BUTTON_Keyboard_NumPadDivide;
        case KeyCode.KeypadMultiply:
            return ButtonType.BUTTON_Keyboard_NumPadMultiply;
        case KeyCode.KeypadMinus:
            return ButtonType.BUTTON_Keyboard_NumPadMinus;
        case KeyCode.KeypadPlus:
            return ButtonType.BUTTON_Keyboard_NumPadPlus;
        case KeyCode.KeypadPeriod:
            return ButtonType.BUTTON_Keyboard_NumPadPeriod;
        case KeyCode.KeypadEnter:
            return ButtonType.BUTTON_Keyboard_NumPadEnter;
        // Unity treats mouse buttons as KeyCode values, so they convert through this same table
        // and become BUTTON_Keyboard_Mouse0 to Mouse6. Mouse3 to Mouse6 keep distinct ButtonTypes
        // even though their icons are shared.
        case KeyCode.Mouse0:
            return ButtonType.BUTTON_Keyboard_Mouse0;
        case KeyCode.Mouse1:
            return ButtonType.BUTTON_Keyboard_Mouse1;
        case KeyCode.Mouse2:
            return ButtonType.BUTTON_Keyboard_Mouse2;
        case KeyCode.Mouse3:
            return ButtonType.BUTTON_Keyboard_Mouse3;
        case KeyCode.Mouse4:
            return ButtonType.BUTTON_Keyboard_Mouse4;
        case KeyCode.Mouse5:
            return ButtonType.BUTTON_Keyboard_Mouse5;
        case KeyCode.Mouse6:
            return ButtonType.BUTTON_Keyboard_Mouse6;
        // The arrow keys come after the mouse cases here, unlike in Icon; as with every case, the
        // order does not affect the result.
        case KeyCode.LeftArrow:
            return ButtonType.BUTTON_Keyboard_LeftArrow;
        case KeyCode.RightArrow:
            return ButtonType.BUTTON_Keyboard_RightArrow;
        case KeyCode.UpArrow:
            return ButtonType.BUTTON_Keyboard_UpArrow;
        case KeyCode.DownArrow:
            return ButtonType.BUTTON_Keyboard_DownArrow;
        // KeyCode.JoystickButtonN is Unity's code for button N on any joystick, and it is what
        // converts to the joystick 1 ButtonTypes. The pad-specific KeyCode.Joystick1ButtonN values
        // are not listed and throw, so joystick 1 buttons only convert when they arrive as the
        // any-joystick codes.
        case KeyCode.JoystickButton0:
            return ButtonType.BUTTON_Joystick_1_Button_0;
        case KeyCode.JoystickButton1:
            return ButtonType.BUTTON_Joystick_1_Button_1;
        case KeyCode.JoystickButton2:
            return ButtonType.BUTTON_Joystick_1_Button_2;
        case KeyCode.JoystickButton3:
            return ButtonType.BUTTON_Joystick_1_Button_3;
        case KeyCode.JoystickButton4:
            return ButtonType.BUTTON_Joystick_1_Button_4;
        case KeyCode.JoystickButton5:
            return ButtonType.BUTTON_Joystick_1_Button_5;
        case KeyCode.JoystickButton6:
            return ButtonType.BUTTON_Joystick_1_Button_6;
        case KeyCode.JoystickButton7:
            return ButtonType.BUTTON_Joystick_1_Button_7;
        // Buttons 8 to 19 continue the same one-to-one numbering; index N always maps to
        // BUTTON_Joystick_1_Button_N.
        case KeyCode.JoystickButton8:
            return ButtonType.BUTTON_Joystick_1_Button_8;
        case KeyCode.JoystickButton9:
            return ButtonType.BUTTON_Joystick_1_Button_9;
        case KeyCode.JoystickButton10:
            return ButtonType.BUTTON_Joystick_1_Button_10;
        case KeyCode.JoystickButton11:
            return ButtonType.BUTTON_Joystick_1_Button_11;
        case KeyCode.JoystickButton12:
            return ButtonType.BUTTON_Joystick_1_Button_12;
        case KeyCode.JoystickButton13:
            return ButtonType.BUTTON_Joystick_1_Button_13;
        case KeyCode.JoystickButton14:
            return ButtonType.BUTTON_Joystick_1_Button_14;
        case KeyCode.JoystickButton15:
            return ButtonType.BUTTON_Joystick_1_Button_15;
        case KeyCode.JoystickButton16:
            return ButtonType.BUTTON_Joystick_1_Button_16;
        case KeyCode.JoystickButton17:
            return ButtonType.BUTTON_Joystick_1_Button_17;
        case KeyCode.JoystickButton18:
            return ButtonType.BUTTON_Joystick_1_Button_18;
        case KeyCode.JoystickButton19:
            return ButtonType.BUTTON_Joystick_1_Button_19;
        // Joystick 2 uses the pad-specific codes Joystick2Button0 through 19. Unity reports a
        // button on the second pad under both JoystickButtonN and Joystick2ButtonN, and these
        // convert to the joystick 1 and joystick 2 ButtonTypes respectively. Which ButtonType a
        // caller gets therefore depends on which code it tested.
        case KeyCode.Joystick2Button0:
            return ButtonType.BUTTON_Joystick_2_Button_0;
        case KeyCode.Joystick2Button1:
            return ButtonType.BUTTON_Joystick_2_Button_1;
        case KeyCode.Joystick2Button2:
            return ButtonType.BUTTON_Joystick_2_Button_2;
        case KeyCode.Joystick2Button3:
            return ButtonType.BUTTON_Joystick_2_Button_3;
        case KeyCode.Joystick2Button4:
            return ButtonType.BUTTON_Joystick_2_Button_4;
        case KeyCode.Joystick2Button5:
            return ButtonType.BUTTON_Joystick_2_Button_5;
        case KeyCode.Joystick2Button6:
            return ButtonType.BUTTON_Joystick_2_Button_6;
        case KeyCode.Joystick2Button7:
            return ButtonType.BUTTON_Joystick_2_Button_7;
        case KeyCode.Joystick2Button8:
            return ButtonType.BUTTON_Joystick_2_Button_8;
        case KeyCode.Joystick2Button9:
            return ButtonType.BUTTON_Joystick_2_Button_9;
        case KeyCode.Joystick2Button10:
            return ButtonType.BUTTON_Joystick_2_Button_10;
        case KeyCode.Joystick2Button11:
            return ButtonType.BUTTON_Joystick_2_Button_11;
        case KeyCode.Joystick2Button12:
            return ButtonType.BUTTON_Joystick_2_Button_12;
        case KeyCode.Joystick2Button13:
            return ButtonType.BUTTON_Joystick_2_Button_13;
        case KeyCode.Joystick2Button14:
            return ButtonType.BUTTON_Joystick_2_Button_14;
        case KeyCode.Joystick2Button15:
            return ButtonType.BUTTON_Joystick_2_Button_15;
        case KeyCode.Joystick2Button16:
            return ButtonType.BUTTON_Joystick_2_Button_16;
        case KeyCode.Joystick2Button17:
            return ButtonType.BUTTON_Joystick_2_Button_17;
        case KeyCode.Joystick2Button18:
            return ButtonType.BUTTON_Joystick_2_Button_18;
        // Index 19 is the highest joystick button listed, and no codes for joystick 3 or above are
        // handled.
        case KeyCode.Joystick2Button19:
            return ButtonType.BUTTON_Joystick_2_Button_19;
        // Any KeyCode not listed above throws System.Exception with a fixed message. The message
        // text does not include the KeyCode that was passed in.
        default:
            throw new System.Exception("键码未找到 ");
        }
    }

    /// <summary>
    /// Inverse of ToButtonType: for every value both switches list, ToKeyCode(ToButtonType(k))
    /// returns k and ToButtonType(ToKeyCode(b)) returns b. Trace: BUTTON_Keyboard_Tilda gives
    /// KeyCode.BackQuote, which converts back to BUTTON_Keyboard_Tilda. The trigger ButtonTypes,
    /// which Icon supports, have no case here and throw.
    /// </summary>
    public static KeyCode ToKeyCode(this ButtonType a_type)
    {
        // To keep the round trip exact, an edit to this table must be mirrored in ToButtonType,
        // and any new ButtonType member also needs a case in Icon.
        switch (a_type)
        {
        case ButtonType.BUTTON_Keyboard_Q:
            return KeyCode.Q;
        case ButtonType.BUTTON_Keyboard_W:
            return KeyCode.W;
        case ButtonType.BUTTON_Keyboard_E:
            return KeyCode.E;
        case ButtonType.BUTTON_Keyboard_R:
            return KeyCode.R;
        case ButtonType.BUTTON_Keyboard_T:
            return KeyCode.T;
        case ButtonType.BUTTON_Keyboard_Y:
            return KeyCode.Y;
        case ButtonType.BUTTON_Keyboard_U:
            return KeyCode.U;
        case ButtonType.BUTTON_Keyboard_I:
            return KeyCode.I;
        case ButtonType.BUTTON_Keyboard_O:
            return KeyCode.O;
        case ButtonType.BUTTON_Keyboard_P:
            return KeyCode.P;
        case ButtonType.BUTTON_Keyboard_A:
            return KeyCode.A;
        case ButtonType.BUTTON_Keyboard_S:
            return KeyCode.S;
        case ButtonType.BUTTON_Keyboard_D:
            return KeyCode.D;
        case ButtonType.BUTTON_Keyboard_F:
            return KeyCode.F;
        case ButtonType.BUTTON_Keyboard_G:
            return KeyCode.G;
        case ButtonType.BUTTON_Keyboard_H:
            return KeyCode.H;
        case ButtonType.BUTTON_Keyboard_J:
            return KeyCode.J;
        case ButtonType.BUTTON_Keyboard_K:
            return KeyCode.K;
        case ButtonType.BUTTON_Keyboard_L:
            return KeyCode.L;
        case ButtonType.BUTTON_Keyboard_Z:
            return KeyCode.Z;
        case ButtonType.BUTTON_Keyboard_X:
            return KeyCode.X;
        case ButtonType.BUTTON_Keyboard_C:
            return KeyCode.C;
        case ButtonType.BUTTON_Keyboard_V:
            return KeyCode.V;
        case ButtonType.BUTTON_Keyboard_B:
            return KeyCode.B;
        case ButtonType.BUTTON_Keyboard_N:
            return KeyCode.N;
        case ButtonType.BUTTON_Keyboard_M:
            return KeyCode.M;
        case ButtonType.BUTTON_Keyboard_1:
            return KeyCode.Alpha1;
        case ButtonType.BUTTON_Keyboard_2:
            return KeyCode.Alpha2;
        case ButtonType.BUTTON_Keyboard_3:
            return KeyCode.Alpha3;
        case ButtonType.BUTTON_Keyboard_4:
            return KeyCode.Alpha4;
        case ButtonType.BUTTON_Keyboard_5:
            return KeyCode.Alpha5;
        case ButtonType.BUTTON_Keyboard_6:
            return KeyCode.Alpha6;
        case ButtonType.BUTTON_Keyboard_7:
            return KeyCode.Alpha7;
        case ButtonType.BUTTON_Keyboard_8:
            return KeyCode.Alpha8;
        case ButtonType.BUTTON_Keyboard_9:
            return KeyCode.Alpha9;
        // BUTTON_Keyboard_0 gives KeyCode.Alpha0, the top-row zero; the keypad zero has its own
        // ButtonType and KeyCode below.
        case ButtonType.BUTTON_Keyboard_0:
            return KeyCode.Alpha0;
        case ButtonType.BUTTON_Keyboard_F1:
            return KeyCode.F1;
        case ButtonType.BUTTON_Keyboard_F2:
            return KeyCode.F2;
        case ButtonType.BUTTON_Keyboard_F3:
            return KeyCode.F3;
        case ButtonType.BUTTON_Keyboard_F4:
            return KeyCode.F4;
        case ButtonType.BUTTON_Keyboard_F5:
            return KeyCode.F5;
        case ButtonType.BUTTON_Keyboard_F6:
            return KeyCode.F6;
        case ButtonType.BUTTON_Keyboard_F7:
            return KeyCode.F7;
        case ButtonType.BUTTON_Keyboard_F8:
            return KeyCode.F8;
        case ButtonType.BUTTON_Keyboard_F9:
            return KeyCode.F9;
        case ButtonType.BUTTON_Keyboard_F10:
            return KeyCode.F10;
        case ButtonType.BUTTON_Keyboard_F11:
            return KeyCode.F11;
        case ButtonType.BUTTON_Keyboard_F12:
            return KeyCode.F12;
        // These cases undo the name changes made in ToButtonType: Esc gives Escape, Tilda gives
        // BackQuote, Caps gives CapsLock, Enter gives Return and Spacebar gives Space.
        case ButtonType.BUTTON_Keyboard_Esc:
            return KeyCode.Escape;
        case ButtonType.BUTTON_Keyboard_Tilda:
            return KeyCode.BackQuote;
        case ButtonType.BUTTON_Keyboard_Tab:
            return KeyCode.Tab;
        case ButtonType.BUTTON_Keyboard_Caps:
            return KeyCode.CapsLock;
        case ButtonType.BUTTON_Keyboard_LeftShift:
            return KeyCode.LeftShift;
        case ButtonType.BUTTON_Keyboard_RightShift:
            return KeyCode.RightShift;
        case ButtonType.BUTTON_Keyboard_LeftCtrl:
            return KeyCode.LeftControl;
        case ButtonType.BUTTON_Keyboard_RightCtrl:
            return KeyCode.RightControl;
        case ButtonType.BUTTON_Keyboard_LeftAlt:
            return KeyCode.LeftAlt;
        case ButtonType.BUTTON_Keyboard_RightAlt:
            return KeyCode.RightAlt;
        case ButtonType.BUTTON_Keyboard_Enter:
            return KeyCode.Return;
        case ButtonType.BUTTON_Keyboard_Spacebar:
            return KeyCode.Space;
        case ButtonType.BUTTON_Keyboard_Comma:
            return KeyCode.Comma;
        case ButtonType.BUTTON_Keyboard_Period:
            return KeyCode.Period;
        case ButtonType.BUTTON_Keyboard_ForwardSlash:
            return KeyCode.Slash;
        case ButtonType.BUTTON_Keyboard_Semicolon:
            return KeyCode.Semicolon;
        case ButtonType.BUTTON_Keyboard_Quote:
            return KeyCode.Quote;
        case ButtonType.BUTTON_Keyboard_LeftBracket:
            return KeyCode.LeftBracket;
        case ButtonType.BUTTON_Keyboard_RightBracket:
            return KeyCode.RightBracket;
        case ButtonType.BUTTON_Keyboard_BackSlash:
            return KeyCode.Backslash;
        case ButtonType.BUTTON_Keyboard_Minus:
            return KeyCode.Minus;
        case ButtonType.BUTTON_Keyboard_Equals:
            return KeyCode.Equals;
        case ButtonType.BUTTON_Keyboard_Backspace:
            return KeyCode.Backspace;
        // Keypad ButtonTypes return the Keypad KeyCodes, not the Alpha ones. Input.GetKey with the
        // returned code therefore reacts only to the keypad digit and not to the matching top-row
        // digit.
        case ButtonType.BUTTON_Keyboard_NumPad0:
            return KeyCode.Keypad0;
        case ButtonType.BUTTON_Keyboard_NumPad1:
            return KeyCode.Keypad1;
        case ButtonType.BUTTON_Keyboard_NumPad2:
            return KeyCode.Keypad2;
        case ButtonType.BUTTON_Keyboard_NumPad3:
            return KeyCode.Keypad3;
        case ButtonType.BUTTON_Keyboard_NumPad4:
            return KeyCode.Keypad4;
        case ButtonType.BUTTON_Keyboard_NumPad5:
            return KeyCode.Keypad5;
        case ButtonType.BUTTON_Keyboard_NumPad6:
            return KeyCode.Keypad6;
        case ButtonType.BUTTON_Keyboard_NumPad7:
            return KeyCode.Keypad7;
        case ButtonType.BUTTON_Keyboard_NumPad8:
            return KeyCode.Keypad8;
        case ButtonType.BUTTON_Keyboard_NumPad9:
            return KeyCode.Keypad9;
        case ButtonType.BUTTON_Keyboard_NumPadDivide:
            return KeyCode.KeypadDivide;
        case ButtonType.BUTTON_Keyboard_NumPadMultiply:
            return KeyCode.KeypadMultiply;
        case ButtonType.BUTTON_Keyboard_NumPadMinus:
            return KeyCode.KeypadMinus;
        case ButtonType.BUTTON_Keyboard_NumPadPlus:
            return KeyCode.KeypadPlus;
        case ButtonType.BUTTON_Keyboard_NumPadPeriod:
            return KeyCode.KeypadPeriod;
        case ButtonType.BUTTON_Keyboard_NumPadEnter:
            return KeyCode.KeypadEnter;
        // Mouse ButtonTypes return Mouse0 to Mouse6, so polling the result with Input.GetKey reads
        // the mouse buttons through the same API as keys.
        case ButtonType.BUTTON_Keyboard_Mouse0:
            return KeyCode.Mouse0;
        case ButtonType.BUTTON_Keyboard_Mouse1:
            return KeyCode.Mouse1;
        case ButtonType.BUTTON_Keyboard_Mouse2:
            return KeyCode.Mouse2;
        case ButtonType.BUTTON_Keyboard_Mouse3:
            return KeyCode.Mouse3;
        case ButtonType.BUTTON_Keyboard_Mouse4:
            return KeyCode.Mouse4;
        case ButtonType.BUTTON_Keyboard_Mouse5:
            return KeyCode.Mouse5;
        case ButtonType.BUTTON_Keyboard_Mouse6:
            return KeyCode.Mouse6;
        case ButtonType.BUTTON_Keyboard_LeftArrow:
            return KeyCode.LeftArrow;
        case ButtonType.BUTTON_Keyboard_RightArrow:
            return KeyCode.RightArrow;
        case ButtonType.BUTTON_Keyboard_UpArrow:
            return KeyCode.UpArrow;
        case ButtonType.BUTTON_Keyboard_DownArrow:
            return KeyCode.DownArrow;
        // Joystick 1 ButtonTypes return the any-joystick codes JoystickButtonN. Input.GetKey with
        // the returned code reacts to button N on any connected pad, not only the first.
        case ButtonType.BUTTON_Joystick_1_Button_0:
            return KeyCode.JoystickButton0;
        case ButtonType.BUTTON_Joystick_1_Button_1:
            return KeyCode.JoystickButton1;
        case ButtonType.BUTTON_Joystick_1_Button_2:
            return KeyCode.JoystickButton2;
        case ButtonType.BUTTON_Joystick_1_Button_3:
            return KeyCode.JoystickButton3;
        case ButtonType.BUTTON_Joystick_1_Button_4:
            return KeyCode.JoystickButton4;
        case ButtonType.BUTTON_Joystick_1_Button_5:
            return KeyCode.JoystickButton5;
        case ButtonType.BUTTON_Joystick_1_Button_6:
            return KeyCode.JoystickButton6;
        case ButtonType.BUTTON_Joystick_1_Button_7:
            return KeyCode.JoystickButton7;
        case ButtonType.BUTTON_Joystick_1_Button_8:
            return KeyCode.JoystickButton8;
        case ButtonType.BUTTON_Joystick_1_Button_9:
            return KeyCode.JoystickButton9;
        case ButtonType.BUTTON_Joystick_1_Button_10:
            return KeyCode.JoystickButton10;
        case ButtonType.BUTTON_Joystick_1_Button_11:
            return KeyCode.JoystickButton11;
        case ButtonType.BUTTON_Joystick_1_Button_12:
            return KeyCode.JoystickButton12;
        case ButtonType.BUTTON_Joystick_1_Button_13:
            return KeyCode.JoystickButton13;
        case ButtonType.BUTTON_Joystick_1_Button_14:
            return KeyCode.JoystickButton14;
        case ButtonType.BUTTON_Joystick_1_Button_15:
            return KeyCode.JoystickButton15;
        case ButtonType.BUTTON_Joystick_1_Button_16:
            return KeyCode.JoystickButton16;
        case ButtonType.BUTTON_Joystick_1_Button_17:
            return KeyCode.JoystickButton17;
        case ButtonType.BUTTON_Joystick_1_Button_18:
            return KeyCode.JoystickButton18;
        case ButtonType.BUTTON_Joystick_1_Button_19:
            return KeyCode.JoystickButton19;
        // Joystick 2 ButtonTypes return the pad-specific Joystick2ButtonN codes, so polling the
        // result matches presses on the second joystick only.
        case ButtonType.BUTTON_Joystick_2_Button_0:
            return KeyCode.Joystick2Button0;
        case ButtonType.BUTTON_Joystick_2_Button_1:
            return KeyCode.Joystick2Button1;
        case ButtonType.BUTTON_Joystick_2_Button_2:
            return KeyCode.Joystick2Button2;
        case ButtonType.BUTTON_Joystick_2_Button_3:
            return KeyCode.Joystick2Button3;
        case ButtonType.BUTTON_Joystick_2_Button_4:
            return KeyCode.Joystick2Button4;
        case ButtonType.BUTTON_Joystick_2_Button_5:
            return KeyCode.Joystick2Button5;
        case ButtonType.BUTTON_Joystick_2_Button_6:
            return KeyCode.Joystick2Button6;
        case ButtonType.BUTTON_Joystick_2_Button_7:
            return KeyCode.Joystick2Button7;
        case ButtonType.BUTTON_Joystick_2_Button_8:
            return KeyCode.Joystick2Button8;
        case ButtonType.BUTTON_Joystick_2_Button_9:
            return KeyCode.Joystick2Button9;
        case ButtonType.BUTTON_Joystick_2_Button_10:
            return KeyCode.Joystick2Button10;
        case ButtonType.BUTTON_Joystick_2_Button_11:
            return KeyCode.Joystick2Button11;
        case ButtonType.BUTTON_Joystick_2_Button_12:
            return KeyCode.Joystick2Button12;
        case ButtonType.BUTTON_Joystick_2_Button_13:
            return KeyCode.Joystick2Button13;
        case ButtonType.BUTTON_Joystick_2_Button_14:
            return KeyCode.Joystick2Button14;
        case ButtonType.BUTTON_Joystick_2_Button_15:
            return KeyCode.Joystick2Button15;
        case ButtonType.BUTTON_Joystick_2_Button_16:
            return KeyCode.Joystick2Button16;
        case ButtonType.BUTTON_Joystick_2_Button_17:
            return KeyCode.Joystick2Button17;
        case ButtonType.BUTTON_Joystick_2_Button_18:
            return KeyCode.Joystick2Button18;
        case ButtonType.BUTTON_Joystick_2_Button_19:
            return KeyCode.Joystick2Button19;
        // Reached by the two trigger ButtonTypes on each joystick, by any enum member without a
        // case here and by integers cast to ButtonType that match no declared member. The message
        // is fixed and does not include the value.
        default:
            throw new System.Exception("按钮类型未找到 ");
        }
    }
}
