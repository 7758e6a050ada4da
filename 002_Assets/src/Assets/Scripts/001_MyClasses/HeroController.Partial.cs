using UnityEngine;

public partial class HeroController : MonoBehaviour
{
    public enum JumpValues
    {
        NONE,
        ON_TIME
    }

    // same as BodyHit, also passes the hit point (x = -1000 when nothing counts as hit)
    bool BodyHitWithHitPoint(LayerMask layerMask, Ray2D bodyRay, float rayDistance, bool drawRay, bool checkAngle, ref Vector2 hitPoint)
    {
        RaycastHit2D rayCastHit = Physics2D.Raycast(bodyRay.origin, bodyRay.direction, rayDistance, layerMask);
        bool result = BodyRaycast(rayCastHit, layerMask, bodyRay, checkAngle);

        if (result)
        {
            hitPoint = rayCastHit.point;
        }
        else
        {
            hitPoint = new Vector2(-1000f, -1000f);
        }

        return result;
    }
}
