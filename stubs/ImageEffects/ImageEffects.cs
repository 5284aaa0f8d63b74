// A stand-in for Unity's standard-asset image effects: renderer parts, so plain components
// that SeasonalEffects switches on and off.
using UnityEngine;
public class ScreenOverlay : MonoBehaviour { }
public class Bloom : MonoBehaviour { }
public class GlobalFog : MonoBehaviour { }
public class NoiseAndGrain : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
public class GlowEffect : MonoBehaviour { public float glowIntensity; }
public class SunShafts : MonoBehaviour { }
public class ColorCorrectionEffect : MonoBehaviour { }
public class Blur : MonoBehaviour { }
