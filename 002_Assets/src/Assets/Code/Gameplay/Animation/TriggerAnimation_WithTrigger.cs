/*
 * Plays the inherited animation only on the first 2D trigger entry after Start, and ignores any
 * later entries.
 */
using UnityEngine;

public class TriggerAnimation_WithTrigger : TriggerAnimation
{
    bool triggerActive;

    void Start()
    {
        TriggerAnimationStart(); 
        triggerActive = true;
    }

    void OnTriggerEnter2D()
    {
        if (triggerActive)
        {
            triggerActive = false;
            SetAnimationState();
        }
    }
}
