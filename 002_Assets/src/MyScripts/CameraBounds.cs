/*
 * Acts as a one-shot trigger volume: entering it pushes new Y limits, follow speeds and horizontal
 * bounds into CameraFollow's static state. Each change happens only if its flag is set.
 * triggerActive blocks repeats until the object leaves the volume.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviour 
{
	bool	triggerActive;

	public	bool				changeCameraBounds;
	public 	Vector2				camMinMaxY;

	public 	bool				changeCameraFollowSpeed;
	public	Vector2				cameraFollowSpeed;
	public 	float				lerpUpSpeed;
	public 	float				lerpDownSpeed;

	public 	bool				changeHorizontalBounds;
	public	Vector2				horizontalMinMaxBounds;

	public 	bool				changeRespawnMinMax;

	void Start () 
	{
		triggerActive = true;

		// An unset follow speed of zero is replaced by 1, so the upper limit still eases.
		if(lerpUpSpeed == 0)
			lerpUpSpeed = 1;

		if(lerpDownSpeed == 0)
			lerpDownSpeed = 0;
	}

	void OnTriggerEnter2D()
	{
		if(triggerActive)
		{
			triggerActive = false;

			if(changeCameraBounds)
				ChangeCameraBounds();

			if(changeCameraFollowSpeed)
				ChangeCameraFollowSpeed();

			if(changeHorizontalBounds)
				ChangeCameraHorizontalBounds();
		}
	}

	void OnTriggerExit2D()
	{
		triggerActive = true;
	}	

	/// <summary>
	/// Saves the current limits as the old ones, so MinY and MaxY ease from them toward the new
	/// values instead of jumping.
	/// </summary>
	void ChangeCameraBounds()
	{
		CameraFollow.oldminY = CameraFollow.minXAndY.y;
		CameraFollow.newminY = camMinMaxY.x;

		CameraFollow.oldmaxY = CameraFollow.maxXAndY.y;
		CameraFollow.newmaxY = camMinMaxY.y;

		CameraFollow.CameraBoundsYaxe(camMinMaxY.x, camMinMaxY.y);

		// Lets a later ResetCamera restore these same limits after a respawn.
		if(changeRespawnMinMax)
			CameraFollow.SetRespawnBoundsYaxe(camMinMaxY.x, camMinMaxY.y);
	}

	void ChangeCameraFollowSpeed()
	{		
		CameraFollow.xSmooth = cameraFollowSpeed.x;
		CameraFollow.ySmooth = cameraFollowSpeed.y;

		CameraFollow.lerpUpSpeed = lerpUpSpeed;
		CameraFollow.lerpDownSpeed = lerpDownSpeed;
	}

	void ChangeCameraHorizontalBounds()
	{
		CameraFollow.minX = horizontalMinMaxBounds.x;
		CameraFollow.maxX = horizontalMinMaxBounds.y;
		CameraFollow.CameraBoundsXaxe(horizontalMinMaxBounds.x, horizontalMinMaxBounds.y);
	}
}
