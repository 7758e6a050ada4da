/*
 * Caches eight child plates and each plate's letter sprite renderer on Start. SetPlates then shows
 * one plate per given letter, using the matching sprite from Menu.georgiaLetterSprites, and hides
 * the rest. GetPlates must run before SetPlates, because it fills the arrays.
 */
using UnityEngine;

public class UseMachineQueuePlatesManager : MonoBehaviour {
	
	GameObject[] plates;
	SpriteRenderer[] letterRenderers;
	int platesCount;

	// Use this for initialization
	void Start () {
		GetPlates();
	}

	void GetPlates(){
		platesCount = 8;
		plates = new GameObject[platesCount];
		letterRenderers = new SpriteRenderer[platesCount];

		Transform thisTransform = transform;

		// Assumes at least eight children, each with a first child that carries a SpriteRenderer.
		for (int i = 0; i < platesCount; i++) {
			Transform childTransform = thisTransform.GetChild(i);
			
			plates [i] = childTransform.gameObject;
			letterRenderers [i] = childTransform.GetChild (0).GetComponent<SpriteRenderer> ();
		}
	}

	public void SetPlates(string[] usedLetters){
		// With three letters, plates 0–2 are shown and plates 3–7 are hidden. Letters past the
		// eighth are ignored.
		for(int i = 0; i < platesCount; i++){
			if(i < usedLetters.Length){
				if (plates[i].activeSelf == false) {
					plates[i].SetActive(true);
				}
				
				letterRenderers[i].sprite = Menu.georgiaLetterSprites["georgia_"+usedLetters[i]];
			}else{
				if(plates[i].activeSelf == true){
					plates[i].SetActive(false);
				}
			}
    	}
    }
}
