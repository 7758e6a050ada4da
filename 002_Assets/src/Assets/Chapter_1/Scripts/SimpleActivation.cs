using UnityEngine;

/// Activates the animator of its asset when the hero enters its trigger, until it is deactivated.
public class SimpleActivation : MonoBehaviour {

	private Animator myAnimator;
	private bool deactivated;

	void Start () {
		myClasses.AnimationManager.GetMainAnimator( transform, ref myAnimator );
		deactivated = false;
	}

	void OnTriggerEnter2D( Collider2D collider ) {
		if( !deactivated && collider.CompareTag( "Player" ) ) {
			myAnimator.SetBool( "activate", true );
		}
	}

	public void Deactivate () {
		deactivated = true;
	}
}
