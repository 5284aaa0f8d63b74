/*
 * A floating damage number. Initialize places a GUIText at the hit's viewport position, and over
 * one second it rises 0.15 of the viewport height and shrinks from size 40 to 20, then destroys
 * itself.
 */
using UnityEngine;

public class DamageText : MonoBehaviour {

	private const float LIFETIME = 1.0f;
	private const float DISTANCE = 0.15f;

	private Vector3 m_startPosition;
	private float m_timer;

	
	public void Initialize(Vector3 a_startPosition, int a_damageAmount) {
		m_startPosition = a_startPosition;
		m_timer = 0;

		transform.position = Camera.main.WorldToViewportPoint(a_startPosition);
		guiText.text = string.Format("{0:n0}", a_damageAmount);
		guiText.fontSize = 40;
	}

	private void Update() {
		m_timer += Time.deltaTime;

		// Recomputed from the world point each frame so it follows the camera; at 0.5 s it is
		// 0.075 higher with font size 30.
		transform.position = new Vector3(Camera.main.WorldToViewportPoint(m_startPosition).x, Mathf.Lerp(Camera.main.WorldToViewportPoint(m_startPosition).y, Camera.main.WorldToViewportPoint(m_startPosition).y + DISTANCE, m_timer / LIFETIME));
		guiText.fontSize = (int)(Mathf.Lerp(40, 20, m_timer / LIFETIME));

		if (m_timer > LIFETIME) {
			Destroy(gameObject);
		}
	}
}
