/*
 * Toggles colliders under a Transform, including those on the Transform itself.
 */
using UnityEngine;

namespace myClasses
{
	public class ColliderManager : MonoBehaviour
	{
        public static void EnableAll2DColliders(Transform thisObject, bool condition)
        {
            // Without the includeInactive flag, colliders on inactive GameObjects are not found
            // and stay as they are.
            Collider2D[] colliders = thisObject.GetComponentsInChildren<Collider2D>();

            for(int i = 0; i < colliders.Length; i++)
            {
                if(colliders[i].enabled != condition)
                {
                    colliders[i].enabled = condition;
                }
            }
        }
        public static void EnableAll2DCollidersIgnoring(string objectName, Transform thisObject, bool condition)
        {
            //enables/disables all colliders except theone with {objectName}
            Collider2D[] colliders = thisObject.GetComponentsInChildren<Collider2D>();

            for(int i = 0; i < colliders.Length; i++)
            {
                // The name comparison is exact and case-sensitive, and every collider whose
                // GameObject has that name is left alone.
                if(!colliders[i].name.Equals(objectName))
                {
                    if(colliders[i].enabled != condition)
                    {
                        colliders[i].enabled = condition;
                    }
                }
            }
        }
        public static void EnableAll3DColliders(Transform thisObject, bool condition)
        {
            // Passing true also finds colliders on inactive objects, so objects switched off by an
            // earlier call can be switched back on.
            Collider[] colliders = thisObject.GetComponentsInChildren<Collider>(true);
            for(int i = 0; i < colliders.Length; i++)
            {
                //will only set the the gameobject active (not just the collider)
                colliders[i].gameObject.SetActive(condition);
            }
        }
	}
}
