// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public partial class Renderer : Component { }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }
    public partial class TrailRenderer : Renderer { }
    public partial class Material : Object { }
    public partial class Shader : Object { }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class RenderTexture : Texture { }
    public partial class MovieTexture : Texture { }
    public partial class Font : Object { }
    public partial class Mesh : Object { }
    public partial class Camera : Behaviour { }
    public partial class ParticleSystem : Component { }
    public partial class Animation : Behaviour { }
    public partial class AnimationState { }
    public partial class AnimationCurve { }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum QueueMode { CompleteOthers, PlayNow }
    public static partial class Gizmos { }
    public static partial class Cursor { }
    public enum CursorMode { Auto, ForceSoftware }
    public static partial class QualitySettings { }
    public static partial class Screen { }
    public partial class GUIElement : Behaviour { }
    public partial class GUITexture : GUIElement { }
    public partial class GUIText : GUIElement { }
    public partial class AudioSource : Behaviour { }
    public partial class AudioClip : Object { }
}
