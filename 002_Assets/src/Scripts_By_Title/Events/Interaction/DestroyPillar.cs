using UnityEngine;

public class DestroyPillar : MonoBehaviour {
  /// <summary>
  /// A stone of a pillar. When the pillar collapses (Trigger.ActivatePillarPhysics) the stone is pushed,
  /// falls faster and faster and is destroyed after destroyTime.
  /// </summary>

  public Vector2 pushForce;         // Velocity the stone gets when the pillar collapses
  public bool scaleGravity;
  public float gravityScaleSpeed;   // Gravity scale added per second while scaleGravity
  public bool destroyStone;
  public float destroyTime;

  private Rigidbody2D stoneRigidbody;

  void Start() {
    stoneRigidbody = GetComponent<Rigidbody2D>();
  }

  void FixedUpdate() {
    if (scaleGravity) {
      stoneRigidbody.gravityScale += gravityScaleSpeed * Time.fixedDeltaTime;
    }
    if (destroyStone) {
      destroyStone = false;
      Destroy(gameObject, destroyTime);
    }
  }
}
