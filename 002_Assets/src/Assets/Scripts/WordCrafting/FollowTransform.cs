/*
 * Moves its object toward the target handed to SetTheTransform; until then Update does nothing,
 * since followTransform is null. In linear mode it interpolates from where the object stood at
 * that call and arrives after 1/linearLerpSpeed seconds (a speed of 0.5 takes 2 s). Otherwise each
 * frame covers a deltaTime-scaled share of the remaining gap.
 */
using UnityEngine;

//Moves its object to a transform and keeps following it
public class FollowTransform : MonoBehaviour
{
	private Transform thisTransform;
	private Transform followTransform;
	private float dynamicLerpSpeed;
	private bool linearLerp;
	private float linearLerpSpeed;
	private bool stopLinearWhenTargetReached;
	private float linearLerpIndex;
	private Vector3 startPosition;
	
	void Awake()
	{
		thisTransform = transform;
	}
	
	
	void Update()
	{
		if (followTransform)
		{
			if (linearLerp)
			{
				//from the start position to the transform in a fixed time
				linearLerpIndex = Mathf.Clamp01(linearLerpIndex + Time.deltaTime * linearLerpSpeed);
				thisTransform.position = Vector3.Lerp(startPosition, followTransform.position, linearLerpIndex);
				// Clamp01 lands the index exactly on 1, so this equality can hold.
				if (linearLerpIndex == 1 && stopLinearWhenTargetReached)
				{
					linearLerp = false;
				}
			}
			else
			{
				//slower the nearer it gets
				thisTransform.position = Vector3.Lerp(thisTransform.position, followTransform.position, Time.deltaTime * dynamicLerpSpeed);
			}
		}
	}
	
	
	public void SetTheTransform(Transform theTransform, float theDynamicLerpSpeed, bool theLinearLerp, float theLinearLerpSpeed, bool theStopLinearWhenTargetReached)
	{
		followTransform = theTransform;
		dynamicLerpSpeed = theDynamicLerpSpeed;
		linearLerp = theLinearLerp;
		linearLerpSpeed = theLinearLerpSpeed;
		stopLinearWhenTargetReached = theStopLinearWhenTargetReached;
		linearLerpIndex = 0;
		startPosition = thisTransform.position;
	}
}
