/*
 * Holds two flags marking whether a lie absorbed hate or fear; ResetAbsorbationBools clears both.
 */
using UnityEngine;

public class FearAndHateHintArea : HintArea {

	[HideInInspector]
	public bool lieAbsorbedHate;

	[HideInInspector]
	public bool lieAbsorbedFear;

	public void ResetAbsorbationBools()
	{
		if(lieAbsorbedHate)
		{
			lieAbsorbedHate = false;
		}

		if(lieAbsorbedFear)
		{
			lieAbsorbedFear = false;
		}
	}
}
