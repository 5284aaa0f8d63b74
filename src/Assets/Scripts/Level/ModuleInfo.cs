using UnityEngine;

/// <summary>
/// Store info about level module.
/// </summary>
public class ModuleInfo : MonoBehaviour 
{
	public enum Size
	{
		SIZE_Small,
		SIZE_Medium,
		SIZE_Large,
		SIZE_Custom,
	}
	
	public ModuleInfo.Size m_moduleSize = ModuleInfo.Size.SIZE_Medium;	// module size
	/// <summary>
	/// Ignored for the preset sizes, which use the constants below.
	/// </summary>
	public float m_customPointsScaler = 1.0f;							// Used only if m_moduleSize == SIZE_Custom
	
	private const float m_smallSizeEnemyPointScaler = 0.6f;		// enemy point multiplier for small
	private const float m_mediumSizeEnemyPointScaler = 1f;		// enemy point multiplier for medium
	private const float m_largeSizeEnemyPointScaler = 1.4f;		// enemy point multiplier for large

	/// <summary>
	/// How much to multiply enemy points by when spawning enemies on this module.
	/// </summary>
	public float EnemySpawnPointScaler 
	{
		get
		{
			// For example 10 enemy points become 6 on a small module and 14 on a large one;
			// undefined enum values fall back to medium.
			switch (m_moduleSize) 
			{
				case ModuleInfo.Size.SIZE_Small:
					return m_smallSizeEnemyPointScaler;
				
				case ModuleInfo.Size.SIZE_Medium:
					return m_mediumSizeEnemyPointScaler;
				
				case ModuleInfo.Size.SIZE_Large:
					return m_largeSizeEnemyPointScaler;
					
				case ModuleInfo.Size.SIZE_Custom:
					return m_customPointsScaler;							// Return the custom set value
				
				default:
					return m_mediumSizeEnemyPointScaler;
			}
		}
	}
}
