/*
 * Shows one found-word label that plays a "found_word" animator trigger when shown, eases toward a
 * target position when asked, and plays "hide_word" after a delay. ShowWord sets the text and
 * start position and marks the label as showing, and SetLerp only moves a label after that. Update
 * drives the easing, and LateUpdate keeps the optional second text placed after the main text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WordsFound_Text : MonoBehaviour {
	
	private Animator thisAnimator;
	private Transform thisTransform;

	public Text myText;
	public Text myAsianText;
	
	private Vector3 startLerpPosition;
	private Vector3 endLerpPosition;
	private float lerpIndex;
	
	private bool showingWord;

	//TIMING
	private float mWaitingUntilHide;
	private Coroutine mHideAfterCoroutine = null;




	void Start () {
		thisAnimator = this.GetComponent<Animator>();
		thisTransform = this.transform;
		
		startLerpPosition = Vector3.zero;
		endLerpPosition = Vector3.zero;
		// Starting at 1 means LerpText does nothing until SetLerp resets it to 0.
		lerpIndex = 1;
		
		showingWord = false;

		if(LanguageManager.GetInstance().IsAsianLanguage() && myAsianText != null){
			myText.fontSize = 35;
			if(myAsianText != null) myAsianText.fontSize = 30;
			thisAnimator.speed *= 0.7f;
		}
	}

	void Update () {
		LerpText();
	}

	private void LateUpdate(){
		if( myAsianText != null ){
			// Sets the second text's x to the main text's width, so the translation follows the
			// main word each frame after layout.
			myAsianText.rectTransform.anchoredPosition = new Vector2(myText.rectTransform.rect.size.x, myAsianText.rectTransform.anchoredPosition.y);
		}
	}

	private void LerpText () {
		if(lerpIndex != 1){
			// Advances 4 per second, so each move takes a quarter second: after 0.1 s the index is
			// 0.4.
			lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime*4, 0, 1);
			thisTransform.position = Vector3.Lerp(startLerpPosition, endLerpPosition, lerpIndex);
		}
	}

	public void SetLerp (Vector3 lerpPosition) {
		if(showingWord){
			startLerpPosition = thisTransform.position;
			endLerpPosition = lerpPosition;
			lerpIndex = 0;
		}
	}

	public void ShowWord (string newWord, Vector3 startPosition, string _asianTranslation = "") {
		ShowingWord_BitCondition(1);

		myText.text = newWord;
		if(myAsianText != null) myAsianText.text = _asianTranslation;
		
		thisTransform.position = startPosition;

		//animator part
		thisAnimator.ResetTrigger("found_word");
		thisAnimator.SetTrigger("found_word");
	}

	/// <summary>
	/// Restarting cancels any pending hide, so repeated calls push the hide back to the newest
	/// delay.
	/// </summary>
	public void hideWordAfter(float _time){
		if(mHideAfterCoroutine != null){
			StopCoroutine(mHideAfterCoroutine);
			mHideAfterCoroutine = null;
		}
		mHideAfterCoroutine = StartCoroutine(hideWordAfter_Coroutine(_time));
	}

	public IEnumerator hideWordAfter_Coroutine(float _time){
		mWaitingUntilHide = 0f;
		while(mWaitingUntilHide < _time){
			// Unscaled time keeps the countdown running even when Time.timeScale is 0.
			mWaitingUntilHide += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		hide_word();
	}

	public void hide_word () {
		thisAnimator.ResetTrigger("found_word");
		thisAnimator.SetTrigger("hide_word");
	}
	
	private void ShowingWord_BitCondition (int bitCondition) {
		showingWord = bitCondition == 1 ? true : false;
	}
}
