/*
 * Raycast helpers for 2D physics. Both GroundCheck overloads fan five downward rays across an
 * object's bottom edge, placed by GroundRaysPosition. They report whether any ray hits the ground
 * layer within hitRadius, and the second overload also returns the hit's tag and transform.
 * RayHit, RayHitPoint and GetSecondHit aim from start toward end through CastRay or CastRayAll,
 * which can draw the ray in green.
 */
using UnityEngine;

namespace myClasses
{
    public class Rays : MonoBehaviour
    {
        public static bool GroundCheck(Vector3 bottomPosition, float objectHalfWidth, float hitRadius, LayerMask groundLayer)
        {
            //bottomPosition - The objects bottom point
            bool grounded = false;
            Vector3[] rayPositions = GroundRaysPosition(bottomPosition, objectHalfWidth);

            foreach(Vector3 v in rayPositions) //Cast each ray
            {
                // Rays are tried left to right and the first hit ends the loop, so only rays that
                // missed get a debug line.
                RaycastHit2D hit = Physics2D.Raycast(v, -Vector2.up, hitRadius, groundLayer);
                if(hit)
                {
                    grounded = true;
                    break;
                }
                DebugGroundRays(v, hitRadius);
            }
            return grounded;
        }
        public static bool GroundCheck(Vector3 bottomPosition, float objectHalfWidth, float hitRadius, LayerMask groundLayer, ref string returnGoundType, ref Transform colliderTransform)
        {
            //bottomPosition - The objects bottom point
            //returnGoundType - tag of the hit collider, empty if nothing was hit
            //colliderTransform - transform of the hit collider, else null
            bool grounded = false;
            // Reset first so a miss leaves an empty tag and a null transform instead of the
            // caller's old values.
            returnGoundType = string.Empty;
            colliderTransform = null;
            Vector3[] rayPositions = GroundRaysPosition(bottomPosition, objectHalfWidth);

            for(int i = 0; i < rayPositions.Length; i++) //Cast each ray
            {
                RaycastHit2D hit = Physics2D.Raycast(rayPositions[i], -Vector2.up, hitRadius, groundLayer);
                if(hit)
                {
                    grounded = true;
                    returnGoundType = hit.collider.tag;
                    colliderTransform = hit.collider.transform;
                    break;
                }
                DebugGroundRays(GroundRaysPosition(bottomPosition, objectHalfWidth)[i], hitRadius);
            }
            return grounded;
        }
        private static Vector3[] GroundRaysPosition(Vector3 bottomPosition, float objectHalfWidth)
        {
            //Return the actual ray positions
            //for ground check
            Vector3[] rayPositions = new Vector3[5];
            for(int i = 0; i < rayPositions.Length; i++)
            {
                rayPositions[i] = bottomPosition;
            }
            // Example: bottom x = 2 and half width 1 give rays at x = 1, 1.5, 2, 2.5 and 3, all at
            // the bottom's y and z.
            rayPositions[0].x = bottomPosition.x - objectHalfWidth;
            rayPositions[1].x = bottomPosition.x - objectHalfWidth / 2;
            rayPositions[2].x = bottomPosition.x;
            rayPositions[3].x = bottomPosition.x + objectHalfWidth / 2;
            rayPositions[4].x = bottomPosition.x + objectHalfWidth;

            return rayPositions;
        }
        private static void DebugGroundRays(Vector3 position, float hitRadius)
        {
            Vector3 bottomPosition = position;
            // The line runs straight down for hitRadius, matching the length of the ground ray.
            bottomPosition.y = position.y - hitRadius;
            Debug.DrawLine(position, bottomPosition);
        }
        public static Transform RayHit(Vector3 start, Vector3 end, float distance, LayerMask layerMask, bool debug)
        {
            //start = any vector
            //end = seond vector to get direction
            //returns the hiting part of a collider

            RaycastHit2D hit = CastRay(new Vector2(start.x, start.y), new Vector2(end.x, end.y), distance, layerMask, debug);
            // Only a hit gets the red line from start to the contact point; the green full-length
            // ray comes from CastRay.
            if(debug)
            {
                if(hit)
                {
                    Debug.DrawLine(start, new Vector3(hit.point.x, hit.point.y, 0), Color.red);
                }
            }

            // Null on a miss.
            return hit.transform;
        }
        public static Vector2 RayHitPoint(Vector3 start, Vector3 end, float distance, LayerMask layerMask, bool debug)
        {
            //Similar to RayHit but returns the position of the first collision

            RaycastHit2D hit = CastRay(new Vector2(start.x, start.y), new Vector2(end.x, end.y), distance, layerMask, debug);
            if(debug)
            {
                if(hit)
                {
                    Debug.DrawLine(start, new Vector3(hit.point.x, hit.point.y, 0), Color.red);
                }
            }
            // On a miss this is the default point (0, 0).
            return hit.point;
        }
        public static RaycastHit2D CastRay(Vector2 start2D, Vector2 end2D, float distance, LayerMask layerMask, bool debug)
        {
            if(debug)
            {
                // The direction is end minus start, so end only sets the aim and distance alone
                // limits the length; Ray2D normalizes the direction, so GetPoint(distance) marks
                // the far end.
                Ray2D ray = new Ray2D(start2D, end2D - start2D);
                Debug.DrawLine(start2D, ray.GetPoint(distance), Color.green);
            }
            return Physics2D.Raycast(start2D, end2D - start2D, distance, layerMask);
        }
        public static RaycastHit2D[] CastRayAll(Vector2 start2D, Vector2 end2D, float distance, LayerMask layerMask, bool debug)
        {
            if(debug)
            {
                Ray2D ray = new Ray2D(start2D, end2D - start2D);
                Debug.DrawLine(start2D, ray.GetPoint(distance), Color.green);
            }
            // RaycastAll returns hits ordered by increasing distance, which GetSecondHit relies
            // on.
            return Physics2D.RaycastAll(start2D, end2D - start2D, distance, layerMask);
        }
        public static RaycastHit2D GetSecondHit(Vector2 start2D, Vector2 end2D, float distance, LayerMask layerMask, bool debug)
        {
            // Stays a default, falsy hit when there are fewer than two hits or all later ones are
            // distance triggers.
            RaycastHit2D secondHit = new RaycastHit2D();
            RaycastHit2D[] allHits = Rays.CastRayAll(start2D, end2D, distance, layerMask, debug);

            if(allHits.Length > 1)
            {
                // Index 0, the nearest hit, is skipped whatever its tag, and later hits tagged
                // wc_asset_distance_trigger are passed over, so hits [A, trigger, B] return B.
                for(int i = 1; i < allHits.Length; i++)
                {
                    if(allHits[i].transform.tag != "wc_asset_distance_trigger")
                    {
                        secondHit = allHits[i];
                        break;
                    }
                }
            }
            return secondHit;
        }
    }
}
