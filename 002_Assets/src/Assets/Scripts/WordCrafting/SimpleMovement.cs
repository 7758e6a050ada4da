/*
 * Moves its object along world y at a fixed speed each frame; the speed is 0 until
 * SetRandomVerticalSpeed picks one, and the other setters randomize its scale and z rotation.
 */
using UnityEngine;

//Moves its object vertically with a constant speed (falling meteors, bombs)
public class SimpleMovement : MonoBehaviour
{
	private Transform thisTransform;
	private float verticalSpeed;
	
	void Awake()
	{
		thisTransform = transform;
	}
	
	
	void Update()
	{
		// World space keeps the motion vertical after the z rotation is randomized.
		thisTransform.Translate(0, verticalSpeed * Time.deltaTime, 0, Space.World);
	}
	
	
	public void SetRandomVerticalSpeed(float minSpeed, float maxSpeed)
	{
		verticalSpeed = Random.Range(minSpeed, maxSpeed);
	}
	
	
	public void Set2DRandomScale(float minScale, float maxScale)
	{
		float scale = Random.Range(minScale, maxScale);
		thisTransform.localScale = new Vector3(scale, scale, thisTransform.localScale.z);
	}
	
	
	public void SetRandomEulerAnglesInZ(float minAngle, float maxAngle)
	{
		thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, thisTransform.eulerAngles.y, Random.Range(minAngle, maxAngle));
	}
}
