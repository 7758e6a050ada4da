/*
 * Takes back every LetterBehaviour below this object. Each letter's originalParent returns under
 * the World's spawnParent and its animation-container flags are cleared. absoluteFixed is set only
 * when specialDescription is absolute_fixed, and the letter goes to wordCraftScript.ResetLetter
 * with activate. ResetLetters uses the parent's Assets component found in Start.
 */
using UnityEngine;

public class ResetAnimationContainer : MonoBehaviour
{

    Transform myTransform;

    Assets assetsScript;

    void Start()
    {

        myTransform = transform;
        assetsScript = myTransform.parent.GetComponent<Assets>();
    }

    void ResetLetters()
    {
        LetterBehaviour[] letterBehaviours = GetComponentsInChildren<LetterBehaviour>();

        foreach (LetterBehaviour letterBehaviour in letterBehaviours)
        {
            letterBehaviour.originalParent.parent = assetsScript.world.GetComponent<World>().spawnParent;
            if (letterBehaviour.letterScript.specialDescription != "absolute_fixed")
            {
                letterBehaviour.absoluteFixed = false;
            }
            else
            {
                letterBehaviour.absoluteFixed = true;
            }
            letterBehaviour.letterIsInAnimationContainer = false;
            letterBehaviour.ignoreAllUpdates = false;
            letterBehaviour.forceKinematic = false;

            assetsScript.wordCraftScript.ResetLetter(letterBehaviour.letterScript, "activate");

        }
    }
}
