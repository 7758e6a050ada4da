/*
 * Holds a flag, true from Start, which other code sets through SetInkularityPossible and reads
 * through InkularityIsPossible.
 */
using UnityEngine;

public class InkularityCheck : MonoBehaviour {
    bool inkularityPossible;
	// Use this for initialization
	void Start () {
        SetInkularityPossible(true);
	}
	
    public void SetInkularityPossible(bool condition)
    {
        inkularityPossible = condition;
    }

    public bool InkularityIsPossible()
    {
        return inkularityPossible;
    }
}
