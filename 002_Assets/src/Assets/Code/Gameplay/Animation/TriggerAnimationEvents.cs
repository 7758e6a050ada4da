/*
 * On Start, if the component is enabled, World supplies an asset for each index in objectIndexes,
 * and that asset's child Animator is stored at the same position. The two methods then use one
 * index for both assetAnimators and triggerNames.
 */
using UnityEngine;

public class TriggerAnimationEvents : MonoBehaviour
{
    public int[] objectIndexes;
    public string[] triggerNames; //This script works with multiple animators at the same time
    public Animator[] assetAnimators;

    void Start()
    {
        GetAnimators();
    }

    private void GetAnimators()
    {
     
        if (enabled)
        {
            World world = FindObjectOfType<World>();
            // This array is sized from objectIndexes, so triggerNames needs at least as many
            // entries.
            assetAnimators = new Animator[objectIndexes.Length];
            for (int i = 0; i < assetAnimators.Length; i++)
            {
                assetAnimators[i] = world.GetAssetFromActualTrigger(objectIndexes[i]).GetComponentInChildren<Animator>();
            }
        }
       
    }

  
    void TriggerAnimation_AnimationIndex(int animationIndex)
    {
        assetAnimators[animationIndex].SetTrigger(triggerNames[animationIndex]);
    }

    void SetAnimationBoolTrue_AnimationIndex(int animationIndex)
    {
        assetAnimators[animationIndex].SetBool(triggerNames[animationIndex], true);
    }
    

}
