/*
 * Drags objects with the mouse: on the first frame the left button is held, a ray from this
 * object's camera picks the nearest 3D collider within 100 units, and while the button stays down
 * the picked transform follows the mouse's world point, one unit higher. Releasing clears the
 * press flag and the picked object. With WiiU set, WiiUDrag runs instead.
 */
using UnityEngine;

public class TouchDrag : MonoBehaviour 
{
	bool touchBegin;
    public bool WiiU;
	Transform dragObject;

        void Start ()
        {
        dragObject = null;
        touchBegin = false;
        }

    void Update()
    {
        if (WiiU)
        {
            WiiUDrag();
        }
        else
        {
            MouseDrag();
        }

    }

    void WiiUDrag()
    {
       
    }

    void MouseDrag()
    {
        if (Input.GetMouseButton(0))
        {
            if (TouchBegin())
            {
                CheckObjectHit();
            } 
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            mousePos.y += 1.0f;

            if (dragObject)
            {
                dragObject.transform.position = mousePos;
            }
        }
        else
        {
            TouchEnded();
            ResetTouchObject();
        }
    }

    /// <summary>
    /// Returns true only on the first call of a press, so the raycast runs once per press.
    /// </summary>
    bool TouchBegin()
    {
        bool touchStarted = false;

        if (!touchBegin)
        { 
            touchBegin = true;
            touchStarted = true;
        }

        return touchStarted;

    }

    void CheckObjectHit()
    {
        RaycastHit hit;
        Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 100.0f))
        {
            dragObject = hit.transform;
        }
    }

    void TouchEnded()
    {
        if (touchBegin)
        {
            touchBegin = false;
        }
    }

    void ResetTouchObject()
    {
        if(dragObject != null)
        {
            dragObject = null;
        }
    }


}
