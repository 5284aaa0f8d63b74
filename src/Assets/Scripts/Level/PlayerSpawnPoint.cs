using UnityEngine;

/// <summary>
/// Player spawn point: object that helps determine where the level will spawn us in.
/// </summary>
public class PlayerSpawnPoint : MonoBehaviour 
{
	public bool m_isLeftPoint;		// is this the left start point on the ground
	public bool m_isForwardPoint;	// open from left point, move to this spawn point in Z direction
	public bool m_isBackPoint;		// open from left point, move to this spawn point in -Z direction
	public bool m_isRightPoint;		// open from left point, move to this spawn point in -X direction
	
	/// <summary>
	/// Called when instantiated in scene.
	/// </summary>
	void Start () 
	{
		// The tag is assigned at runtime, so lookups by PlayerSpawnPoint find this object only
		// after its Start has run.
		tag = "PlayerSpawnPoint";
	}
}
