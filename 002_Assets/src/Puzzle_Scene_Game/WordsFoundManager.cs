/*
 * Manages a ring of child word labels and one separate "found" label, all held in static fields
 * and shared by every instance. Start splits the children, computes start points and registers
 * ShowFoundWord with WordCraft's found-word delegate. Each new word is placed in the current slot
 * at startPoint, earlier slots ease upward by one spacing step per age, and the index then wraps.
 * The "found" label is shown at its own point and hidden after 3.15 seconds.
 */
using UnityEngine;

public class WordsFoundManager : MonoBehaviour {
	
	private static WordsFound_Text[] wordsFoundTexts;
	private static int textIndex;

	public Transform startPosition;
	public Transform startPosition_FoundWords;
	public GameObject mFoundWordLabel;
	
	private static Vector3 startPoint;
	private static Vector3 startPoint_FoundWords;

	private static WordsFound_Text foundWordLabel;

	private static float textVerticalDistance;

	private static Audio audioScript;
	public Lexicon m_LexiconTranslation;
	
	
	void Start () {
		WordsFound_Text[] tempWordsFoundTexts = this.GetComponentsInChildren<WordsFound_Text>();
		// The length assumes exactly one child is the mFoundWordLabel object; every other child
		// becomes a ring slot.
		wordsFoundTexts = new WordsFound_Text[tempWordsFoundTexts.Length -1];
		
		int j = 0;
		for(int i = 0; i < tempWordsFoundTexts.Length; i++){
			if(tempWordsFoundTexts[i].gameObject != mFoundWordLabel){
				wordsFoundTexts[j] = tempWordsFoundTexts[i];
				j++;
			}else{
				foundWordLabel = tempWordsFoundTexts[i];
			}
		}

		audioScript = this.GetComponent<Audio>();
		
		textIndex = 0;
		startPoint = startPosition.position;
		startPoint_FoundWords = startPosition_FoundWords.position;
		
		// Only on 16:10 screens are both start points shifted right by a screen-size-derived
		// offset.
		if(AspectUtility.IsAspect_16_10()){
			float offsetX = (Screen.width - Screen.width * Screen.height/AspectUtility.WorldHeight)/2f;
			startPoint.x += offsetX/30.0f;
			startPoint_FoundWords.x += offsetX/30.0f;
		}
		
		// Asian languages get wider spacing to match their larger font sizes.
		textVerticalDistance = 0.5f;
		if(LanguageManager.GetInstance().IsAsianLanguage()){
			textVerticalDistance = 0.7f;
		}

		FindObjectOfType<WordCraft>().mWordFoundDelegate += ShowFoundWord;
	}

	private static void ShowFoundWord (string word, bool newWord) {
		if(newWord){
			ShowNewWord(word);
		}
	}

	
	private static void LerpPreviousWords () {
		// Moves all slots except the current one; with 4 slots and textIndex 1, slot 0 moves up
		// 0.5, slot 3 moves up 1.0 and slot 2 moves up 1.5.
		for(int i = 1; i < wordsFoundTexts.Length; i++){
			int actualIndex = textIndex - i;
			if(actualIndex < 0){
				actualIndex = wordsFoundTexts.Length + actualIndex;
			}
			wordsFoundTexts[actualIndex].SetLerp(new Vector3(startPoint.x, startPoint.y + (textVerticalDistance*i), startPoint.z));
		}
	}
	
	public static void ShowNewWord (string newWord) {
		foundWordLabel.ShowWord(LanguageManager.TRANS("game.wordfound"), startPoint_FoundWords);
		foundWordLabel.hideWordAfter(3.15f);
		audioScript.PlayWithNoInterruption(0, 0);
		
		string _asianTranslation = string.Empty;
		if( DeveloperCfg.ShouldUseAsiaTranslations() ){
			if(LanguageManager.GetInstance().IsAsianLanguage()){
				string _asianWord = LanguageManager.GetInstance().GetAllWordTranslation(newWord);
				// Adds a translation only when one exists and it differs from the lowercase word.
				if( !_asianWord.Equals(string.Empty) && !_asianWord.Equals(newWord.ToLower()) ){
					_asianTranslation = " | "+_asianWord;
				}
			}
		}
		
		wordsFoundTexts[textIndex].ShowWord(newWord.ToUpper(), startPoint, _asianTranslation);
		LerpPreviousWords ();
		// Wraps so the oldest label is reused next.
		textIndex = (textIndex+1)%wordsFoundTexts.Length;
	}
}
