/*
 * Relays ResetHeavyScript calls to the assigned heavyScript's ResetHeavy method.
 */
using UnityEngine;

public class LightningAnimationEvents : MonoBehaviour
{
    public Heavy heavyScript;

    void ResetHeavyScript()
    {
        heavyScript.ResetHeavy();
    }

    void ResetHeavyLights()
    {
    }


}
