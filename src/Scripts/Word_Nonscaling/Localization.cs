/*
 * Translates strings through a gettext resource manager named "Messages", using the culture
 * captured once in the static constructor, so later culture changes are not picked up.
 */
using UnityEngine;
using System.Globalization;
using GNU.Gettext;

public static class Localize
{
    private static GettextResourceManager m_Textmanager;
    private static CultureInfo m_Culture;

    static Localize ()
    {
        m_Textmanager = new GettextResourceManager ( "Messages" );
        m_Culture = CultureInfo.CurrentCulture;
    }

    public static string String(string s)
    {
        return m_Textmanager.GetString ( s, m_Culture );
    }
}
