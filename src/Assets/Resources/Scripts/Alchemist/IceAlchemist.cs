/*
 * Sets up an ice alchemist enemy whose attack throws either a basic spit projectile or an ice pot
 * carrying an explosion. Start equips a copy of the start spell, retypes it as the ice-alchemist
 * pot and tries to place an AspectOfSkadi in the first aspect slot. CastSpell enters pre-swing and
 * runs Attack2, which waits for the swing state before releasing the throw; StopAttacks halts it
 * by the same name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
// ReSharper disable once CheckNamespace
public class IceAlchemist : Alchemist
{
    protected override void Awake()
    {
        base.Awake();
        m_alchType = AlchemistType.TYPE_Ice;
    }
    protected override void Start()
    {
        // Assigned before base.Start so any use of it there already sees one slot.
        m_spellAspectSlots = 1;
        base.Start();
        EquipSpell((GameObject)Instantiate(m_startSpell, Vector3.zero, m_startSpell.transform.rotation), true);
        m_equippedSpell.Type = Spell.SpellType.SPELL_IceAlchemistPot;
        try
        {
            // If the type name cannot be resolved, GetType returns null and CreateInstance throws;
            // the empty catch swallows that and leaves the slot as it was.
            Type aspect = System.Type.GetType("AspectOfSkadi");
            m_spellAspects[0] = (Aspect)Activator.CreateInstance(aspect);
        } catch {}
    }
    IEnumerator Attack2(Vector3 a_target)
    {
        yield return new WaitForSeconds(0.31958333f);

        // basic projectile
        if (EquippedSpell == null)
        {
            // Without an equipped spell, a spit projectile is held at the throw origin as its
            // child, so it follows the origin until release.
            GameObject _thrownObject = (GameObject)(Instantiate(m_projectile));
            _thrownObject.transform.parent = m_throwOrigin;
            _thrownObject.transform.localPosition = Vector3.zero;
            _thrownObject.GetComponent<WormSpit>().Caster = this;
            // Entering STATE_Hit before the swing destroys the held projectile and ends the
            // attack.
            while (m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
            {
                if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit)
                {
                    Destroy(_thrownObject);
                    yield break;
                }
                yield return null;
            }
            yield return new WaitForSeconds(0.06f);
            if (m_stateMachine.CurrentState == CharacterStateMachine.CharacterState.STATE_Hit)
            {
                Destroy(_thrownObject);
                yield break;
            }
            _thrownObject.transform.parent = null;
            _thrownObject.GetComponent<WormSpit>().LaunchSpit((a_target - _thrownObject.collider.bounds.center).normalized, m_throwSpeed, true, 1);
            yield return new WaitForSeconds(MANA_REGEN_RATE);
            // The collider comes on only after MANA_REGEN_RATE seconds of flight.
            _thrownObject.collider.enabled = true;
        }
        // ice pot
        else
        {
            // This branch has no hit check: once the swing state is reached, the pot is always
            // spawned.
            while (m_stateMachine.CurrentState != CharacterStateMachine.CharacterState.STATE_MeleeSingleAttack)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.06f);
            GameObject _spell = SpawnSpell(m_throwOrigin.position, (a_target - DravalixMath.ZeroZ(m_throwOrigin.position)).normalized);

            GameObject _explosion = new GameObject("冰爆 ");
            _explosion.transform.parent = _spell.transform;
            _explosion.transform.localPosition = Vector3.zero;
            // The explosion rides on a new child of the spawned spell, so it moves with the pot,
            // and this alchemist is set as its source.
            BossFinalSkadiExplosion _explosionComponent = _explosion.AddComponent<BossFinalSkadiExplosion>();
            _explosionComponent.Source = this;
        }
    }
    public override void CastSpell(Vector3 a_direction)
    {
        base.CastSpell(a_direction);
        if (m_equippedMelee == null)
        {
            return;
        }
        m_stateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_MeleePreSwingAttack);
        StartCoroutine("Attack2", a_direction);
    }
    public override void StopAttacks()
    {
        base.StopAttacks();
        StopCoroutine("Attack2");
    }
}
