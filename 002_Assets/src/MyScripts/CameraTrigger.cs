using UnityEngine;

public class CameraTrigger : MonoBehaviour 
{
	public	Transform			backgroundOverlay;		// Overlay object in scene

	Camera						mainCamera;				// Reference to Main Camera
	public Camera				cinematicCamera;		// Reference to cameras deactivated on default

	void Start () 
	{
		mainCamera = Camera.main;							// Set reference to main camera

		// Search and Destroy paper overlay in main camera
		myClasses.CameraManager.DestroyMainCameraPaperOverlay();
		// The main camera is switched off at the end of the frame, so the cinematic camera shows
		// until the hero enters.
		StartCoroutine(myClasses.Wait.CallMethodAtEndFrame("DisableMainCamera", gameObject));
	}

	void OnTriggerEnter2D(Collider2D collider)						// Check for hero collision
	{
		if(collider.tag == "Player")								// Hero collided
		{
			CameraFollow.hero = collider.transform;					// Set Hero
			mainCamera.enabled = true;								// Disable cinematic camera, enable main camera
			cinematicCamera.enabled = false;
			// The main camera is lifted above the cinematic camera in draw order.
			mainCamera.depth = 1;									// Shift depth 

			BackgroundParallax.mainCamera = mainCamera.transform;	// Set transfrom of new camera
			// previousCamPos is moved to the new camera, so the next parallax step starts from its
			// position and not from the old camera.
			BackgroundParallax.previousCamPos = BackgroundParallax.mainCamera.position;

			StartCoroutine(myClasses.CameraManager.PassPaperOverlay(backgroundOverlay, mainCamera));
		}
	}

	void DisableMainCamera()										// Can be called with a short delay
	{
		mainCamera.enabled = false;
	}

}
