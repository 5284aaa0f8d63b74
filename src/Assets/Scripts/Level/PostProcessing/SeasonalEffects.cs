/*
 * Switches camera post-processing effects and seasonal particle emitters to match the current
 * level theme and the user's post-processing setting. Awake caches effect components from this
 * object and from named child cameras, and subscribes to the level's module-change event. The
 * Start coroutine waits until the loading icon is hidden, turns everything off, then enables one
 * theme's set. UpdatePostProcessingLevel repeats that disable-then-enable pass when settings
 * change, module changes move any live emitter above the top camera boundary, and OnDestroy
 * unsubscribes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Script that enables or disables post processing effects for the current seasonal level.
/// </summary>
public class SeasonalEffects : MonoBehaviour
{
	private GameManager m_gameManager;
	
	// Seasonal Emitters
	private GameObject m_springEmitter;
	/// <summary>
	/// Emitters are created only by the spring and summer enable methods and stay null for other
	/// themes, which is why every use checks for null.
	/// </summary>
	private GameObject m_summerEmitter;
	
	// General Post Processing Effects
	private ScreenOverlay m_overlay;
	private Bloom m_bloom;
	private GlobalFog m_globalFog;
	private NoiseAndGrain m_noiseAndGrain;
	private Vignetting m_vignetting;
	
	/// <summary>
	/// Winter changes this glow's intensity instead of its enabled flag.
	/// </summary>
	private GlowEffect m_glow;
	
	private SunShafts m_sunShafts;
	private ColorCorrectionEffect m_colorCorrectionEffect;
	
	private Blur m_midgroundBlur;
	private Blur m_backgroundBlur;
	
	void Awake()
	{
		// The tag lookup is dereferenced directly, so a scene without a GameManager-tagged object
		// throws here; the check below guards only the component and its Level.
		m_gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		if(m_gameManager != null && m_gameManager.Level != null)
			m_gameManager.Level.ModuleChanged += Level_ModuleChanged;
		
		// General post processing
		m_overlay = GetComponent<ScreenOverlay>();
		m_bloom = GetComponent<Bloom>();
		m_globalFog = GetComponent<GlobalFog>();
		m_noiseAndGrain = GetComponent<NoiseAndGrain>();
		m_vignetting = GetComponent<Vignetting>();
		// Each named child must exist under this transform, or GetComponent is called on a null
		// result and throws.
		m_glow = transform.FindChild("4_Player").GetComponent<GlowEffect>();
		
		// Summer effects
		m_sunShafts = transform.FindChild("13_BackPerspective").GetComponent<SunShafts>();
		
		// Fall effects
		m_colorCorrectionEffect = transform.FindChild("13_BackPerspective").GetComponent<ColorCorrectionEffect>();
		
		// Miscellaneous
		m_midgroundBlur = transform.FindChild("12_MidgroundPerspective").GetComponent<Blur>();
		// One child, "13_BackPerspective", supplies sun shafts, colour correction and background
		// blur.
		m_backgroundBlur = transform.FindChild("13_BackPerspective").GetComponent<Blur>();
	}
	
	/// <summary>
	/// Moves the seasonal emitters above the top camera boundary.
	/// </summary>
	void Level_ModuleChanged ()
	{
		// Emitters use the same 60-unit offset above the boundary as their spawn position, so they
		// follow the camera bounds into each new module.
		if(m_springEmitter != null)
			m_springEmitter.transform.position = GameObject.FindGameObjectWithTag("TopCameraBoundary").transform.position + Vector3.up*60f;
		if(m_summerEmitter != null)
			m_summerEmitter.transform.position= GameObject.FindGameObjectWithTag("TopCameraBoundary").transform.position + Vector3.up*60f;
	}

	/// <summary>
	/// Enable post processing effects by level type.
	/// </summary>
	IEnumerator Start()
	{
		// Yields one frame at a time while the loading icon shows, so theme selection waits until
		// it clears.
		while(m_gameManager.GUI.ShowLoadingIcon)
			yield return null;

		// Clearing first means only the chosen theme's effects end up on; a theme missing from the
		// switch leaves everything off.
		DisableAllEffects();
		
		if(m_gameManager.Level != null)
		{
			switch (m_gameManager.Level.LevelTheme)
			{
			case LevelManager.LevelType.LEVEL_Winter:
				EnableWinterEffects();
				break;
			
			case LevelManager.LevelType.LEVEL_Spring:
				EnableSpringEffects();
				break;
				
			case LevelManager.LevelType.LEVEL_Summer:
				EnableSummerEffects();
				break;
				
			case LevelManager.LevelType.LEVEL_Fall:
				EnableFallEffects();
				break;
				
			case LevelManager.LevelType.LEVEL_Astral:
				EnableAstralEffects();
				break;
			}
		}
	}
	
	/// <summary>
	/// Callback to enable winter post processing effects.
	/// </summary>
	public void EnableWinterEffects()
	{
		// Turn all of these on
		if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Off)
		{	
			if(m_bloom != null)
				m_bloom.enabled = true;
			
			if(m_globalFog != null)
				m_globalFog.enabled = true;
			
			if(m_vignetting != null)
				m_vignetting.enabled = true;
			
			if(m_glow != null)
				m_glow.glowIntensity = 1.25f;
				
			// These checks rely on enum order: LEVEL_Off enables nothing, LEVEL_Low gets the base
			// effects, and any higher level also gets blur.
			if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Low)
			{
				if(m_backgroundBlur != null)
					m_backgroundBlur.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Callback to enable spring post processing effects.
	/// </summary>
    public void EnableSpringEffects()
    {
		if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Off)
		{
			if(m_overlay != null)
				m_overlay.enabled = true;
			
			if(m_bloom != null)
				m_bloom.enabled = true;
			
			if(m_sunShafts != null)
				m_sunShafts.enabled = true;
				
			if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Low)
			{
				if(m_midgroundBlur != null)
					m_midgroundBlur.enabled = true;
				
				if(m_backgroundBlur != null)
					m_backgroundBlur.enabled = true;
			}
		}
		
		// Unlike the camera effects, the emitter is spawned at every post-processing level,
		// including LEVEL_Off.
		Vector3 _spawnOffset = GameObject.FindGameObjectWithTag("TopCameraBoundary").transform.position + Vector3.up*60f;
		
		// The instance is kept so DisableAllEffects can destroy it and Level_ModuleChanged can
		// move it.
		m_springEmitter = (GameObject)Instantiate(Resources.Load(ResourcePaths.RandomResourceFromPath("SeasonalAssets/LevelPieces/Spring/FXWind")), _spawnOffset, Quaternion.identity);
	}
	
	/// <summary>
	/// Callback to enable summer post processing effects.
	/// </summary>
	public void EnableSummerEffects()
	{
		if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Off)
		{
			if(m_globalFog != null)
				m_globalFog.enabled = true;
			
			if(m_noiseAndGrain != null)
				m_noiseAndGrain.enabled = true;
			
			if(m_sunShafts != null)
				m_sunShafts.enabled = true;
				
			if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Low)
			{
				if(m_backgroundBlur != null)
					m_backgroundBlur.enabled = true;
			}
		}
			
		Vector3 _spawnOffset = GameObject.FindGameObjectWithTag("TopCameraBoundary").transform.position + Vector3.up*60f;
		
		// The summer emitter follows the same spawn-and-keep pattern as the spring one.
		m_summerEmitter = (GameObject)Instantiate(Resources.Load(ResourcePaths.RandomResourceFromPath("SeasonalAssets/LevelPieces/Summer/LeavesEffect")),_spawnOffset, Quaternion.identity);
	}

	/// <summary>
	/// Callback to enable fall post processing effects.
	/// </summary>
	public void EnableFallEffects()
	{
		if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Off)
		{
			if(m_bloom != null)
				m_bloom.enabled = true;
			
			if(m_colorCorrectionEffect != null)
				m_colorCorrectionEffect.enabled = true;
				
			if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Low)
			{
				if(m_midgroundBlur != null)
					m_midgroundBlur.enabled = true;
				
				if(m_backgroundBlur != null)
					m_backgroundBlur.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Callback to enable astral post processing effects.
	/// </summary>
	public void EnableAstralEffects()
	{
		// Astral has no blur tier: colour correction is its only effect, enabled above LEVEL_Off.
		if(SettingsManager.GetPostProcessingLevel() > SettingsManager.PostProcessingLevel.LEVEL_Off)
		{
			if(m_colorCorrectionEffect != null)
				m_colorCorrectionEffect.enabled = true;
		}
	}
	
	/// <summary>
	/// Disables all PP effects.
	/// </summary>
	public void DisableAllEffects()
	{
		// turn everything off
		if(m_overlay != null)
			m_overlay.enabled = false;
		
		if(m_bloom != null)
			m_bloom.enabled = false;
		
		if(m_globalFog != null)
			m_globalFog.enabled = false;
		
		if(m_noiseAndGrain != null)
			m_noiseAndGrain.enabled = false;
		
		if(m_vignetting != null)
			m_vignetting.enabled = false;

		if(m_sunShafts != null)
			m_sunShafts.enabled = false;
		
		if(m_colorCorrectionEffect != null)
			m_colorCorrectionEffect.enabled = false;
		
		if(m_midgroundBlur != null)
			m_midgroundBlur.enabled = false;
		
		if(m_backgroundBlur != null)
			m_backgroundBlur.enabled = false;
		
		// Destroying the emitters here stops each rerun of an enable method from adding a second
		// copy.
		if(m_springEmitter != null)
			Destroy(m_springEmitter);
			
		if(m_summerEmitter != null)
			Destroy(m_summerEmitter);
	}
	
	/// <summary>
	/// Recreates post processing effects based on level state. Callback for <c>SettingsManager.</c>
	/// </summary>
	public void UpdatePostProcessingLevel()
	{
		if(m_gameManager != null && m_gameManager.Level != null)
		{
			// Same sequence as Start, but it skips the loading wait and first checks the manager
			// and level for null.
			DisableAllEffects();
			
			switch (m_gameManager.Level.LevelTheme)
			{
			case LevelManager.LevelType.LEVEL_Winter:
				EnableWinterEffects();
				break;
			
			case LevelManager.LevelType.LEVEL_Spring:
				EnableSpringEffects();
				break;
				
			case LevelManager.LevelType.LEVEL_Summer:
				EnableSummerEffects();
				break;
				
			case LevelManager.LevelType.LEVEL_Fall:
				EnableFallEffects();
				break;
				
			case LevelManager.LevelType.LEVEL_Astral:
				EnableAstralEffects();
				break;
			}
		}
	}
	
	/// <summary>
	/// On destroy: remove event.
	/// </summary>
	void OnDestroy()
	{
		if(m_gameManager != null && m_gameManager.Level != null)
		{
			// Unsubscribing stops the level manager from calling Level_ModuleChanged on a
			// destroyed component.
			m_gameManager.Level.ModuleChanged -= Level_ModuleChanged;
		}
	}
}
