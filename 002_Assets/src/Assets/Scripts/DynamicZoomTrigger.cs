using UnityEngine;

// When the hero enters, the camera zooms between zoomA and zoomB while it moves from zoomPointA to zoomPointB
public class DynamicZoomTrigger : MonoBehaviour
{
    public float zoomA;
    public float zoomB;
    public Transform zoomPointA;
    public Transform zoomPointB;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (enabled && collider.tag == "Player")
        {
            CameraFollow.cameraZoom.x = zoomA;
            CameraFollow.cameraZoom.y = zoomB;
            CameraFollow.zoomPositions.x = zoomPointA.position.x;
            CameraFollow.zoomPositions.y = zoomPointB.position.x;
            CameraFollow.dynamicZoom = true;
        }
    }
}
