/*
 * Copies timing and speed values into a Crush, index 0 for down and 1 for up, writing into its
 * existing arrays, which need two entries.
 */
using UnityEngine;

public class CrushConfiguration : MonoBehaviour
{
    public float startWaitTime;
    public float downWaitTime;
    public float upWaitTime;
    public float downSpeed;
    public float upSpeed;

    public void ConfigureCrush(Crush crushScript)
    {
        crushScript.startActivationWaitTime = startWaitTime;
        crushScript.waitTimes[0] = downWaitTime;
        crushScript.waitTimes[1] = upWaitTime;

        crushScript.animationSpeeds[0] = downSpeed;
        crushScript.animationSpeeds[1] = upSpeed;

    }

}
