/*
 * In each frame where the mask line has moved right, sets its x scale from MinMaxInterpolation of
 * its local x over 0..spriteLength onto 1..0, clamped to 0–1. Moving left or standing still leaves
 * the scale unchanged.
 */
using UnityEngine;

public class InkLine : MonoBehaviour {
    private Transform thisTransform;
    public Transform maskLine;
    public float spriteLength;
    private float lastLocalPosition;

    // Use this for initialization
    void Start () {
        thisTransform = transform;
        lastLocalPosition = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (lastLocalPosition < maskLine.localPosition.x)
        {
            Vector3 maskLineScale = maskLine.localScale;
            maskLineScale.x = Mathf.Clamp(MyFormulas.MyMath.MinMaxInterpolation(0, spriteLength, 1,0, maskLine.localPosition.x), 0, 1);
            maskLine.localScale = maskLineScale;
        }

        lastLocalPosition = maskLine.localPosition.x;
    }
}
