/*
 * Any trigger entering this object's collider makes the parent LeverPlarform return to its start
 * height.
 */
using UnityEngine;

public class LeverPlatformReset : MonoBehaviour {
    public LeverPlarform leverPlatform;

    void Start() {
        leverPlatform = this.transform.parent.GetComponent<LeverPlarform>();
    }

    void OnTriggerEnter2D() {
        leverPlatform.resetPlatform = true;
    }
}
