/*
 * Each frame moves this object to masterTransform's position plus offset on X and Y, except on an
 * axis flagged doNotConstrain; its own Z is always kept.
 */
using UnityEngine;

public class Constrain : MonoBehaviour
{

    Transform thisTransform;
    public Transform masterTransform;
    public Vector2 offset;
    public bool doNotConstrainY;
    public bool doNotConstrainX;

    void Start()
    {
        thisTransform = transform;
    }

    void Update()
    {
        Vector3 newPosition = masterTransform.position;

        if(doNotConstrainX)
        {
            newPosition.x = thisTransform.position.x;
        }
        else
        {
            // Example: a master at (3, 1) with offset (0, 2) puts this object at (3, 3).
            newPosition.x += offset.x;
        }

        if (doNotConstrainY)
        {
            newPosition.y = thisTransform.position.y;
        }
        else
        {
            newPosition.y += offset.y;
        }

        newPosition.z = thisTransform.position.z;
        thisTransform.position = newPosition;
    }

}
