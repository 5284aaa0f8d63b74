/*
 * Plays an optional splash movie while loading particle prefabs, audio clips and loot prefabs in
 * that order. It then waits for the movie to end, fades out and loads the Title scene. Each loader
 * checks real elapsed time after every load and yields a frame once more than 5 ms have passed
 * since the last yield. It then hands its finished dictionary to ParticleManager or SoundManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashScreen : MonoBehaviour
{
	/// <summary>
	/// Seconds of loading allowed per frame before a loader yields.
	/// </summary>
	private const float m_SFXLoadTimeBudget = 0.005f;
	private const float m_ParticleLoadTimeBudget = 0.005f;

	public MovieTexture m_splashLogo = null;
	
	private void Awake() 
	{
		// Runs at 30 fps while on the splash screen; raised to 60 just before leaving.
		Application.targetFrameRate = 30;
	}


	private void Start()
	{
		StartCoroutine("SplashSequence");

		if (m_splashLogo != null)
		{
			m_splashLogo.Play();
		}
	}



    void OnGUI()
    {
		if (m_splashLogo != null)
		{
        	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_splashLogo, ScaleMode.StretchToFill);
		}
    }
	

	// Load in sound effects, particles and loot prefabs before the game can begin
	private IEnumerator SplashSequence()
	{
		// Each loader finishes before the next one starts.
		yield return StartCoroutine("LoadParticles");
		yield return StartCoroutine("LoadSFX");
		yield return StartCoroutine(LootManager.LoadPrefabs());

		if (m_splashLogo != null)
		{
			// wait for the splash logo to finish
			while (m_splashLogo.isPlaying)
			{
				yield return null;
			}
		}
    
		yield return null;
		// The 1-second wait matches the fade length, so Title loads once the screen is dark.
		Camera.main.GetComponent<Fade>().FadeOut(1f, null, 0f, true);
		Application.targetFrameRate = 60;
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Title");
	}


	// Sound Loader
	public IEnumerator LoadSFX()
	{

		//Load in BGM
		Dictionary<string, AudioClip> _soundCache = new Dictionary<string, AudioClip>();

		// Real time since startup is not affected by Time.timeScale.
		float time = Time.realtimeSinceStartup;
		foreach(string file in ResourcePaths.FilepathsInDirectoryRecursive("Audio/BGM"))
		{
			try
			{
				// Keyed by resource path. A path that repeats in either list throws on Add and is
				// reported as a load failure. A resource that is not an AudioClip is stored as
				// null.
				_soundCache.Add(file, Resources.Load(file) as AudioClip);
			}
			catch
			{
				// Rethrown with the file path; the exception ends the coroutine, and SetSoundCache
				// is never called.
				throw new System.Exception(" Failed to load " + file + ". You probably failed to add this file to perforce (or you deleted it and forgot to update paths).");
			}
			if ((Time.realtimeSinceStartup - time) > m_SFXLoadTimeBudget)
			{
				yield return null;
				time = Time.realtimeSinceStartup;
			}
		}
		
		//load in SFX
		foreach (string file in ResourcePaths.FilepathsInDirectoryRecursive("Audio/SFX/"))
		{
			try
			{
				_soundCache.Add(file, Resources.Load(file) as AudioClip);
			}
			catch
			{
				throw new System.Exception(" Failed to load " + file + ". You probably failed to add this file to perforce (or you deleted it and forgot to update paths).");
			}
			if ((Time.realtimeSinceStartup - time) > m_SFXLoadTimeBudget)
			{
				yield return null;
				time = Time.realtimeSinceStartup;
			}
		}
		
		SoundManager.SetSoundCache(_soundCache);
        
        
	}

	// Particle System Loader
	public IEnumerator LoadParticles()
	{
		Dictionary<string, GameObject> _particleCache = new Dictionary<string, GameObject>();
		
		float time = Time.realtimeSinceStartup;
		foreach (string file in ResourcePaths.FilepathsInDirectoryRecursive("Particle/"))
		{	
			try
			{
				// Same pattern as LoadSFX: a duplicate path throws, and a resource that is not a
				// GameObject is stored as null.
				_particleCache.Add(file, Resources.Load(file) as GameObject);
			}
			catch
			{
				throw new System.Exception(" Failed to load " + file + ". You probably failed to add this file to perforce (or you deleted it and forgot to update paths).");
			}
			if ((Time.realtimeSinceStartup - time) > m_ParticleLoadTimeBudget)
			{
				yield return null;
				time = Time.realtimeSinceStartup;
			}
		}
        
		ParticleManager.SetParticleCache(_particleCache);
	}
}
