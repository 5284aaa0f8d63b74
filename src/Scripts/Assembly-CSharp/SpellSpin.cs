/*
 * Spins the object each frame about any enabled local axis at that axis's speed in degrees per
 * second.
 */
using System;
using UnityEngine;

public class SpellSpin : MonoBehaviour
{
	public bool m_RotateOnX;

	public float m_SpeedX;

	public bool m_RotateOnY;

	public float m_SpeedY;

	public bool m_RotateOnZ;

	public float m_SpeedZ;

	private void Start()
	{
		// An X speed strictly between 866 and 868 is replaced once by a random speed from 800 to
		// 1300.
		if (this.m_SpeedX > 866f && this.m_SpeedX < 868f)
		{
			this.m_SpeedX = UnityEngine.Random.Range(800f, 1300f);
		}
	}

	private void Update()
	{
		if (this.m_RotateOnX)
		{
			base.transform.Rotate(Vector3.right, this.m_SpeedX * Time.deltaTime, Space.Self);
		}
		if (this.m_RotateOnY)
		{
			base.transform.Rotate(Vector3.up, this.m_SpeedY * Time.deltaTime, Space.Self);
		}
		if (this.m_RotateOnZ)
		{
			base.transform.Rotate(Vector3.forward, this.m_SpeedZ * Time.deltaTime, Space.Self);
		}
	}
}
