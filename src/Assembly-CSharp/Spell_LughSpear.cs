/*
 * Spell subclass whose Awake only tags the instance as Spell_LughSpear.
 */
using UnityEngine;

public class Spell_LughSpear : Spell {
    protected override void Awake() {
        base.Awake();

        m_spellType = SpellType.Spell_LughSpear;
    }
}
