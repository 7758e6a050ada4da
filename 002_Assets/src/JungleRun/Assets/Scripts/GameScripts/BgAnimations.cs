/*
 * Starts a background animation once the hero comes within activationDistance on both axes. It
 * sets the animator's index and activate trigger, optionally sets up ambient audio, and from then
 * on moves at mySpeed units per second. Objects tagged continuousBgAnimation are also lifted out
 * of their tile at startup, registered in World.backgroundAnimations, and destroyed once the hero
 * is more than destroyDistance away horizontally.
 */
using UnityEngine;
using System.Collections;

public class BgAnimations : MonoBehaviour {
    private Transform thisTransform;
    private Animator animator;

    public int animationIndex;

    public Vector2 mySpeed;
    private Vector2 speed;

    public Vector2 activationDistance;
    public int destroyDistance;

    private bool objectActive;

    public bool triggerAmbientAudio;

    void Start () {
        this.thisTransform = this.transform;
        this.animator = this.GetComponent<Animator>();
        if(this.thisTransform.tag == "continuousBgAnimation")
        {
            StartCoroutine(this.DeparentFromPrefab());
        }
        speed = Vector2.zero;
        objectActive = false;
    }
    void Update () {

        CheckDistances();
        if(mySpeed != Vector2.zero && objectActive)
        {
            MoveObject();
        }
    }
    void Destroy(GameObject[] objectsToDestroy)
    {
        for (int zIndex = 0; zIndex < objectsToDestroy.Length; zIndex++)
        {
            Destroy(objectsToDestroy[zIndex]);
        }
    }
    void ParentTo(Transform backGroundParent) {
        this.thisTransform.parent = backGroundParent;
        World.backgroundAnimations.Add(this.thisTransform.gameObject);

    }

    /// <summary>
    /// After the end of the frame, scans the grandparent's children up to the first one named like
    /// this object. If an earlier child's name lacks background, or the grandparent has a single
    /// child, the object is reparented to the grandparent; otherwise it is destroyed. For example,
    /// children [background_1_2, Bird] for an object named Bird find only a background child before
    /// the match, so the object is destroyed.
    /// </summary>
    IEnumerator DeparentFromPrefab()
    {
        yield return new WaitForEndOfFrame();
        Transform backGroundParent = this.thisTransform.parent.parent;
        bool parent = false;
        if(backGroundParent.childCount > 1)
        {
            for(int childCounter = 0; childCounter < backGroundParent.childCount; childCounter++)
            {
                if(backGroundParent.GetChild(childCounter).name == this.thisTransform.name)
                {
                    break;
                }
                else
                {
                    if (!backGroundParent.GetChild(childCounter).name.Contains("background"))
                    {
                        parent = true;
                    }
                }
            }
        }
        else
        {
            parent = true;
        }
        if (parent)
        {
            ParentTo(backGroundParent);
        }
        else
        {
            Destroy(this.thisTransform.gameObject);
        }
    }

    void CheckDistances()
    {
        if (World.hero)
        {
            float xDistance = Mathf.Abs(World.hero.transform.position.x - thisTransform.position.x);
            if (!objectActive)
            {
                float yDistance = Mathf.Abs(World.hero.transform.position.y - thisTransform.position.y);
                // Both comparisons are strict. Activation happens once, since only Start sets
                // objectActive back to false.
                if ((xDistance < activationDistance.x) && (yDistance < activationDistance.y))
                {
                    if (this.animator)
                    {
                        // An index of 0 leaves the animator's index parameter untouched.
                        if(this.animationIndex != 0)
                        {
                            animator.SetInteger("index", animationIndex);
                        }
                        animator.SetTrigger("activate");
                    }
                    objectActive = true;
                    if(triggerAmbientAudio)
                    {
                        TriggerAmbientAudio();
                    }
                }
            }
            else
            {
                // Only continuous animations are removed this way; other activated objects stay.
                if (xDistance > destroyDistance && this.thisTransform.tag == "continuousBgAnimation")
                {
                    World.backgroundAnimations.Remove(this.thisTransform.gameObject);
                    Destroy(this.thisTransform.gameObject);
                }

            }
        }
        
    }

    /// <summary>
    /// Example: a mySpeed of (2, 0) with a 0.5 s frame moves the object 1 unit right.
    /// </summary>
    void MoveObject()
    {
        speed = mySpeed;
        Vector3 newPos = thisTransform.position;
        newPos.x = newPos.x + UnityEngine.Time.deltaTime * speed.x;
        newPos.y = newPos.y + UnityEngine.Time.deltaTime * speed.y;
        thisTransform.position = newPos;
    }

    /// <summary>
    /// Only segments 7 and 9 set up ambient audio; other segments ignore triggerAmbientAudio.
    /// </summary>
    void TriggerAmbientAudio()
    {
        switch (Menu.segmentNumber)
        {
            case 7:
            case 9:
                GetComponent<AmbientAudioTrigger>().DoSetup();
                break;
        }
    }
}
