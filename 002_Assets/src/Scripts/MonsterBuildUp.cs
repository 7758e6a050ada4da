/*
 * Holds an inspector-assigned array of transforms and has no behaviour of its own.
 */
using UnityEngine;

public class MonsterBuildUp : MonoBehaviour
{
    public Transform[] buildUpLetters;
}
