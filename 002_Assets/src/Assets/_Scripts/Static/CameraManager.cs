/*
 * Static camera helpers. They move or remove the paper overlay, return the hero to camera focus,
 * reset cinematic mode, and measure the main camera's visible edges. Each bound is the camera
 * position plus or minus a half-extent: orthographicSize × Menu.screenRatio horizontally and
 * orthographicSize vertically, with half of that for the centre bounds.
 */
using UnityEngine;
using System.Collections;

namespace myClasses
{
	public class CameraManager : MonoBehaviour
	{
		public static void DestroyMainCameraPaperOverlay()
		{
			// Expects paper_overlay as a direct child of the main camera's grandparent.
			GameObject paperOverlay = Camera.main.transform.parent.parent.FindChild("paper_overlay").gameObject;
			Destroy(paperOverlay);
		}

		/// <summary>
		/// Waits for end of frame, then reparents the overlay to the new camera and restarts its
		/// lerp from index 0.
		/// </summary>
		public static IEnumerator PassPaperOverlay(Transform paperOverlay, Camera newCamera)
		{
			yield return new WaitForEndOfFrame();
			paperOverlay.parent = newCamera.transform;
			Overlay overlayScript = paperOverlay.GetComponent<Overlay>();
			overlayScript.myCamera = newCamera;
			overlayScript.lerpToCero = true;
			overlayScript.lerpIndex = 0;
		}

		public static void ChangeFocusToHero()
		{
			if(CameraFollow.hero != World.hero.transform)
				CameraFollow.hero = World.hero.transform;
		}

		public static void ResetCinematicCamera()
		{
			// Reset camera focus and color to chapter
			CameraFollow.cinematicCamera = false;
			ColorManager.ChangeOverlayColor(0, 0, Overlay.cinematicColorChangeSpeed);
		}

		public static bool ObjectsInView(Vector3 wcPosition)
		{
			bool inView = false;
			// find out if something is on screen
			if(!Camera.main)	// zoom effect like some cinematics... never reaches the destination point
			{
				inView = true;
			}
			else
			{
				// Example: orthographicSize 10 and screenRatio 1.5 give 15 + 23 = 38. The same
				// horizontal half-width is then used for the vertical check too, which is looser
				// than the camera's half-height.
				float widthBounds = (Camera.main.orthographicSize * Menu.screenRatio) + 23;	//23 the widest possible letter, borderline cases can occur with big letters and no otherway to check otherwise
				if(Mathf.Abs(wcPosition.x - Camera.main.transform.position.x) < widthBounds)
				{
					if(Mathf.Abs(wcPosition.y - Camera.main.transform.position.y) < widthBounds)
					{
						inView = true;
					}
				}
			}

			return inView;
		}

		public static float CameraRightBound()
		{
			Camera camera = Camera.main;
			return camera.transform.position.x + (camera.orthographicSize * Menu.screenRatio);
		}

		public static float CameraLeftBound()
		{
			Camera camera = Camera.main;
			return camera.transform.position.x - (camera.orthographicSize * Menu.screenRatio);			
		}

		public static float CameraLeftCenterBound()
		{
			Camera camera = Camera.main;
			return camera.transform.position.x - ((camera.orthographicSize * Menu.screenRatio) / 2);
		}

		public static float CameraTopBound()
		{
			Camera camera = Camera.main;
			return camera.transform.position.y + (camera.orthographicSize * 1);			
		}

		public static float CameraTopCenterBound()
		{
			Camera camera = Camera.main;
			return camera.transform.position.y + ((camera.orthographicSize * 1) / 2);			
		}		

		public static float CameraBottomBound()
		{
			Camera camera = Camera.main;
			return camera.transform.position.y - (camera.orthographicSize * 1);			
		}
	}
}
