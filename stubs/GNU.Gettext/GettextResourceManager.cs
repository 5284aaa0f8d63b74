// A stand-in for GNU gettext for C# (GNU.Gettext): only what Localize calls; the look-up is NGettext's.
// Catalogues are looked for at <dir>/<culture>/LC_MESSAGES/<base name>.mo (NGettext tries the full culture name,
// e.g. "de-DE", then its language, "de"), where <dir> is the environment variable GETTEXT_LOCALE_DIR when set,
// else the folder "locale" beside the program. Where there is no catalogue, or no entry in it, the msgid comes back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NGettext;

namespace GNU.Gettext
{
    public class GettextResourceManager
    {
        private readonly string m_baseName;
        private readonly string m_localeDir;
        private readonly Dictionary<string, Catalog> m_catalogs = new Dictionary<string, Catalog>();

        public GettextResourceManager(string a_baseName)
        {
            m_baseName = a_baseName;
            m_localeDir = Environment.GetEnvironmentVariable("GETTEXT_LOCALE_DIR");
            if (string.IsNullOrEmpty(m_localeDir))
            {
                m_localeDir = Path.Combine(AppContext.BaseDirectory, "locale");
            }
        }

        public string GetString(string a_msgid, CultureInfo a_culture)
        {
            Catalog _catalog;
            if (!m_catalogs.TryGetValue(a_culture.Name, out _catalog))
            {
                _catalog = new Catalog(m_baseName, m_localeDir, a_culture);
                m_catalogs[a_culture.Name] = _catalog;
            }
            return _catalog.GetString(a_msgid);
        }
    }
}
