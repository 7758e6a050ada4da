/*
 * Switches groups of ink controllers to one animation state from intNames, either at once or after
 * a staggered random delay. Each Ink method parses a string of controller indexes, skips
 * controllers whose parameter already equals the target and sets the rest. The delayed variants
 * share lastDelay across calls so consecutive changes do not start too close together. Each
 * delayed change cancels the target's pending change before scheduling a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInkManager : MonoBehaviour 
{
	/// <summary>
	/// Indexed by the digits in the strings given to the Ink methods, so each digit must be below
	/// the array length.
	/// </summary>
	public HeroInkController[] inkController;

	/// <summary>
	/// Holds the delay chosen for the previous delayed change, on any controller.
	/// </summary>
	private float lastDelay;

	/// <summary>
	/// Values written to each controller's ink_animation_index parameter.
	/// </summary>
	private enum intNames{
		START = 0,
		NEUTRAL = 1,
		RUN = 2,
		WALK = 3,
		JUMP = 4,
		FALL = 5,
		BACK = 6
	}

	void Start () 
	{
		lastDelay = 0.0f;
	}

	/// <summary>
	/// Reads single-digit indexes: the first character, then the character after each '-'. "0-3-5"
	/// gives [0, 3, 5], "12" gives only [1] and an empty string gives an empty array. A trailing
	/// '-' or a non-digit where a digit is expected makes Substring or int.Parse throw.
	/// </summary>
	int[] ParseString(string animatorIndexes){
			
			List<int> indexes = new List<int>();
			
			for(int i = 0; i < animatorIndexes.Length; i++){
				
				if(i == 0){
					indexes.Add(int.Parse(animatorIndexes.Substring(i, 1)));
				} else if(animatorIndexes.Substring(i, 1) == "-"){
					indexes.Add(int.Parse(animatorIndexes.Substring(i+1, 1)));
				}
			}
			
			return indexes.ToArray();
	}

	void SetAnimatorWithRandomDelay(int animatorIndex, int myInkAnimationindex){
		
		float linkThreshold = 1.5f;
		float delayThreshold = 0.30f;
		
		// Draws a delay in [0, 1.5] s. If it is within 0.3 s of the previous delay, it is pushed
		// 0.3 s later, so delays can reach 1.8 s. For example, a previous delay of 0.5 and a draw
		// of 0.6 differ by 0.1, so the delay becomes 0.9.
		float randomLinkDelay = Random.Range(0.0f, linkThreshold);
		
		if(Mathf.Abs(randomLinkDelay - lastDelay) < delayThreshold){
			randomLinkDelay += delayThreshold;
		}
		
		lastDelay = randomLinkDelay;
		
		// Stopping all of the controller's coroutines drops any earlier pending change, so only
		// the latest target applies.
		inkController[animatorIndex].StopAllCoroutines();
		inkController[animatorIndex].StartCoroutine(inkController[animatorIndex].SetAnimatorIn(randomLinkDelay, myInkAnimationindex));
	}


	void InkStart(string animatorIndexes){
		
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			// The check reads the current parameter, not a pending delayed change. A controller
			// waiting on a delay to another state is therefore set to START at once, and the
			// pending change still applies afterward.
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.START){
				inkController[animatorNumbers[i]].SetAnimator((int)intNames.START);
			}
		}
	}

	void InkStartWithRandomDelay(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			// Here a pending change to another state is replaced, because
			// SetAnimatorWithRandomDelay stops the controller's coroutines first.
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.START){
				SetAnimatorWithRandomDelay(animatorNumbers[i], (int)intNames.START);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as InkStart for NEUTRAL, and the Run, Walk, Jump, Fall and Back
	/// pairs below repeat it with their own state.
	/// </summary>
	void InkNeutral(string animatorIndexes){

		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.NEUTRAL)
			{
				inkController[animatorNumbers[i]].SetAnimator((int)intNames.NEUTRAL);
			}
		}
	}

	void InkNeutralWithRandomDelay(string animatorIndexes){
						
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.NEUTRAL)
			{
				SetAnimatorWithRandomDelay(animatorNumbers[i], (int)intNames.NEUTRAL);
			}
		}
	}

	void InkRun(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.RUN)
			{
				inkController[animatorNumbers[i]].SetAnimator((int)intNames.RUN);
			}
		}
	}

	void InkRunWithRandomDelay(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.RUN)
			{
				SetAnimatorWithRandomDelay(animatorNumbers[i], (int)intNames.RUN);
			}
		}
	}

	void InkWalk(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.WALK)
			{
				inkController[animatorNumbers[i]].SetAnimator((int)intNames.WALK);
			}
		}
	}

	void InkWalkWithRandomDelay(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.WALK)
			{
				SetAnimatorWithRandomDelay(animatorNumbers[i], (int)intNames.WALK);
			}
		}
	}

	void InkJump(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.JUMP)
			{
				inkController[animatorNumbers[i]].SetAnimator((int)intNames.JUMP);
			}
		}
	}

	void InkJumpWithRandomDelay(string animatorIndexes){
		
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.JUMP)
			{
				SetAnimatorWithRandomDelay(animatorNumbers[i], (int)intNames.JUMP);
			}
		}
	}

	void InkFall(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.FALL)
			{
				inkController[animatorNumbers[i]].SetAnimator((int)intNames.FALL);
			}
		}
	}

	void InkFallWithRandomDelay(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.FALL)
			{
				SetAnimatorWithRandomDelay(animatorNumbers[i], (int)intNames.FALL);
			}
		}
	}

	void InkBack(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.BACK)
			{
				inkController[animatorNumbers[i]].SetAnimator((int)intNames.BACK);
			}
		}
	}
	
	/// <summary>
	/// The last of the delayed variants, which like the others leaves controllers already at BACK
	/// untouched.
	/// </summary>
	void InkBackWithRandomDelay(string animatorIndexes){
			
		int[] animatorNumbers = ParseString(animatorIndexes);
		
		for(int i = 0; i < animatorNumbers.Length; i++){
			
			if(inkController[animatorNumbers[i]].inkAnimator.GetInteger(inkController[animatorNumbers[i]].inkAnimationState) != (int)intNames.BACK)
			{
				SetAnimatorWithRandomDelay(animatorNumbers[i], (int)intNames.BACK);
			}
		}
	}


}
