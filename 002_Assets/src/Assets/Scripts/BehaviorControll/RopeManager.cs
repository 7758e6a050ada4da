/*
 * Collects the 3D or 2D rigidbody of each direct child of a parent, in child order; grandchildren
 * are not searched.
 */
using UnityEngine;

namespace myClasses
{
	public class RopeManager : MonoBehaviour
	{
        public static Rigidbody[] GetChildrenRigidBodies(Transform parent)
        {
            Rigidbody[] rigidbodies = new Rigidbody[parent.childCount];

            for(int i = 0; i < rigidbodies.Length; i++)
            {
                // A child without the component leaves null in its slot, so indices stay aligned
                // with child indices.
                rigidbodies[i] = parent.GetChild(i).GetComponent<Rigidbody>();
            }
            return rigidbodies;
        }
        public static Rigidbody2D[] GetChildrenRigidBodies2D(Transform parent)
        {
            Rigidbody2D[] rigidbodies = new Rigidbody2D[parent.childCount];

            for(int i = 0; i < rigidbodies.Length; i++)
            {
                rigidbodies[i] = parent.GetChild(i).GetComponent<Rigidbody2D>();
            }
            return rigidbodies;
        }
	}
}
