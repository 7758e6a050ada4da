/*
 * A trigger that acts as a checkpoint. The first time anything enters it, it moves the shared
 * respawn point to newStartPoint, lets any ChangeResets and ReplaceInstantiationAsset components
 * on the same object update the world, and records in World whether the fear effect was active. On
 * every entry, not just the first, it copies its zoom settings into CameraFollow's static fields,
 * so the camera's zoom range follows whichever such trigger was entered last. Start swaps in the
 * tablet values before any entry can use them.
 */
using UnityEngine;

public class HeroSpawnPosition : MonoBehaviour {

	private bool triggerEntered;
    public Transform startPoint;
    public Transform newStartPoint;
	public Transform zoomPointA;
	public Transform zoomPointB;
	public float zoomA;
	public float zoomB;
	public float cameraStartZoom;
    public bool checkFearEffect;
    public bool mDoNotResetZoom;//Ex.: For Eislevable, which needs bigger zoom

    //---Extra properties for tablets---
    [Header("Alternative Tablet Screen Values")]
    public bool useAlternativeValues;
    public float altZoomA;
    public float altZoomB;
    public float altCameraStartZoom;

    void Start(){
		triggerEntered = false;

        //Set values for tablet screen aspect
        if (useAlternativeValues && AspectUtility.IsTabletAspect())
        {
            zoomA = altZoomA;
            zoomB = altZoomB;
            cameraStartZoom = altCameraStartZoom;
        }
    }
	
	void OnTriggerEnter2D () {

		if(!triggerEntered) {
			triggerEntered = true;
            startPoint.position = newStartPoint.position;
            if (GetComponent<ChangeResets>())
            {
                GetComponent<ChangeResets>().ChangeResetsInWorldArray();
            }
            if (GetComponent<ReplaceInstantiationAsset>())
            {
                ReplaceInstantiationAsset[] replaceAssets = GetComponents<ReplaceInstantiationAsset>();
                foreach (ReplaceInstantiationAsset replaceAsset in replaceAssets)
                {
                    replaceAsset.ReplaceAsset();
                }
            }
            SetFearEffect();
        }
        PassZoomPointsToCamera();
    }

    private void PassZoomPointsToCamera() {
        if (zoomPointA!=null && zoomPointB!=null && Camera.main.orthographicSize!=cameraStartZoom && !mDoNotResetZoom) { 
            Debug.Log ("Pass Zoom Points to Camera: "+cameraStartZoom+" zoom.x: "+zoomA);
            // Only the x coordinates of the two points are passed, so the zoom range is defined
            // along the horizontal axis alone.
            CameraFollow.cameraStartZoom = cameraStartZoom;
            CameraFollow.cameraZoom.x = zoomA;
            CameraFollow.cameraZoom.y = zoomB;
            CameraFollow.zoomPositions.x = zoomPointA.position.x;
            CameraFollow.zoomPositions.y = zoomPointB.position.x;
        }
    }

    private void SetFearEffect() {
        World world = FindObjectOfType<World>();
        if(checkFearEffect) {
            world.SetFearEffectWasActive(MainCamera.FearEffectActive());
        } else {
            world.SetFearEffectWasActive(false);
        }
    }

}
