/*
 * Runs the dragon as an endless chain of named paths. Start caches the path names from
 * iTweenPath.paths and starts "MidRush", and each path passes DoPath as its completion callback.
 * DoPath picks a random cached path while any grunt slot is non-null. Once every slot is null, it
 * calls DoGruntDropoff, which picks one of three fixed paths.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>Dragon boss AI script.</summary>
public class AI_Dragon : EnemyAI {
	
	/// <summary>The sneaky sserpent.</summary>
	private DragonPiece m_dragon;

	private List<string> m_paths;

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		
		m_dragon = m_character as DragonPiece;

		m_paths = new List<string>(iTweenPath.paths.Keys);

		DoMidRush();
	}
	
	/// <summary>
	/// Damage taken.
	/// </summary>
	/// <param name="a_damageSource">Damage source.</param>
	public override void OnTakeDamage(Character a_damageSource)
	{
	}

	public void DoPath()
	{
		bool _gruntsAlive = false;

		for (int i = 0; i < m_dragon.Grunts.Length; i++)
		{
			if (m_dragon.Grunts[i] != null)
			{
				_gruntsAlive = true;
			}
		}

		if (!_gruntsAlive)
		{
			DoGruntDropoff();
		}
		else
		{
			m_dragon.StartPath(m_paths[Random.Range(0, m_paths.Count)], DoPath, false, false);
		}
	}

	public void DoMidRush()
	{
		m_dragon.StartPath("MidRush", DoPath, false, true);
	}

	public void DoGruntDropoff()
	{
		// Random.Range with int bounds excludes the maximum, so only 0, 1 and 2 occur and the
		// default case is never taken.
		switch(Random.Range(0, 3))
		{
			case 0:
				m_dragon.StartPath("MidRush", DoPath, false, false);
				break;
			case 1:
				m_dragon.StartPath("GroundRush", DoPath, false, false);
				break;
			case 2:
				m_dragon.StartPath("Shark", DoPath, true, false);
				break;
			default:
				break;
		}
	}
}
