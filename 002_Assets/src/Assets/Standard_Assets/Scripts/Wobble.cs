using UnityEngine;

public class Wobble : MonoBehaviour
{
    private Transform thisTransform;

    public Vector2 randomHorizontalRange;
    public Vector2 randomVerticalRange;

    public float horizontalRange;
    public float verticalRange;

    private float wobbleSpeed;
    public float speed;

    private float randomSpeed;

    private Vector3 rotation;

    private Vector3 originalPosition;

    void Start()
    {
        // These overwrite Inspector values on Start, so editing them there has no effect.
        randomHorizontalRange = new Vector2(1, 3);
        randomVerticalRange = new Vector2(1, 3);
        speed = 0.05f;
        thisTransform = transform;
        horizontalRange = Random.Range(randomHorizontalRange.x, randomHorizontalRange.y);
        verticalRange = Random.Range(randomVerticalRange.x, randomVerticalRange.y);
        //Assigning a random horizontal and vertical value in certain ranges
        RandomSpeed();
        //Creating a new speed for the wobbling
        rotation = Vector3.zero;
        //Creating a resting rotation for the wobbling
        originalPosition = thisTransform.localPosition;
        //Remembers the resting position the wobble is added to
    }
    void Update()
    {
        DoWobble();
    }

    void DoWobble()
    {
        // Sine and cosine share a phase, so the offset traces an ellipse around originalPosition.
        // With wobbleSpeed 0.2, one loop takes about 31 seconds.
        float horizontal = Mathf.Sin(wobbleSpeed * Time.time) * horizontalRange;
        float vertical = Mathf.Cos(wobbleSpeed * Time.time) * verticalRange;
        Vector3 wobble = new Vector3(horizontal, vertical, 0);

        //Do a sin and cos to make a circle, pull the vertical and horizontal
        Vector3 scaleChange = new Vector3((Mathf.Sin(Time.time * Mathf.Abs(randomSpeed)) + 5) * 0.2f, (Mathf.Cos(Time.time * Mathf.Abs(randomSpeed)) + 5) * 0.2f, 1f);
        //Create a new position and add our wobble to the original
        thisTransform.localPosition = originalPosition + wobble;
        //Automatically add time
        rotation.z += Time.deltaTime * randomSpeed * 50;
        //Asign a rotation value
        thisTransform.localScale = scaleChange;
        thisTransform.localEulerAngles = rotation;
    }

    void RandomSpeed()
    {
        wobbleSpeed = UnityEngine.Random.Range(0.1f, 0.4f);
        randomSpeed = UnityEngine.Random.Range(speed, speed * 2);
        // The integer overload excludes the maximum, so each flip is 0 or 1, an even chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            wobbleSpeed *= -1;
        }
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            randomSpeed *= -1;
        }
        //Randomizes the speed a bit (using wobbleSpeed and randomSpeed) so pieces bob individually
    }
}
