/*
 * Moves a found body piece onto the hero's torso. GetBody records the piece's start pose and the
 * hero's position, and after 0.2 s Update lerps the piece to the torso at 7 per second. Meanwhile
 * the hero slides toward the piece's start position by heroLerpIndex. Once that index passes 0.01,
 * the piece is hidden and then destroyed 2 s later.
 */
using UnityEngine;

public class HeroHead : MonoBehaviour {


	public Transform hero;
	public HeroController heroController;
	bool triggerActive;

	Transform outsideBody;

	public Transform body;
	
	Vector3 outsideBodyStartPosition;
	Vector3 outsideBodyStartRotation;
	float lerpIndex;
	bool lerpToTorso;
	float outsideBodyLerpIndex;
	float waitForTorsoLerp;

	Vector3 heroStartPosition;
	public float heroLerpIndex;

	bool outsideBodyIsVisible;

	// Use this for initialization
	void Start () {
		triggerActive = true;
		// The torso from the controller replaces any body assigned in the Inspector.
		body = heroController.heroTorso;
		lerpIndex = 0.0f;
		outsideBodyLerpIndex = 7.0f;
		waitForTorsoLerp = 0.2f;
		lerpToTorso = false;
		outsideBodyIsVisible = true;
	}

	void Update () {
		if (lerpToTorso) {
			lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime * outsideBodyLerpIndex, 0.0f, 1.0f);
			outsideBody.position = Vector3.Lerp(outsideBodyStartPosition, body.transform.position, lerpIndex);
			outsideBody.eulerAngles = Vector3.Lerp(outsideBodyStartRotation, body.transform.eulerAngles, lerpIndex);

			Vector3 heroPos = outsideBodyStartPosition;
			// The hero keeps its own height, and only x and z follow the piece's start position.
			heroPos.y = hero.position.y;
			hero.position = Vector3.Lerp(heroStartPosition, heroPos, heroLerpIndex);

			// outsideBodyIsVisible turns false when the piece is hidden, so the destroy is
			// scheduled only once.
			if(heroLerpIndex > 0.01f && outsideBodyIsVisible){
				HideOutsideBody();
				StartCoroutine(myClasses.Wait.CallMethod(2.0f, "DestroyOutSideBody", gameObject));
			}
		}
	}

	public void GetBody(Transform bodyE){
		heroController.GetBody ();

		outsideBody = bodyE;
		outsideBodyStartPosition = outsideBody.transform.position;
		outsideBodyStartRotation = outsideBody.transform.eulerAngles;

		StartCoroutine(myClasses.Wait.CallMethod(waitForTorsoLerp, "LerpToTorso", gameObject));
		heroStartPosition = hero.position;
	}

	void LerpToTorso(){
		lerpToTorso = true;
	}

	void HideOutsideBody(){
		outsideBody.GetComponent<SpriteRenderer>().enabled = false;
		outsideBody.GetComponent<Collider2D>().enabled = false;
		outsideBodyIsVisible = false;
	}

	void DestroyOutSideBody(){
		lerpToTorso = false;
		Destroy(outsideBody.gameObject);
	}
}
