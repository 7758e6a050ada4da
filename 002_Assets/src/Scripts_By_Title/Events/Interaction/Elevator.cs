using UnityEngine;

public class Elevator : MonoBehaviour {
  /// <summary>
  /// An elevator going down (Trigger "elevator_down"): the hero entering the trigger starts the
  /// elevator's animation. The platform is a moving ground, so the hero rides it.
  /// </summary>

  public void ActivateElevator(Animator elevatorAnimator) {
    elevatorAnimator.SetBool("activate", true);
  }
}
