/*
 * Renders this camera into a screen-sized render texture every frame, and OnGUI draws that texture
 * over the whole screen. One coroutine raises the root material's "_Dissolve" from 0 to 1 over
 * DISSOLVE_TIME, holds for two seconds, lowers it back to 0 and then destroys the root. A second
 * coroutine, started only when the root has an "IntroParticles" child, fades that child's dissolve
 * value.
 */
using UnityEngine;
using System.Collections;

public class SeasonIntroRenderCamera : MonoBehaviour
{
	public const float TOTAL_TIME = 4.5f;
	public const float DISSOLVE_TIME = 1.25f;

	private Camera m_camera;
	private RenderTexture m_introTexture;
	private Material m_rootMaterial;

	private GameObject m_particleObject;

	private void Awake()
	{
		m_camera = GetComponent<Camera>();
		// Sized from the screen at Awake, with a 24-bit depth buffer; nothing here resizes it
		// later.
		m_introTexture = new RenderTexture(Screen.width, Screen.height, 24);

		m_rootMaterial = transform.root.renderer.material;

		if (transform.root.FindChild("IntroParticles") != null)
		{
			m_particleObject = transform.root.FindChild("IntroParticles").gameObject;
		}
		else
		{
			m_particleObject = null;
		}
	}

	private void Start()
	{
		m_introTexture.Create();
		m_camera.targetTexture = m_introTexture;

		StartCoroutine("IntroSequence");

		if (m_particleObject != null)
		{
			StartCoroutine("ParticleSequence");
		}
	}

	private void Update()
	{
		if (m_introTexture.IsCreated() == false)
		{
			m_introTexture.Create();
		}

		RenderTexture.active = m_introTexture;
		m_camera.Render();
	}

	private void OnGUI()
	{
		// A lower GUI depth draws on top, so the intro covers other OnGUI output.
		GUI.depth = -1000;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_camera.targetTexture, ScaleMode.StretchToFill);
	}

	private IEnumerator IntroSequence()
	{
		float timer = 0.0f;

		while (timer < DISSOLVE_TIME)
		{
			timer += Time.deltaTime;
			m_rootMaterial.SetFloat("_Dissolve", Mathf.Lerp(0.0f, 1.0f, timer / DISSOLVE_TIME));
			yield return null;
		}

		yield return new WaitForSeconds(2.0f);

		timer = 0.0f;

		while (timer < DISSOLVE_TIME)
		{
			timer += Time.deltaTime;
			m_rootMaterial.SetFloat("_Dissolve", Mathf.Lerp(1.0f, 0.0f, timer / DISSOLVE_TIME));
			yield return null;
		}

		// Destroying the root takes this camera with it, which ends both coroutines.
		Destroy (transform.root.gameObject);
	}

	private IEnumerator ParticleSequence()
	{
		// Waits a quarter of the particle start lifetime, then fades over the remaining three
		// quarters; a lifetime of 4 gives a 1 s wait and a 3 s fade.
		yield return new WaitForSeconds(m_particleObject.particleSystem.startLifetime * 0.25f);

		float timer = 0.0f;
		float totalTime = m_particleObject.particleSystem.startLifetime * 0.75f;

		while (timer < totalTime)
		{
			timer += Time.deltaTime;
			m_particleObject.renderer.material.SetFloat("_Dissolve", Mathf.Lerp(1.0f, 0.0f, timer / totalTime));
			yield return null;
		}
	}
}
