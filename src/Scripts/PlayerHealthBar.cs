/*
 * Keeps health and mana meters over the player. Start detaches three GUITexture children. Each
 * Update places them at viewport points 10 and 10.5 units above the root and sizes the bars by the
 * current/max ratio of 128 pixels. If the player or a bar is gone, the pieces and this object are
 * destroyed.
 */
using UnityEngine;

public class PlayerHealthBar : MonoBehaviour 
{
	private const float MAX_WIDTH = 128f;

	private GUITexture m_healthBar;
	private GUITexture m_manaBar;
	private GUITexture m_backBar;

	private Player m_player;
	private Transform m_target;

	private void Start()
	{
		m_healthBar = transform.FindChild("MeterForegroundHealth").GetComponent<GUITexture>();
		m_manaBar = transform.FindChild("MeterForegroundMana").GetComponent<GUITexture>();
		m_backBar = transform.FindChild("MeterBackground").GetComponent<GUITexture>();
		
		m_player = transform.root.GetComponent<Player>();
		m_target = transform.root;
		
		// Detached so they no longer move with the hierarchy; OnDestroy must destroy them because
		// they are no longer children.
		m_healthBar.transform.parent = null;
		m_manaBar.transform.parent = null;
		m_backBar.transform.parent = null;
	}

	private void OnDestroy()
	{
		if (m_healthBar != null) Destroy(m_healthBar.gameObject);
		if (m_manaBar != null) Destroy(m_manaBar.gameObject);
		if (m_backBar != null) Destroy(m_backBar.gameObject);
	}

	private void Update()
	{
		if (m_player == null)
		{
			Destroy(m_healthBar.gameObject);
			Destroy(m_manaBar.gameObject);
			Destroy(m_backBar.gameObject);
			Destroy(gameObject);
			return;
		}
		
		if (m_healthBar == null || m_manaBar == null || m_backBar == null)
		{
			Destroy(gameObject);
			return;
		}
		
		m_healthBar.transform.position = Camera.main.WorldToViewportPoint(m_target.position + (Vector3.up * 10.5f));
		m_manaBar.transform.position = Camera.main.WorldToViewportPoint(m_target.position + (Vector3.up * 10f));
		m_backBar.transform.position = Camera.main.WorldToViewportPoint(m_target.position + (Vector3.up * 10f) - (Vector3.forward * 0.001f));
		
		if (m_player.CurrentHealth == 0)
		{
			m_healthBar.pixelInset = new Rect(-64f, -29f, 0f, 8f);
		}
		else
		{
			// An inset x of -64 centres the 128-pixel bar; for example, 30 of 120 health gives 128
			// * 0.25 = 32 pixels.
			m_healthBar.pixelInset = new Rect(-64f, -29f, MAX_WIDTH * ((float)m_player.CurrentHealth / (float)m_player.MaxHealth), 8f);
		}
		
		if (m_player.CurrentMana == 0)
		{
			m_manaBar.pixelInset = new Rect(-64f, -29f, 0f, 8f);
		}
		else
		{
			m_manaBar.pixelInset = new Rect(-64f, -29f, MAX_WIDTH * ((float)m_player.CurrentMana / (float)m_player.MaxMana), 8f);
		}
	}
}
