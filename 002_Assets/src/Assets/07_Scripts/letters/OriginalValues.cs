using UnityEngine;

// The letter's own rigidbody values, to restore them after lifting, throwing or hanging on a rope
public class OriginalValues : MonoBehaviour
{
	public float letterMass;
	public float letterLinearDrag;
	public float letterAngularDrag;
	public float letterGravityScale;
	public bool fixedAngle;
	public bool aplyRigidBodyValues;

	void Start ()
	{
		ApplyRigidBodyValues ();
	}

	public void ApplyRigidBodyValues ()
	{
		if (aplyRigidBodyValues) {
			Rigidbody2D thisRigidbody2D = GetComponent <Rigidbody2D> ();
			thisRigidbody2D.mass = letterMass;
			thisRigidbody2D.drag = letterLinearDrag;
			thisRigidbody2D.angularDrag = letterAngularDrag;
			thisRigidbody2D.gravityScale = letterGravityScale;
		}
	}
}
