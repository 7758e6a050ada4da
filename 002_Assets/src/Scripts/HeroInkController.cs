/*
 * Wraps one ink Animator driven by an integer parameter, which is set at once or after a delay by
 * the SetAnimatorIn coroutine. Start hides every child sprite renderer unless the World reports a
 * complete hero.
 */
using UnityEngine;
using System.Collections;

public class HeroInkController : MonoBehaviour 
{

	HeroController mHero;

	public Animator inkAnimator { get; set;}
	public string inkAnimationState  { get; set;}

	void Start () 
	{
		inkAnimator = GetComponent<Animator>();
		inkAnimationState  = "ink_animation_index";
		mHero = World.myHeroController;

		if(!World.completeHero)
		{
			SetSpriteRendererActive(false);
		}

	}

	public void SetSpriteRendererActive(bool _enable)
	{
		SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = _enable;
		}
	}

	public void SetAnimator(int inkAnimationindex){
		
		inkAnimator.SetInteger(inkAnimationState, inkAnimationindex);
	}

	/// <summary>
	/// HeroInkManager starts this coroutine on the controller itself, so StopAllCoroutines there
	/// cancels a pending change.
	/// </summary>
	public IEnumerator SetAnimatorIn(float seconds, int inkAnimationindex){
		yield return new WaitForSeconds(seconds);
		SetAnimator(inkAnimationindex);
	}
}
