// Test helpers of the tools area: starting at a given scene, clicking the GUI, and giving the game
// a gettext catalogue and an OS culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class Play
{
    // Starts at the named scene as the start's --scene does, with a fresh engine and save folder;
    // the log goes to the list returned.
    public static List<string> BootAt(string a_scene)
    {
        // A new GUID-named folder under the temp path for each boot, so no test reads another's
        // save.
        NewEngine(Path.Combine(Path.GetTempPath(), "ascendant-tests", Guid.NewGuid().ToString("N")));
        List<string> log = new List<string>();
        // Echoes to the console as well, so the log still shows when the returned list is never
        // read.
        Host.LogSink = a_line => { log.Add(a_line); Console.WriteLine(a_line); };
        Host.LoadScene(a_scene);
        // Only scenes holding a GameManager begin a run; other scenes are left as loaded.
        if (GameObject.FindWithTag("GameManager") != null)
        {
            NewRun();
        }
        Frames(2);
        return log;
    }

    // A left click at a screen point; GUI buttons there fire in the second frame.
    public static void Click(float a_x, float a_y)
    {
        Host.Click(a_x, a_y);
        Frames(2);
    }

    // A click in the middle of the first button whose text starts with a_text.
    public static void ClickButton(string a_text)
    {
        // First throws when no button matches. The ordinal prefix match compares the displayed
        // text exactly, whatever the current culture.
        GuiItem button = Host.ScreenItems.First(a_item => a_item.Kind == "Button" && a_item.Text.StartsWith(a_text, StringComparison.Ordinal));
        Click(button.Area.center.x, button.Area.center.y);
    }

    // A gettext catalogue <dir>/<culture>/LC_MESSAGES/Messages.mo holding the given translations.
    public static void WriteCatalogue(string a_dir, string a_culture, Dictionary<string, string> a_translations)
    {
        // The original strings are written sorted because gettext readers may binary-search them.
        // The empty header id sorts first.
        SortedDictionary<string, string> entries = new SortedDictionary<string, string>(a_translations, StringComparer.Ordinal);
        // The empty id carries the catalogue header that declares UTF-8. It overwrites any ""
        // entry passed in.
        entries[""] = "Content-Type: text/plain; charset=UTF-8\n";
        byte[][] ids = entries.Keys.Select(Encoding.UTF8.GetBytes).ToArray();
        byte[][] strs = entries.Values.Select(Encoding.UTF8.GetBytes).ToArray();
        int count = ids.Length;
        string folder = Path.Combine(a_dir, a_culture, "LC_MESSAGES");
        Directory.CreateDirectory(folder);
        using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(folder, "Messages.mo"))))
        {
            // Header: magic, revision, count, the two tables' offsets, no hash table
            int data = 28 + 16 * count;
            // BinaryWriter writes little-endian, and readers tell the byte order from the magic.
            // The hash table has size 0, so its offset is never read.
            foreach (int word in new[] { unchecked((int)0x950412de), 0, count, 28, 28 + 8 * count, 0, data })
            {
                writer.Write(word);
            }
            foreach (byte[][] table in new[] { ids, strs })
            {
                foreach (byte[] text in table)
                {
                    writer.Write(text.Length);
                    writer.Write(data);
                    // The +1 steps over the NUL that follows each string but is not counted in its
                    // length.
                    data += text.Length + 1;
                }
            }
            // The strings must follow the order their offsets were handed out in: all ids, then
            // all translations.
            foreach (byte[] text in ids.Concat(strs))
            {
                writer.Write(text);
                writer.Write((byte)0);
            }
        }
    }

    // The OS culture and catalogue folder as the game finds them when it starts: Localize takes
    // both once, in its static constructor, so that runs again.
    public static void UseLocale(CultureInfo a_culture, string a_catalogueDir)
    {
        CultureInfo.CurrentCulture = a_culture;
        Environment.SetEnvironmentVariable("GETTEXT_LOCALE_DIR", a_catalogueDir);
        // Setting the culture and variable alone would not reach Localize, which read them the
        // first time it was used.
        RunStaticConstructor(typeof(Localize));
    }
}
