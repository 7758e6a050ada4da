/*
 * Static helpers for animators. One finds a transform's main Animator, and the other sets a bool
 * parameter only when its value would change.
 */
using UnityEngine;

namespace myClasses
{
	public class AnimationManager : MonoBehaviour 
	{
		/// <summary>
		/// Prefers an Animator on the transform itself, otherwise takes the first child Animator
		/// whose object name contains "_animation". If none is found, the ref argument is left
		/// unchanged.
		/// </summary>
		public static void GetMainAnimator(Transform thisTransform, ref Animator thisAnimator)
		{
			// tries to get animator from the current transform
			if(thisTransform.GetComponent<Animator>())
			{
				thisAnimator = thisTransform.GetComponent<Animator>();
			}
			else
			{
				// search for the animator in children with "_animation"
				Animator[] childrenAnimator = thisTransform.GetComponentsInChildren<Animator>();
				for(int iWidthAnimator = 0; iWidthAnimator < childrenAnimator.Length ; iWidthAnimator++)
				{
					if(childrenAnimator[iWidthAnimator].gameObject.name.Contains("_animation"))
					{
						thisAnimator = childrenAnimator[iWidthAnimator];
						break;
					}
				}
			}
		}

		public static void SetStateByBool(Animator thisAnimator, string state, bool condition)
		{
			// Skips SetBool when the parameter already holds the value, so a repeated call writes
			// nothing.
			if(thisAnimator.GetBool(state) != condition)
			{
				thisAnimator.SetBool(state, condition);
			}
		}
		
	}
}
