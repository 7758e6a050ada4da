using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float timer;

	// Use this for initialization
	void Start () {
		// timer is in seconds from Start. Zero destroys the object at the end of the current
		// frame.
		Destroy(gameObject, timer);
	}
}
