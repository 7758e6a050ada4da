/*
 * Sets one Animator parameter, either a trigger or a bool, after a delay of timedelay seconds.
 * TriggerAnimationStart caches the Animator and then acts on dictionaryType: TRIGGER_AT_START
 * fires straight away, SIMPLE does nothing, and any other type registers this component with
 * AdditionalObjectsToTrigger. SetAnimationState starts a coroutine that waits and then writes the
 * parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerAnimation : MonoBehaviour
{
    Animator myAnimator;
    public enum parameterTypes { TRIGGER, BOOLEAN }
    public parameterTypes parfametertype;

    public AdditionalObjectsToTrigger.dictionaryTypes dictionaryType;

    public string animatorParameterName;
    public bool booleanCondition;
    
    public float timedelay;
    
    
         
    void Start()
    {
        TriggerAnimationStart();
    }

    public void TriggerAnimationStart()
    {
        // This must run before SetAnimationState, because the coroutine reads myAnimator.
        myAnimator = GetComponent<Animator>();

        if (dictionaryType != AdditionalObjectsToTrigger.dictionaryTypes.SIMPLE && dictionaryType != AdditionalObjectsToTrigger.dictionaryTypes.TRIGGER_AT_START)

        {
            AdditionalObjectsToTrigger.AddAnimationTriggerToDictionary(this, dictionaryType);
        }

        if (dictionaryType == AdditionalObjectsToTrigger.dictionaryTypes.TRIGGER_AT_START)
        {
            SetAnimationState();
        }


    }

    public void SetAnimationState()
    {
        StartCoroutine(SetAnimationStateCoroutine());
    }

    
    IEnumerator SetAnimationStateCoroutine()
    {

        yield return new WaitForSeconds(timedelay);


        if (parfametertype == parameterTypes.TRIGGER)
        {
            myAnimator.SetTrigger(animatorParameterName);
        }
        else if (parfametertype == parameterTypes.BOOLEAN)
        {
            // The bool parameter receives booleanCondition, so it can be turned off as well as on.
            myAnimator.SetBool(animatorParameterName, booleanCondition);
        }

    }


}
