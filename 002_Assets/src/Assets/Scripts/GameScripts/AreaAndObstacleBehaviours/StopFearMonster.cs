/*
 * Marks a Fear that enters this trigger as at the barrier, sets its back-away speed and fires the
 * named animation.
 */
using UnityEngine;

public class StopFearMonster : MonoBehaviour
{
	public float backAwaySpeed;


	public string animationTrigger;
	
	void OnTriggerEnter2D (Collider2D other)
	{
		var fear = other.gameObject.GetComponent<Fear>();
		if (fear != null)
		{
			fear.enteredBarrier = true;
			fear.moveAwayFromHeroSpeed = this.backAwaySpeed;
			fear.GoToAnimation( animationTrigger );
		}
	}

}
