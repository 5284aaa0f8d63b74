/**
* Worm sand territory, keeps track of the characters that intrude on it
*/


using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Keeps a live list of characters inside this trigger volume, leaving out its own Worm.
/// </summary>
public class WormTerritory : MonoBehaviour
{
    private Worm m_Worm;

    private List<Character> m_intruders;
    private ReadOnlyCollection<Character> m_readonlyIntruders;


    private void Start()
    {
        m_intruders = new List<Character>();
        // The read-only wrapper views the same list, so callers see changes live but cannot modify
        // them; Intruders is null until Start runs.
        m_readonlyIntruders = new ReadOnlyCollection<Character>(m_intruders);
    }

    private void OnTriggerEnter(Collider a_other)
    {
        Character c = a_other.GetComponent<Character>();

        if (c != null && c != m_Worm)
        {
            // List.Add does not check for duplicates, so a character entering through two
            // colliders is listed twice, and each exit removes one entry.
            m_intruders.Add(c);
        }
    }

    private void OnTriggerExit(Collider a_other)
    {
        Character c = a_other.GetComponent<Character>();

        if (c != null && c != m_Worm)
        {
            m_intruders.Remove(c);
        }
    }

    public Worm Worm
    {
        get
        {
            return m_Worm;
        }

        set
        {
            m_Worm = value;
        }
    }

    public ReadOnlyCollection<Character> Intruders
    {
        get
        {
            return m_readonlyIntruders;
        }
    }
}
