/*
 * Moves this object to the position ParticleManager supplies, then spawns a named particle preset
 * as its child, with a sorting layer, a sorting order and a playback time of 100 seconds. With
 * checkInCamera set, it records the size of a BoxCollider2D on this object or its parent.
 * IsInCameraView uses that width to test whether either horizontal edge lies inside the main
 * camera's view.
 */
using UnityEngine;
using ParticlePlayground;

public class BackGroundParticles : MonoBehaviour 
{
	private Transform thisTransform;
	public	string	particlesName;
	public	string	layer;
	public	int		sortingOrder;
		public	bool	checkInCamera;
		private Vector2 particleSize;

	private PlaygroundParticlesC myParticles;

	// Use this for initialization
	void Awake () {
		thisTransform = transform;
		RepositionZ();
		InstantiateParticles();
			if (checkInCamera) {
				// The cast yields null for any collider that is not a box, so the code then tries
				// the parent's collider.
				BoxCollider2D col = thisTransform.GetComponent<Collider2D>() as BoxCollider2D;
				if (col == null) {
					Transform par = thisTransform.parent;
					if(par) {
						col = par.GetComponent<Collider2D>() as BoxCollider2D;
					}
				}
				if (col != null) {
					particleSize = col.bounds.size;
				}
				else {
					// A zero size makes IsInCameraView test only the object's centre.
					particleSize = Vector2.zero;
				}
			}
	}

	bool	IsInCameraView () {
		bool inRange = false;
		Camera view = Camera.main;
		if (view) {
			Vector2 screenSize = myClasses.PlatformIndependant.ScreenSize;
			// Orthographic size is half the view height, so the aspect ratio times it gives half
			// the width; 16:9 with size 5 gives about 8.89, a visible range of ±8.89 around the
			// camera's x.
			float wDifference = ((float) screenSize.x / (float) screenSize.y);
			float orthoSize = wDifference * view.orthographicSize;
			float cameraPos = view.transform.position.x;
			if (particleSize != Vector2.zero) {
				float minBack = transform.position.x - particleSize.x / 2;
				float maxBack = transform.position.x + particleSize.x / 2;
				inRange = cameraPos - orthoSize < minBack && minBack < cameraPos + orthoSize; 
				if (!inRange) {
					inRange = cameraPos - orthoSize < maxBack && maxBack < cameraPos + orthoSize; 
				}
			}
			else {
				float backPos = transform.position.x;
				inRange = cameraPos - orthoSize < backPos && backPos < cameraPos + orthoSize; 
			}
		}
		else {
			// With no main camera, the particles count as visible.
			inRange = true;
		}
		return inRange;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void InstantiateParticles () {
		myParticles = PlaygroundC.InstantiatePreset (particlesName);
		myParticles.transform.position = thisTransform.position;
		myParticles.transform.rotation = thisTransform.rotation;
		myParticles.transform.parent = thisTransform;
		myParticles.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = layer;
		myParticles.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
		myParticles.GetComponent<ParticleSystem>().time = 100f;
		
	}

	void RepositionZ () {
		thisTransform.position = myClasses.ParticleManager.ParticlesPosition (thisTransform.position);
	}
}
