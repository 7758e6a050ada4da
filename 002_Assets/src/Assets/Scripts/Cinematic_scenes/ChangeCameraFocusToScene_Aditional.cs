/*
 * On any trigger entry, snaps every listed focus's dummy to its lerp target.
 */
using UnityEngine;

public class ChangeCameraFocusToScene_Aditional : MonoBehaviour {

		public ChangeCameraFocus[] aditionalCameraFocuses;

		private void OnTriggerEnter2D()
		{
			foreach(ChangeCameraFocus cCF in aditionalCameraFocuses)
			{				
				cCF.SetLerpToDone();
			}
		}
}
