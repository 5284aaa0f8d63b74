/*
 * Boss AI that taunts on start, then, once the taunt finishes, spawns a new minion wave whenever
 * all minions are gone and now and then throws from above; debug mode skips the spawning.
 */
using UnityEngine;

public class AI_BossGrunt : EnemyAI
{
	public bool m_debugMode; //Check this and just let the player fight Grunt
	private BossGrunt m_grunt;
	private bool m_startSpawningMinions;
	
	protected override void Start()
	{
		base.Start();
		m_grunt = m_character as BossGrunt;
		if(!m_debugMode)
		{
			m_grunt.Taunt(StartAction);
		}
		else
		{
			m_grunt.Taunt(DoNothing);
		}
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(m_startSpawningMinions == true && m_grunt.MinionsDead == true)
		{
			m_grunt.SpawnWave(DoNothing);
		}
		else if(m_grunt.m_throwShit && m_startSpawningMinions && Random.Range(0f, 1f) <= 0.15f * Time.deltaTime)
		{
			m_grunt.ThrowShit(DoNothing);
		}
	}
	
	public void StartAction()
	{
		m_startSpawningMinions = true;
	}
	
	public override void OnTakeDamage(Character a_damageSource)
	{ }
	
	public void DoNothing() 
	{ }
}
