using UnityEngine;

public class TiamatPlayerWave : MonoBehaviour 
{
    public float m_waveSpeed = 10.0f;
    public float m_lifetime = 3f;

	// Use this for initialization
	void Start () 
    {
        Destroy(gameObject,m_lifetime);
	}
	
	// Update is called once per frame
	void Update () {
        // Moves straight up in world space at m_waveSpeed units per second until Start's timed
        // destroy removes it.
        transform.Translate(Vector3.up * m_waveSpeed * Time.deltaTime, Space.World);
	}
}
