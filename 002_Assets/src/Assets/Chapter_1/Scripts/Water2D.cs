using UnityEngine;

/// The surface of a water body: while the water is filling up it follows the animated water height.
public class Water2D : MonoBehaviour {

	public WaterPrecedualValues waterValues;

	private Transform thisTransform;
	private bool fillingUp;

	void Start () {
		thisTransform = transform;
		fillingUp = false;
	}

	void Update () {
		if( fillingUp ) {
			Vector3 surfacePosition = thisTransform.localPosition;
			surfacePosition.y = waterValues.height + waterValues.heightCorrection;
			thisTransform.localPosition = surfacePosition;
		}
	}

	public void WaterFillingUp( bool condition ) {
		fillingUp = condition;
	}
}
