/*
 * Stores 2D curve points: InitializeCurvePositions replaces the array with a zeroed one of the
 * given length, and SetCurvePosition fills entries by index.
 */
using UnityEngine;

public class CurvePositions : MonoBehaviour
{

    public Vector2[] curvePositions;

    public void InitializeCurvePositions(int arrayLength)
    {
        curvePositions = new Vector2[arrayLength];
    }

    public void SetCurvePosition(int arrayIndex, Vector2 position)
    {
        curvePositions[arrayIndex] = position;
    }

}
