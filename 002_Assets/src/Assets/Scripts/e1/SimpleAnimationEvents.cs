/*
 * InstantiateNewObject, called from an animation clip, spawns instantiationPrefab at
 * instantiationPosition without rotation and stores it in NewObject. It can mirror the new object,
 * then lets a ReplaceInstantiationAsset on this object act unless doNotReplaceInstantiationAsset
 * is set.
 */
using UnityEngine;

// Animation event relay: instantiates the object an animation builds up (e.g. the monster at the end of its build up)
public class SimpleAnimationEvents : MonoBehaviour
{
    public GameObject instantiationPrefab;
    public Transform instantiationPosition;
    public bool doNotReplaceInstantiationAsset;
    public bool mirrowedInstantiation;

    [HideInInspector]
    public GameObject NewObject;

    protected Animator myAnimator;

    void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }

    // animation event
    void InstantiateNewObject()
    {
        NewObject = Instantiate(instantiationPrefab, instantiationPosition.position, Quaternion.identity) as GameObject;

        if (mirrowedInstantiation)
        {
            Vector3 scale = NewObject.transform.localScale;
            // Negating x mirrors the object; a prefab already scaled -1 in x ends up unmirrored.
            NewObject.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }

        if (!doNotReplaceInstantiationAsset && GetComponent<ReplaceInstantiationAsset>())
        {
            GetComponent<ReplaceInstantiationAsset>().ReplaceAsset();
        }
    }

    public string GetAnimationName()
    {
        // Reads the first clip of layer 0, so a clip must be playing there.
        return myAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
    }
}
