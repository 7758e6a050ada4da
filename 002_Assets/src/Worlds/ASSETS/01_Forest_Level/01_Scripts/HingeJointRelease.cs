/*
 * Breaks a structure apart. Start records the positions of the x_particlePositions markers,
 * removes that holder and, a frame later, lists the remaining children. ReleaseRigidBodys then
 * unfreezes hinged planks, schedules delayed releases for other hinged parts and gives plain
 * children a kinematic body that turns dynamic after a random delay, while InstantiateParticles
 * spawns dust at the recorded spots. The children list must be filled before ReleaseRigidBodys
 * runs.
 */
using UnityEngine;
using System.Collections;
using myClasses;

public class HingeJointRelease : MonoBehaviour {

    public bool testRelease;

    Transform thisTransform;
    GameObject[] children;

    Transform[] particlePositionTransforms;
    public Vector3[] particlePositions;

    void Start()
    {
        thisTransform = transform;
        GetParticlePositions();
        StartCoroutine(GetAllChildren());
    }

    void Update()
    {
        // Inspector switch that runs one release with particles and then clears itself.
        if (testRelease)
        {
            ReleaseRigidBodys();
            InstantiateParticles();
            testRelease = false;
        }
    }

    void GetParticlePositions()
    {
        Transform pParent = thisTransform.FindChild("x_particlePositions");
        particlePositionTransforms = new Transform[pParent.childCount];
        particlePositions = new Vector3[particlePositionTransforms.Length];
        for (int i = 0; i < particlePositionTransforms.Length; i++)
        {
            particlePositionTransforms[i] = pParent.GetChild(i);
            particlePositions[i] = particlePositionTransforms[i].position;
        }
        // Only the world positions are kept, so the markers can be destroyed.
        particlePositionTransforms = null;
        Destroy(pParent.gameObject);
    }

    IEnumerator GetAllChildren()
    {
        yield return new WaitForEndOfFrame();//Necessary, because X_Destroyables needs one Frame
        children = new GameObject[thisTransform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = thisTransform.GetChild(i).gameObject;
        }
    }

    void AddRigidBodys(GameObject child)
    {
        Rigidbody2D rigidBody = child.AddComponent<Rigidbody2D>();
        rigidBody.mass = 1;//normal rigidbody2D values
        rigidBody.gravityScale = 3;//normal rigidbody2D values
        // Kinematic with zero velocity, so the piece holds still until its staggered release
        // between 0.8 and 1.5 seconds.
        rigidBody.isKinematic = true;
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = 0;
        StartCoroutine(ReleaseRigidBody(rigidBody, Random.Range(0.8f, 1.5f)));
    }

    public void ReleaseRigidBodys()
    {
        foreach (GameObject child in children)
        {
            // A HingeJointPhysics anywhere under the child takes priority; children that already
            // have a Rigidbody2D but no such component are left unchanged.
            if (child.GetComponentInChildren<HingeJointPhysics>())
            {
                HingeJointPhysics hjp = child.GetComponentInChildren<HingeJointPhysics>();
                if (hjp.hingeJointType == "plank")
                { 
                    // Unfreezing rotation lets the plank's own Update start watching its joint
                    // angle.
                    hjp.thisRigidBody.fixedAngle = false;
                    hjp.thisRigidBody.WakeUp();
                }
                else
                {
                    hjp.RandomTimedMainRigidBodyRelease();
                }
            }
            else if (!child.GetComponent<Rigidbody2D>())
            {
                AddRigidBodys(child);
            }
        }
    }

    public void InstantiateParticles()
    {
        string[] particleNames = { "debris_dust_2" };//Testdata
        ParticleManager.InstatiatePGParticles(particleNames, particlePositions, "Foreground_Assets", 10);//Layer and sortingOrder are hard-coded
        particleNames = new string[] { "debris_dust_3" };//Testdata
        for (int i = 0; i < particlePositions.Length; i++)
        {
            // The shift is written back into particlePositions, so every later call starts from
            // already shifted points, 0.5 further left and up each time.
            particlePositions[i] = particlePositions[i] + new Vector3(-0.5f, 0.5f, 0);//shift particleSystem away from log
        }
        ParticleManager.InstatiatePGParticles(particleNames, particlePositions, "Foreground_Assets", 10);//Layer and sortingOrder are hard-coded
    }
    
    IEnumerator ReleaseRigidBody(Rigidbody2D myRigidBody, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        myRigidBody.isKinematic = false;
    }
}
