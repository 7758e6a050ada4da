/*
 * Debug helpers: one spawns a temporary primitive marker at a position, the other draws a
 * rectangle's outline as four red lines.
 */
using UnityEngine;

namespace myClasses
{
	public class MyDebugs : MonoBehaviour
	{
        public static void DebugPosition(Vector3 position, PrimitiveType primitiveType, string name, bool colliderActive, float autoDestroyTime = 5)
        {
            GameObject newPrimitive = GameObject.CreatePrimitive(primitiveType);
            newPrimitive.transform.position =  position;
            // Primitives from CreatePrimitive come with a 3D Collider, so it can be switched off
            // to keep the marker out of physics.
            newPrimitive.GetComponent<Collider>().enabled = colliderActive;
            AutoDestroy destroy = newPrimitive.AddComponent<AutoDestroy>();
            destroy.timer = autoDestroyTime;
            // An empty name keeps Unity's default primitive name.
            if(name != string.Empty)
            {
                newPrimitive.name = name;
            }
        }
        public static void DebugWordToBox(Rect topBox)
        {
            //Debugs word boundaries into a given box container
            Debug.DrawLine(new Vector3(topBox.xMin, topBox.yMax), new Vector3(topBox.xMax, topBox.yMax), Color.red);
            // Lines sit at z = 0 and, with no duration given, show for one frame, so the call must
            // repeat each frame to keep the box visible.
            Debug.DrawLine(new Vector3(topBox.xMin, topBox.yMin), new Vector3(topBox.xMax, topBox.yMin), Color.red);
            Debug.DrawLine(new Vector3(topBox.xMin, topBox.yMax), new Vector3(topBox.xMin, topBox.yMin), Color.red);
            Debug.DrawLine(new Vector3(topBox.xMax, topBox.yMax), new Vector3(topBox.xMax, topBox.yMin), Color.red);
        }
	}
}
