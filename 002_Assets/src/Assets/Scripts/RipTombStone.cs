/*
 * Moves this object from its start toward the hero's current position, read anew each frame.
 * lerpIndex advances by a speed that grows by acceleration every second, and movement stops once
 * lerpIndex is clamped to 1.
 */
using UnityEngine;

public class RipTombStone : MonoBehaviour
{

    Transform thisTransform;

    Vector3 startPosition;

    float lerpIndex;

    public float speed;
    public float acceleration;

    void Start()
    {
        thisTransform = transform;
        startPosition = thisTransform.position;
        lerpIndex = 0;
    }

    void Update()
    {
        if (lerpIndex != 1f)
        {
            speed += acceleration * Time.deltaTime;
            lerpIndex = Mathf.Clamp(lerpIndex += (speed * Time.deltaTime), 0f, 1f);
            thisTransform.position = Vector3.Lerp(startPosition, World.myHeroController.thisTransform.position, lerpIndex);
        }
    }

}
