/*
 * Holds a height and a height correction set in the inspector. It has no logic.
 */
using UnityEngine;

public class WaterPrecedualValues : MonoBehaviour
{
    public float height;
    public float heightCorrection;
}
