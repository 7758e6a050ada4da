using UnityEngine;

// A monster build-up instantiated on a moving platform is parented to it, so that it moves with the platform.
public class MovingPlatformParenting : MonoBehaviour
{
    public void IniTialize()
    {
        Transform thisTransform = transform;
        Vector3 rayStart = thisTransform.position + Vector3.up;
        Transform ground = myClasses.Rays.RayHit(rayStart, rayStart + Vector3.down, 3f, World.staticGroundLayer, false);

        if (ground && ground.tag == World.movingGroundTag)
        {
            thisTransform.parent = ground;
        }
    }
}
