// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public partial class Object { }
    public partial class Component : Object { }
    public partial class Behaviour : Component { }
    public partial class MonoBehaviour : Behaviour { }
    public sealed partial class GameObject : Object { }
    public partial class Transform : Component, IEnumerable { public IEnumerator GetEnumerator() { return null; } }
    public partial class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction { }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    [AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed partial class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed partial class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type a_type) { m_Type0 = a_type; } }
}
