/*
 * Keeps two static dictionaries shared by every caller, keyed by element name: the last recorded
 * pitch and a rotating array index. Start creates both, so the static methods need an instance to
 * have started first, and each later Start clears all stored state.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordedPitches : MonoBehaviour
{
    static Dictionary<string, float> lastrecordedPitches;
    static Dictionary<string, int> fixedArrayIndexes;

    void Start()
    {
        lastrecordedPitches = new Dictionary<string, float>();
        fixedArrayIndexes = new Dictionary<string, int>();

    }


    public static float GetLastRecordedPitch(string element)
    {
        if (!lastrecordedPitches.ContainsKey(element))
        {
            // An unknown name is stored with pitch 1 and returns 1.
            lastrecordedPitches.Add(element, 1f);
        }
        return lastrecordedPitches[element];
    }

    public static void RecordPitch(string element, float pitch)
    {
        if (!lastrecordedPitches.ContainsKey(element))
        {
            lastrecordedPitches.Add(element, pitch);
        }
        else
        {
            lastrecordedPitches[element] = pitch;
        }
    }

    public static int GetArrayIndex(string element, int arrayLength)
    {
        if (!fixedArrayIndexes.ContainsKey(element))
        {
            fixedArrayIndexes.Add(element, 0);
        }
        else
        {
            // The first call for a name returns 0; later calls step up and wrap at arrayLength, so
            // length 3 gives 0, 1, 2, 0.
            fixedArrayIndexes[element] = (fixedArrayIndexes[element] + 1) % arrayLength;
        }
        return fixedArrayIndexes[element];
    }
}
