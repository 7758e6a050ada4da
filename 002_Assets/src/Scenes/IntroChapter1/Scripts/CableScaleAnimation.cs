/*
 * Stretches the y scale every frame to the vertical gap up to topTransform times scaleFactor; for
 * example, a gap of 4 with factor 0.5 gives a scale of 2.
 */
using UnityEngine;

public class CableScaleAnimation : MonoBehaviour 
{
	Transform 	thisTransform;
	public	Transform	topTransform;
	public float scaleFactor;
	
	void Start () 
	{
		thisTransform = transform;
	}
	
	void Update () 
	{
		float posYRange = topTransform.position.y - thisTransform.position.y;

		Vector3 tempScale = new Vector3(1, posYRange * scaleFactor, 1);

		thisTransform.localScale = tempScale;
	}
}
