/*
 * Coroutine helpers that delay a call by seconds, to the end of the frame, to the next fixed step,
 * or until a predicate or resource request is done. Each one runs only after being passed to
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System;

namespace myClasses
{
    public class Wait : MonoBehaviour
    {
        public static IEnumerator CallMethod(float waitTime, string methodName, GameObject caller)
        {
            //Wait for {waitTime} seconds and call {methodname} at {caller}

            yield return new WaitForSeconds(waitTime);
            // SendMessage reaches methods by name on any component of caller, private ones
            // included, and by default logs an error if none matches.
            caller.SendMessage(methodName);
        }

        public static IEnumerator CallMethod(float waitTime, Action Callback)
        {
            yield return new WaitForSeconds(waitTime);
            Callback();
        }
        public static IEnumerator CallMethodAtEndFrame(string methodName, GameObject caller)
        {
            yield return new WaitForEndOfFrame();
            caller.SendMessage(methodName);
        }
        public static IEnumerator CallMethodAtEndFrame(Action Callback)
        {
            yield return new WaitForEndOfFrame();
            Callback();
        }
        public static IEnumerator CallMethodAtNextFixedUpdate(Action Callback)
        {
            yield return new WaitForFixedUpdate();
            Callback();
        }
        public static IEnumerator UntilCondition<T>(T argument, Predicate<T> Condition, Action Callback)
        {
            //Waits until Condition (Predicate) is true and then invokes Callback.
            while(!Condition(argument))
            {
                // The condition is checked before waiting, so one that is already true invokes
                // Callback at once without yielding.
                yield return new WaitForFixedUpdate();
            }
            Callback();
        }
        public static IEnumerator UntilResourceRequestIsDone(ResourceRequest request, Action Callback)
        {
            while(!request.isDone)
            {
                yield return new WaitForFixedUpdate();
            }
            Callback();
        }
    }
}
