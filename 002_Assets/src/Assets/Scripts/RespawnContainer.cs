/*
 * Hands out respawn points in turn from this object's children: each call returns the current
 * child's position and advances the index with wraparound, so 3 children give 0, 1, 2, 0. At least
 * one child is required.
 */
using UnityEngine;

public class RespawnContainer : MonoBehaviour
{

    Transform thisTransform;

    int positionIndex;



    void Awake()
    {
        thisTransform = transform;
        positionIndex = 0;
    }

    void AddOneToPositionIndex()
    {
        positionIndex = (positionIndex + 1) % (thisTransform.childCount);
    }

    public Vector3 FixedRespawnPosition()
    {
        Vector3 position = thisTransform.GetChild(positionIndex).position;
        AddOneToPositionIndex();
        return position;
    }
}
