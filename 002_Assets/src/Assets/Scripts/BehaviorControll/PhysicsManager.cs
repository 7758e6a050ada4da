using UnityEngine;

namespace myClasses
{
	public class PhysicsManager : MonoBehaviour
	{
        public static void WakeUpRigidBody2D(Rigidbody2D myRigidBody)
        {
            // Unity's bool conversion makes a null or destroyed body a no-op here.
            if(myRigidBody && myRigidBody.IsSleeping())
            {
                myRigidBody.WakeUp();
            }
        }
        public static void PutRigidBody2DToSleep(Rigidbody2D myRigidBody)
        {
            //Use to optimise physics-performance, Sleeping removes many CPU calculations at inactive rigidbodies
            if(myRigidBody && !myRigidBody.IsSleeping())
            {
                myRigidBody.Sleep();
            }
        }
	}
}
