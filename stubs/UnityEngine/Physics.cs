// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial class Collider : Component { }
    public partial class BoxCollider : Collider { }
    public partial class SphereCollider : Collider { }
    public partial class CapsuleCollider : Collider { }
    public partial class CharacterController : Collider { }
    public partial class Rigidbody : Component { }
    public partial struct RaycastHit { }
    public partial class ControllerColliderHit { }
    public partial class Collision { }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionFlags { None, Sides, Above, Below }
    public static partial class Physics
    {
        // Called by the frame loop once a fixed step: sends OnTriggerEnter/Stay/Exit (Physics owner implements).
        internal static void UpdateTriggers() { }
    }
}
