/*
 * Keeps three screen-space GUITexture bars floating above an enemy and sizes the health and
 * stagger bars each frame from the Enemy's current and maximum values. Start finds the bars and
 * the Enemy on the hierarchy root, then detaches everything; Update removes the bars once the
 * Enemy is gone.
 */
using UnityEngine;

public class EnemyHealthBar : MonoBehaviour {
  private const float MAX_WIDTH = 128f;

  private GUITexture m_healthBar;
  private GUITexture m_staggerBar;
  private GUITexture m_backBar;
  private Enemy m_enemy;
  private Transform m_target;

  // Use this for initialization
  void Start () {
    m_healthBar = transform.FindChild("MeterForegroundHealth").GetComponent<GUITexture>();
    m_staggerBar = transform.FindChild("MeterForegroundStagger").GetComponent<GUITexture>();
    m_backBar = transform.FindChild("MeterBackground").GetComponent<GUITexture>();
    m_enemy = transform.root.GetComponent<Enemy>();
    m_target = transform.root;

    // Let this be separate from the enemy
    transform.parent = null;
    m_healthBar.transform.parent = null;
    m_staggerBar.transform.parent = null;
    m_backBar.transform.parent = null;
  }
	
  // Update is called once per frame
  void Update () {
    if(m_enemy == null) {
      Destroy(m_healthBar.gameObject);
      Destroy(m_staggerBar.gameObject);
      Destroy(m_backBar.gameObject);
      Destroy(this.gameObject);
      return;
    }

    // GUITexture positions are viewport coordinates, so world points above the target are
    // projected every frame.
    Vector3 newBarPos = Camera.main.WorldToViewportPoint(m_target.position + Vector3.up * 10.5f);
    Vector3 newStaggerPos = Camera.main.WorldToViewportPoint(m_target.position + Vector3.up * 10f);
    Vector3 newBack = Camera.main.WorldToViewportPoint(m_target.position + Vector3.up * 10f - Vector3.forward * 0.001f);
    m_healthBar.transform.position = newBarPos;
    m_staggerBar.transform.position = newStaggerPos;
    m_backBar.transform.position = newBack;
    if (m_enemy.CurrentHealth == 0) {
      m_healthBar.pixelInset = new Rect(-64, -29, 0, 8);
    } else {
      // The left edge sits 64 px left of the anchor, which centres a full 128 px bar; for example,
      // 30 of 60 health gives a 64 px bar.
      m_healthBar.pixelInset = new Rect(-64, -29, MAX_WIDTH * ((float)m_enemy.CurrentHealth / (float)m_enemy.MaxHealth), 8);
    }
    if (m_enemy.CurrentStagger == 0) {
      m_staggerBar.pixelInset = new Rect(-64, -29, 0, 8);
    } else {
      m_staggerBar.pixelInset = new Rect(-64, -29, MAX_WIDTH * ((float)m_enemy.CurrentStagger / (float)m_enemy.MaxStagger), 8);
    }
  }

  private void OnDestroy() {
  }
}
