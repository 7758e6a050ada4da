/*
 * Makes a hinged piece give way. A plank, once HingeJointRelease unfreezes its rotation, waits for
 * its joint to swing past the upper limit, then drops its limits and the parent body's kinematic
 * lock after a short random delay. Any other type only offers a delayed release of the parent.
 */
using UnityEngine;
using myClasses;

public class HingeJointPhysics : MonoBehaviour {

	public string hingeJointType;//plank or vehicle

	Transform thisTransform;
	public Rigidbody2D thisRigidBody;
	HingeJoint2D thisHingeJoint;
	Rigidbody2D mainRigidBody;

	bool angleReached;

	void Start () {
		thisTransform = transform;
		thisRigidBody = GetComponent<Rigidbody2D>();
		thisHingeJoint = GetComponent<HingeJoint2D>();
		// The parent must carry a Rigidbody2D.
		mainRigidBody = thisTransform.parent.GetComponent<Rigidbody2D>();
		angleReached = false;
    }

	void Update () {

		if (hingeJointType == "plank") {
			if (!thisRigidBody.fixedAngle) {
				if (!angleReached) {
					if (Mathf.Abs (thisHingeJoint.jointAngle) > Mathf.Abs (thisHingeJoint.limits.max)) {
						angleReached = true;
						StartCoroutine (Wait.CallMethod (Random.Range(0.01f, 0.05f), "ReleasePlanks", gameObject));
					}
				}
			}
		}
	}

	public void RandomTimedMainRigidBodyRelease(){
		StartCoroutine (Wait.CallMethod (Random.Range(0.2f, 1f), "ReleaseMainRigidBody", gameObject));
	}
	
	void ReleaseMainRigidBody () {
		mainRigidBody.isKinematic = false;
	}

	void ReleasePlanks () {
		thisHingeJoint.useLimits = false;
		ReleaseMainRigidBody ();
	}
}
