using UnityEngine;

/// <summary>
/// lyssa breath effect.
/// </summary>
public class LyssaBreathEffect : MonoBehaviour 
{
	/// <summary>
	/// LevelManager
	/// </summary>
	private LevelManager m_level;
	/// <summary>
	/// owner
	/// </summary>
	private Character m_owner;
	/// <summary>
	/// lyssa Particles
	/// </summary>
	private GameObject m_lyssaParticles;
	
	/// <summary>
	/// Initialize the specified a_owner, a_searchPoint, a_searchRadius and a_lifetime.
	/// </summary>
	/// <param name='a_owner'>
	/// A_owner.
	/// </param>
	/// <param name='a_searchPoint'>
	/// A_search point.
	/// </param>
	/// <param name='a_searchRadius'>
	/// A_search radius.
	/// </param>
	/// <param name='a_lifetime'>
	/// A_lifetime.
	/// </param>
	public void Initialize(Character a_owner, Vector3 a_searchPoint, float a_searchRadius, float a_lifetime) 
	{
		m_level = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().Level;
		m_level.ModuleChanged += new LevelManager.ModuleChangedEvent(Level_ModuleChanged);
		m_owner = a_owner;
		// Enemies are picked once, from whatever is inside the sphere now, so ones that arrive
		// later are not made mad.
		MakeEnemiesMad(a_searchPoint, a_searchRadius, a_lifetime);
		GiveLyssaPlayerEffect();
		// Only this component is destroyed after a_lifetime, not its GameObject. A module change
		// ends it sooner through Level_ModuleChanged.
		Destroy(this, a_lifetime);
	}
	
	/// <summary>
	/// Make the enemies mad.
	/// </summary>
	/// <param name='a_searchPoint'>
	/// A_search point.
	/// </param>
	/// <param name='a_searchRadius'>
	/// A_search radius.
	/// </param>
	/// <param name='a_madTime'>
	/// A_mad time.
	/// </param>
	private void MakeEnemiesMad(Vector3 a_searchPoint, float a_searchRadius, float a_madTime)
	{
		Collider[] hits = Physics.OverlapSphere(a_searchPoint, a_searchRadius);
		foreach (var item in hits)
		{
			Character c = item.GetComponent<Character>();
			if (c != null)
			{
				if (FactionManager.IsEnemy(m_owner, c))
					c.GiveMadEffect(a_madTime);
			}
		}
	}
	
	/// <summary>
	/// Give the Lyssa player effect.
	/// </summary>
	private void GiveLyssaPlayerEffect()
	{
		m_lyssaParticles = 
			ParticleManager.SpawnLyssaBreathBuff(m_owner.m_headPoint.position + Vector3.left * 2.5f, m_owner.m_headPoint.gameObject);
	}
	
	/// <summary>
	/// Remove the Lyssa particles.
	/// </summary>
	private void RemoveLyssaParticles()
	{
		if (m_lyssaParticles != null)
			ParticleManager.KillParticleTrail(m_lyssaParticles);
	}
	
	/// <summary>
	/// Handles the level manager's module changed event
	/// </summary>
	void Level_ModuleChanged ()
	{
		Destroy(this);
	}
	
	/// <summary>
	/// remove the particles, remove the level manager Hook
	/// </summary>
	void OnDestroy()
	{
		RemoveLyssaParticles();
		// A new delegate for the same method unsubscribes the one added in Initialize, since
		// delegates compare by target and method. m_level is set only in Initialize, so this needs
		// Initialize to have run first.
		m_level.ModuleChanged -= new LevelManager.ModuleChangedEvent(Level_ModuleChanged);
	}
}
