// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class CharacterController : Collider { }
    public class Rigidbody : Component { }
    public struct RaycastHit { }
    public class ControllerColliderHit { }
    public class Collision { }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionFlags { None, Sides, Above, Below }
    public static class Physics { }
}
