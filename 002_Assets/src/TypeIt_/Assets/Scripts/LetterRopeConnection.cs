/*
 * Enables or disables every collider in the Inspector-assigned ropeTriggers array together.
 */
using UnityEngine;

public class LetterRopeConnection : MonoBehaviour {
    public Collider2D[] ropeTriggers;

    public void ActivateRopeTriggers(bool condition) {
        for(int i = 0; i < ropeTriggers.Length; i++) {
            ropeTriggers[i].enabled = condition;
        }
    }
}
