/*
 * Makes an object tumble and drift around where it started, with each rotation axis and each
 * translation axis following its own sine wave. Start picks random phases and records the start
 * position, and Update rebuilds rotation and position from elapsed time each frame. Because of the
 * random phases, several rocks with the same settings move out of step.
 */
using UnityEngine;

public class WinterRock : MonoBehaviour {
		public float xRotationSpeed = 1.0f;
		public float yRotationSpeed = 1.0f;
		public float zRotationSpeed = 1.0f;
		
		public float xTranslationSpeed = 1.0f;
		public float yTranslationSpeed = 1.0f;
		public float zTranslationSpeed = 1.0f;
		
		public float xTranslationDistance = 1.0f;
		public float yTranslationDistance = 1.0f;
		public float zTranslationDistance = 1.0f;
		
		/// <summary>
		/// Position is always recomputed as this point plus an offset, so drift never accumulates
		/// and any outside move is overwritten on the next frame.
		/// </summary>
		private Vector3 m_startPosition;
		
		private float m_xTranslationOffset;
		private float m_yTranslationOffset;
		private float m_zTranslationOffset;
		
		private float m_xRotationOffset;
		private float m_yRotationOffset;
		private float m_zRotationOffset;
		
		void Start()
		{
				// Each offset is added inside a sine argument, so it acts as a phase shift of 0 to
				// 1 radian.
				m_xTranslationOffset = Random.Range(0.0f,1.0f);
				m_yTranslationOffset = Random.Range(0.0f,1.0f);
				m_zTranslationOffset = Random.Range(0.0f,1.0f);
				
				m_xRotationOffset = Random.Range(0.0f,1.0f);
				m_yRotationOffset = Random.Range(0.0f,1.0f);
				m_zRotationOffset = Random.Range(0.0f,1.0f);
				
				m_startPosition = transform.position;
		}	
		
		void Update () {
				// Each Euler angle swings between -180 and 180 degrees; at speed 1 one cycle takes
				// 2π, about 6.28 seconds. Using real time since startup keeps the motion going
				// when Time.timeScale is 0.
				transform.localRotation = Quaternion.Euler((180.0f*Mathf.Sin(xRotationSpeed*Time.realtimeSinceStartup + m_xRotationOffset)), (180.0f*Mathf.Sin(yRotationSpeed*Time.realtimeSinceStartup + m_yRotationOffset)), (180.0f*Mathf.Sin(zRotationSpeed*Time.realtimeSinceStartup + m_zRotationOffset)));
				
				// Each axis moves up to its distance either way from the start point. For example,
				// with a y distance of 2, a y speed of 1 and a phase of 0, the object is 2 units
				// above its start when real time since startup is about 1.57 seconds.
				transform.position = m_startPosition + new Vector3((xTranslationDistance*Mathf.Sin(xTranslationSpeed*Time.realtimeSinceStartup + m_xTranslationOffset)), (yTranslationDistance*Mathf.Sin(yTranslationSpeed*Time.realtimeSinceStartup + m_yTranslationOffset)), (zTranslationDistance*Mathf.Sin(zTranslationSpeed*Time.realtimeSinceStartup + m_zTranslationOffset)));
		}
}
