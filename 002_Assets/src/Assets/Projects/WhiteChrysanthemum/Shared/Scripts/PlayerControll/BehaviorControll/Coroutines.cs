/*
 * Moves a GameObject toward a destination one end-of-frame at a time, raising the Lerp parameter
 * by speedInPercent hundredths per step; the default 1 takes roughly 100 frames, and 0 never
 * advances.
 */
using UnityEngine;
using System.Collections;

namespace myClasses
{
    public class MyCoroutines : MonoBehaviour
    {
        public static IEnumerator LerpToPosition(Vector3 destination, GameObject target, int speedInPercent = 1)
        {
            Vector3 initial = target.transform.position;
            float speed = speedInPercent * 0.01f;

            for(float t = 0; t <= 1; t += speed)
            {
                target.transform.position = Vector3.Lerp(initial, destination, t);
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
