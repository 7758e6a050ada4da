using UnityEngine;

public class LookAtObject : MonoBehaviour
{
    private Transform thisTransform;

    public Transform lookAtTransform;
    public Transform eyeCenter;
    public bool activateLookAt;
    public float radius;
    public float lookSpeed;
    public float lookAtObjectHeightCorrection;

    // Use this for initialization
    void Start()
    {
        thisTransform = transform;
        // Forces tracking off at start, whatever the inspector says.
        activateLookAt = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (activateLookAt && lookAtTransform)
            LookAt(lookAtTransform.position);
        else
            ReturnToSource();
    }

    /// <summary>
    /// Moves the transform towards the position defined in parameters, within radius of the eye center
    /// </summary>
    /// <param name="lookAtPosition">The target position that will be followed</param>
    private void LookAt(Vector3 lookAtPosition)
    {
        // Each frame the eye moves a fraction deltaTime × lookSpeed of the remaining offset. For
        // example, 0.02 × 5 moves it 10% closer. Its offset from eyeCenter is then clamped to
        // radius.
        lookAtPosition.y += lookAtObjectHeightCorrection;
        Vector3 projectedVector = lookAtPosition - thisTransform.position;
        Vector3 newRotation = thisTransform.position + (projectedVector * Time.deltaTime * lookSpeed);
        Vector3 projectedRotationVector = newRotation - eyeCenter.position;
        thisTransform.position = eyeCenter.position + Vector3.ClampMagnitude(projectedRotationVector, radius);
    }

    private void RotateTo(Vector3 lookAtPosition)
    {
    }

    /// <summary>
    /// Returns the eyeball to it's central position
    /// </summary>
    private void ReturnToSource()
    {
        // Lerp clamps t to 1, so a large lookSpeed or frame time snaps the eye to the center.
        thisTransform.position = Vector3.Lerp(thisTransform.position, eyeCenter.position, Time.deltaTime * lookSpeed);
    }
}
