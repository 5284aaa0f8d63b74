/*
 * Spell subclass whose Awake only tags the instance as SPELL_NinjaStar.
 */
using UnityEngine;

public class Spell_NinjaStar : Spell {
    protected override void Awake() {
        base.Awake();

        m_spellType = SpellType.SPELL_NinjaStar;
    }
}
