// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
namespace UnityEngine
{
    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class Material : Object { }
    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class MovieTexture : Texture { }
    public class Font : Object { }
    public class Mesh : Object { }
    public class Camera : Behaviour { }
    public class ParticleSystem : Component { }
    public class Animation : Behaviour { }
    public class AnimationState { }
    public class AnimationCurve { }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum QueueMode { CompleteOthers, PlayNow }
    public static class Gizmos { }
    public static class Cursor { }
    public enum CursorMode { Auto, ForceSoftware }
    public static class QualitySettings { }
    public static class Screen { }
    public class GUIElement : Behaviour { }
    public class GUITexture : GUIElement { }
    public class GUIText : GUIElement { }
    public class AudioSource : Behaviour { }
    public class AudioClip : Object { }
}
