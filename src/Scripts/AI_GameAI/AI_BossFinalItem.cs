/*
 * Holds the return and death hooks shared by boss items: Return stores state that subclasses read
 * in StartAction, and ReportReturn and ReportDead hand this item to the stored callbacks.
 */
using UnityEngine;
using System;

public class AI_BossFinalItem : EnemyAI
{
	protected bool m_isOrderedToReturn;
	protected Vector3[] m_returnPath;
	protected Action<AI_BossFinalItem> m_returnCallback;

	public Action<AI_BossFinalItem> DeadCallback
	{
		get { return m_deadCallback; }
		set { m_deadCallback = value; }
	}
	private Action<AI_BossFinalItem> m_deadCallback;

	protected override void Start ()
	{
		base.Start ();
	}

	public virtual void Attack()
	{

	}

	/// <summary>
	/// Interrupts nothing; the flag only takes effect at the next StartAction.
	/// </summary>
	public void Return(Vector3[] a_path, Action<AI_BossFinalItem> a_returnCallback)
	{
		m_isOrderedToReturn = true;
		m_returnPath = a_path;
		m_returnCallback = a_returnCallback;
	}

	public virtual void StartAction()
	{
		
	}

	public void ReportReturn()
	{
		// Needs Return to have set the callback first.
		m_returnCallback (this);
	}

	public void ReportDead()
	{
		// Needs DeadCallback to have been assigned.
		m_deadCallback (this);
	}
}
