using UnityEngine;

namespace MyFormulas
{
    public static class MyMath
    {
        // maps value from the range [inMin, inMax] linearly to [outMin, outMax] (not clamped)
        public static float MinMaxInterpolation(float inMin, float inMax, float outMin, float outMax, float value)
        {
            return outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);
        }

        public static float HorizontalDistance(float x1, float x2)
        {
            return Mathf.Abs(x1 - x2);
        }
    }
}
