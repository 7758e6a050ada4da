/*
 * Moves a letter object from startPosition to endPosition over about an eighth of a second at
 * speed 8, and can also make its scale swell toward scaleMagnitudeIndex and back. A caller sets
 * the two positions and lerpingLetter (plus pseudoRotationScale for the swell). The letter is then
 * driven either by Update or by an outside caller passing its own time step. When the move
 * completes, both flags clear and the index resets to 0.
 */
using UnityEngine;

public class WsLetter : MonoBehaviour 
{
	public Transform myTransform;
	public Vector3 startPosition;
	public Vector3 endPosition;
	
	public Vector3 startScale;
	
	public bool lerpingLetter;
	public bool pseudoRotationScale;

	public float scaleMagnitudeIndex;		// set up for length 3 word spawn
	float lerpIndex;
	float lerpSpeed;
	// Use this for initialization
	void Start () 
	{
		MyStart();
	}
	
	public void MyStart()
	{
		// Runs its setup once: after the first call myTransform equals transform and later calls
		// do nothing. It is public so a spawner can initialise the letter before Start, but if
		// myTransform is already assigned to this transform, setup is skipped entirely.
		if(myTransform != transform)
		{
			startScale = transform.localScale;

			myTransform = transform;
			startPosition = Vector3.zero;
			endPosition = Vector3.zero;
			
			lerpingLetter = false;
			pseudoRotationScale = false;
			scaleMagnitudeIndex = 1f;
			lerpIndex = 0f;
			lerpSpeed = 8f;

			SetSpriteLayer();
		}
	}


	// Update is called once per frame
	void Update () 
	{
		if(lerpingLetter) LerpLetters();
	}

	void SetSpriteLayer()
	{
		SpriteRenderer _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		_spriteRenderer.sortingLayerName = "Ws_Canvas";
	}

	Vector3 PseudoRotationScale()
	{
		return new Vector3(scaleMagnitudeIndex, scaleMagnitudeIndex, 1f);
	}

	/// <summary>
	/// Turns the 0–1 progress into a triangle that peaks at 0.5 and returns to 0, so the scale ends
	/// where it began; for example, 0.75 gives 0.25.
	/// </summary>
	float PseudoRotationIndex(float thisLerpIndex)
	{
		if(thisLerpIndex > 0.5f)
			thisLerpIndex = 1 - lerpIndex;

		return thisLerpIndex;
	}

	void LerpLetters()
	{
		if(Time.deltaTime == 0)	// Hack -> hero controller is set to 0 for frozen effect like evil mask -> deltaTime is never there -> always pass through else
		{
			// With a frozen clock the letter still advances 0.16 per frame, which takes 7 frames
			// to reach 1.
			lerpIndex = Mathf.Clamp(lerpIndex + 0.02f*lerpSpeed, 0, 1);
		}
		else
		{
			lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime*lerpSpeed, 0, 1);
		}
		myTransform.position = Vector3.Lerp(startPosition, endPosition, lerpIndex);
		if(pseudoRotationScale)
		{
			myTransform.localScale = Vector3.Lerp(startScale, PseudoRotationScale(), PseudoRotationIndex(lerpIndex));
		}
		
		// Exact comparison is reliable because Clamp returns exactly 1 once the sum passes it.
		if(lerpIndex == 1f)
		{
			lerpingLetter = false;
			pseudoRotationScale = false;
			lerpIndex = 0f;
		}
	}
	/// <summary>
	/// Advances only by the caller's time step and swells from Vector3.one rather than startScale.
	/// If lerpingLetter is also true while Update runs, both paths advance the same index.
	/// </summary>
	public void LerpLetters(float _timeDelta)	// Alternative Letters use with Wordcraft Sequence
	{
		if(lerpingLetter)
		{
			lerpIndex = Mathf.Clamp(lerpIndex + _timeDelta*lerpSpeed, 0, 1);
			
			myTransform.position = Vector3.Lerp(startPosition, endPosition, lerpIndex);
			if(pseudoRotationScale)
			{
				myTransform.localScale = Vector3.Lerp(Vector3.one, PseudoRotationScale(), PseudoRotationIndex(lerpIndex));
			}
			
			if(lerpIndex == 1f)
			{
				lerpingLetter = false;
				pseudoRotationScale = false;
				lerpIndex = 0f;
			}
		}
	}

}
