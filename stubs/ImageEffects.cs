// Stand-in for Unity's Standard Assets image effects (ColorCorrectionCurves, MotionBlur, NoiseEffect, VortexEffect)
// and the C# ports of Fisheye and FastBloom that the game keeps on its cameras. The game only finds them with
// GetComponent and switches them on and off with enabled; nothing is drawn, so they are plain components.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour { }

public class MotionBlur : MonoBehaviour { }

public class NoiseEffect : MonoBehaviour { }

public class VortexEffect : MonoBehaviour { }

public class Fisheye_C : MonoBehaviour { }

public class FastBloom_C : MonoBehaviour { }
