// A stand-in for GNU gettext for C# (GNU.Gettext): only what Localize calls; the look-up is NGettext's.
using System.Globalization;
namespace GNU.Gettext
{
    public class GettextResourceManager
    {
        public GettextResourceManager(string a_baseName) { }
        public string GetString(string a_msgid, CultureInfo a_culture) { return a_msgid; }
    }
}
