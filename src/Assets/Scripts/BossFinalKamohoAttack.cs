/*
 * Projectile that slides toward negative x at a fixed speed. When it touches an enemy of its
 * Source, it hits and stuns that character and plays effects, then after 0.8 seconds returns it to
 * idle and deals 250 damage.
 */
using UnityEngine;
using System.Collections;

public class BossFinalKamohoAttack : MonoBehaviour 
{
	private const float SPEED = 65f;

	public Character Source {get; set;}

	public void Update()
	{
		transform.position -= Vector3.right * Time.deltaTime * SPEED;
	}

	public void OnTriggerEnter(Collider a_collider)
	{
		Character characterReference = a_collider.GetComponent<Character>();
		if(characterReference != null && FactionManager.IsEnemy(Source, characterReference))
		{
			StartCoroutine("KamohoOwnage", characterReference);
		}
	}

	private IEnumerator KamohoOwnage(Character a_character)
	{
		a_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Hit);
		a_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Stunned);
		ParticleManager.SpawnKamohoKill(a_character.AilmentParticleSpawnPoint.position);
		SoundManager.PlayOneShotAudioClip(SoundType.SOUND_KamohoSword);

		// Damage lands only after the delay, and the attack object itself, not Source, is passed
		// as the damage source.
		yield return new WaitForSeconds(0.8f);
		a_character.StateMachine.ChangeState(CharacterStateMachine.CharacterState.STATE_Idle);
		a_character.TakeDamage(this, DamageType.DAMAGE_GenericAspect, 250, 0, Vector3.zero, 0f, true, true);
	}
}
