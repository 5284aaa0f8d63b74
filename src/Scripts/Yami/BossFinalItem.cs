/*
 * Holds the shared behaviour of the final boss's flying items. The boss must be assigned through
 * Boss before Start runs, because Start registers the item with the boss's AI_BossFinal. The item
 * switches between two modes. IdleOnPath makes it loop along a path with no collisions or
 * magnetism. MoveToAttackPosition stops any running tween and flies it to a fixed point. Both
 * report back through callbacks that the AI uses to chain its actions.
 */
using UnityEngine;
using System;

public class BossFinalItem : Enemy 
{
	/// <summary>
	/// Bundles the path and callback into one object, because iTween passes a single
	/// onCompleteParams value to its onComplete message.
	/// </summary>
	private struct IdleLoopParams
	{
		public Vector3[] path;
		public Action callback;
		public IdleLoopParams(Vector3[] a_path, Action a_callback)
		{path = a_path; callback = a_callback;}
	}

    public int m_eMaxHealth;

	protected BossFinal m_boss;
	private CharacterController m_Controller;
	
	protected override void Awake() 
    {
		base.Awake();
		
		m_Controller = GetComponent<CharacterController>();
	}
	
	// Use this for initialization
	protected override void Start()
    {
		base.Start();

		m_isBoss = true;

        // The inspector value is passed through ScaleHealth, and the item starts at full health.
        m_maxHealth = ScaleHealth(m_eMaxHealth);
		m_currentHealth = m_maxHealth;
		
		EquipMeleeWeapon(Weapon.WeaponType.TYPE_Generic);
		
		m_resistsFlinching = true;
		m_resistsExternalMovementForces = true;
		m_resistsComboKnockback = true;
		m_movement.CanRotateFreely = true;

		m_boss.GetComponent<AI_BossFinal>().ItemSpawnedListener(GetComponent<AI_BossFinalItem>());
    }
	
	public void IdleOnPath(Vector3[] a_path, Action a_finishCallback)
	{
		// If the item already sits on the first waypoint, the loop starts at once. Otherwise it
		// flies there linearly at speed 50, and iTween then calls IdleLoop by name with the boxed
		// params.
		if (transform.position == a_path[0])
			IdleLoop(new IdleLoopParams(a_path, a_finishCallback));
		else
			iTween.MoveTo(gameObject, iTween.Hash(
				"position", a_path[0],
				"speed", 50,
				"easetype", iTween.EaseType.linear,
				"onComplete", "IdleLoop",
				"onCompleteTarget", gameObject,
				"onCompleteParams", new IdleLoopParams(a_path, a_finishCallback)));
	}
	
	void IdleLoop(object a_params)
	{
		// Any player Movement that has this item as its magnet target is released, so players are
		// not pulled toward an item that has left the fight.
		GameObject[] t_players = GameObject.FindGameObjectsWithTag("Player");
		for (int i = t_players.Length - 1; i >= 0; --i)
		{
			if (t_players[i] != null)
			{
				Movement t_movement = t_players[i].GetComponent<Movement>();
				if (t_movement != null && t_movement.GetMagnetTarget() == this.transform)
					t_movement.SetMagnetTarget(null);
			}
		}
		m_magnetic = false;
		
		// The controller stays off while idling and is turned back on in MoveToAttackPosition.
		m_Controller.enabled = false;
		
		IdleLoopParams t_params = (IdleLoopParams)a_params;
		// The path tween loops forever at speed 8 until MoveToAttackPosition stops it. The
		// callback below fires right away, not when a lap ends.
		iTween.MoveTo(gameObject, iTween.Hash(
			"path", t_params.path,
			"speed", 8,
			"loopType", "loop",
			"easetype", iTween.EaseType.linear));
		Callback(t_params.callback);
	}
	
	public void MoveToAttackPosition(Vector3 a_position, Action a_finishCallback)
	{
		m_magnetic = true;
        m_Controller.enabled = true;
		// Stops the idle loop or any other running tween, so it cannot fight the new move.
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", a_position,
			"speed", 50,
			"easetype", iTween.EaseType.easeOutQuad,
			"onComplete", "FinishItween",
			"onCompleteTarget", gameObject,
			"onCompleteParams", a_finishCallback));
	}

	/// <summary>
	/// iTween hands the params over as object; a value that is not an Action becomes null, and
	/// Callback then skips it.
	/// </summary>
	void FinishItween(object a_finishCallback)
	{
		Callback(a_finishCallback as Action);
	}

    protected void Callback(Action a_callbackFunction)
    {
        if (a_callbackFunction != null)
            a_callbackFunction();
    }

	public override bool Killed(Vector3 a_momentum) {
		// The death is reported to the AI only when the base class confirms the kill.
		if (base.Killed(a_momentum)) {
			GetComponent<AI_BossFinalItem>().ReportDead();
			return true;
		}
		return false;
	}
	
	protected override void Ragdoll(Vector3 a_momentum) {
		base.Ragdoll(a_momentum);
		Destroy(gameObject);
		ParticleManager.SpawnEnemyPoofParticle(transform.position);			
	}

	public BossFinal Boss 
    {
		get { return m_boss; }
		set { m_boss = value; }
	}
}
