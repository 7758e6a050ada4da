/*
 * Starts a numbered cinematic: the animator found via AnimationManager gets cinematic_index set
 * and then the activate trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using myClasses;

public class HeroCinematics : MonoBehaviour
{
 
    Animator myAnimator;

    public int cinematicIndex;


    public void Activate(Transform activationObject)
    {
        AnimationManager.GetMainAnimator(activationObject, ref myAnimator);
        myAnimator.SetInteger("cinematic_index", cinematicIndex);
        myAnimator.SetTrigger("activate");
    }
}
