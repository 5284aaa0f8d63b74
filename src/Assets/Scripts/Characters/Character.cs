using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
    public enum ForwardDirection { FORWARD_Left = -1, FORWARD_Right = 1 }
    public enum CharacterType { TYPE_Player, TYPE_Enemy }
    public enum CharacterArchetype { TYPE_Player, TYPE_Grunt, TYPE_Fly, TYPE_Worm }
    public enum FactionType { FACTION_Player }

    protected virtual void Awake() { }
    protected virtual void Start() { }
    protected virtual void Update() { }
    protected virtual void OnDestroy() { }
    public virtual void TakeDamage(object a_damageSource, DamageType a_type, int a_damageAmount, int a_staggerAmount = 0, Vector3 a_momentum = default(Vector3), float a_hitTime = 0.0f, bool a_causeFlinch = true, bool a_causeAirFlinch = true) { }
    protected virtual void DealConfusionDamage(int a_damage) { }
    public virtual void ParryCounter(Character a_character) { }
    public virtual void StopAttacks() { }
    public virtual void MoveToOptimalPosition(Vector3 a_position, Direction a_oldDirection = Direction.DIRECTION_None) { }
    public virtual void CinematicDoneMessage(System.Action a_callback) { }
    public virtual int GetTotalMaxHealth() { return 0; }
    public virtual void MeleeAttack() { }
    public virtual void GiveSlowEffect(float a_slowAmount, float a_duration, bool a_useSlowParticle = true, bool a_playDelayedSFX = true) { }
    public virtual void CastSpell(Vector3 a_direction) { }
    public virtual void EnterModule(Module a_module) { }
    protected virtual void Ragdoll(Vector3 a_momentum) { }
    public virtual void MeleeAttackTwo() { }
    public virtual int GetTotalMeleePower() { return 0; }
    public virtual float GetTotalSwingSpeed() { return 0; }
    public virtual float GetTotalParryWindowTime() { return 0; }
    public virtual int GetTotalSpellPower() { return 0; }
    public virtual void DealMeleeDamage(Character a_target, DamageType a_type, int a_damage, int a_stagger, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true) { }
    public virtual void DealSpellDamage(SpellMovement a_spell, DamageType a_type, GameObject a_target, int a_damage, int a_stagger, Vector3 a_momentum, float a_hitTime, bool a_causeFlinch = true, bool a_causeAirFlinch = true) { }
    public virtual float GetTotalMeleeSpeed() { return 0; }
    public virtual void AirMeleeAttack() { }
    public virtual void SpecialAttack() { }
    public virtual void DashLeft() { }
    public virtual void DashRight() { }
    public virtual void UseItem() { }
    public virtual bool Killed(Vector3 a_momentum) { return false; }
    public virtual bool GetSlowedSpellStanceDescent() { return false; }
    public virtual void EquipBreath(GameObject a_breathObject, Breath a_breath) { }
}
