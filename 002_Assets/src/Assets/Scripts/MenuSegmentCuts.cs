using UnityEngine;

// The strip of segment pictures shown in the chapter selection: the cut of the selected segment is moved in front of
// the cuts camera, m_Offset follows the finger while it drags.
public class MenuSegmentCuts : MonoBehaviour
{
    public Camera cutsCamera;
    public Transform cutsParent;
    public float cutDistance;
    public float moveSpeed;

    [HideInInspector]
    public int achievedSegmentsIndex;
    [HideInInspector]
    public Vector3 m_Offset;

    public void StartSetup()
    {
        m_Offset = Vector3.zero;
        cutsParent.localPosition = CutsPosition();
    }

    public void EnableCuts(bool condition)
    {
        cutsParent.gameObject.SetActive(condition);
    }

    public void EnableCamera()
    {
        cutsCamera.enabled = true;
    }

    public void DisableCamera()
    {
        cutsCamera.enabled = false;
    }

    public void GoToInGameMobileSetting()
    {
        EnableCuts(false);
        DisableCamera();
    }

    void Update()
    {
        if (cutsParent.gameObject.activeSelf)
        {
            cutsParent.localPosition = Vector3.Lerp(cutsParent.localPosition, CutsPosition(), Time.unscaledDeltaTime * moveSpeed);
        }
    }

    Vector3 CutsPosition()
    {
        return new Vector3(-achievedSegmentsIndex * cutDistance, 0f, 0f) + m_Offset;
    }
}
