// A stand-in for the Unity engine: only the members the game, the start and the tests call.
// The maths types each have their own file: Vector2.cs, Vector3.cs, Vector4.cs, Quaternion.cs, Color.cs,
// Rect.cs, Matrix4x4.cs, Bounds.cs, Ray.cs, Mathf.cs, Random.cs.
