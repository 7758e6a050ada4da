using UnityEngine;

//Lerps a transform from its start point to the end point (the falling S into the STRAP)
public class LerpTo : MonoBehaviour {

	public Transform endPoint;
	public float lerpSpeed;

	public bool lerp;
	public Vector3 startPoint;
	public Transform lerpTransform;

	float lerpIndex;

	void Update ()
	{
		if( lerp && lerpTransform )
		{
			lerpIndex = Mathf.Clamp01 ( lerpIndex + Time.deltaTime * lerpSpeed );
			lerpTransform.position = Vector3.Lerp ( startPoint, endPoint.position, lerpIndex );

			if( lerpIndex == 1 )
			{
				lerp = false;
				lerpIndex = 0;
			}
		}
	}
}
