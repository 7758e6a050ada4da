/*
 * When makeKinematic is set, freezes the parent's Rigidbody2D shortly after this object hits
 * ground or a body whose parent rigidbody is already kinematic.
 */
using UnityEngine;

public class CollisionEvents : MonoBehaviour
{
    public bool makeKinematic;
    Rigidbody2D myRigidBody;
    Transform thisTransform;
    public float waitForMakeKinematic;

	void Start()
    {
        thisTransform = transform;
        myRigidBody = thisTransform.parent.GetComponent<Rigidbody2D>();

        // Forces this object onto layer 27, whatever layer the scene gave it.
        thisTransform.gameObject.layer = 27;

        // A zero delay left in the inspector falls back to 0.2 seconds.
        if(waitForMakeKinematic == 0f)
        {
            waitForMakeKinematic = .2f;
        }
	}
	
    void OnCollisionEnter2D(Collision2D myCollision)
    {
        if(makeKinematic && myCollision.collider.tag!="Player")
        {
            if(myCollision.collider.tag == "ground"
                || (myCollision.collider.transform.parent.GetComponent<Rigidbody2D>() 
                && myCollision.collider.transform.parent.GetComponent<Rigidbody2D>().isKinematic))
            {
                // MakeKinematik is scheduled by name on this GameObject to run after the delay,
                // not called immediately.
                StartCoroutine(myClasses.Wait.CallMethod(waitForMakeKinematic,
                                                        "MakeKinematik",
                                                        gameObject));
            }

        }
    }

    void MakeKinematik()
    {
        myRigidBody.isKinematic = true;
        myRigidBody.velocity = Vector3.zero;
        myRigidBody.angularVelocity = 0f;
    }

}
