/*
 * Points the tagged paper overlay at one of its predefined colours and sets its lerp speed. A
 * nonzero opacity from 0 to 255 is scaled to 0–1 and stored in that predefined colour's alpha, so
 * it persists for later uses of the same index.
 */
using UnityEngine;

namespace myClasses
{
	public class ColorManager : MonoBehaviour
	{
		public static void ChangeOverlayColor(int colorIndex, int opacityIndex, float colorChangeSpeed)
		{
			Debug.Log("Change Color Overlay");
			Overlay overlayScript = GameObject.FindGameObjectWithTag("paper_overlay").GetComponentInChildren<Overlay>();
			Debug.Log("Overlayscript: " + overlayScript.gameObject.name);
			if(overlayScript == null)
				Debug.Log("Overlqa<script is null");
				
			overlayScript.overlayColor = overlayScript.predefinedColors[colorIndex];
			overlayScript.colorLerpSpeed = colorChangeSpeed;

			if(opacityIndex != 0)
			{
				float newOpacity = opacityIndex;
				// Example: 128 gives about 0.502, and 300 clamps to 1.
				newOpacity = Mathf.Clamp(opacityIndex/255f, 0, 1);
				overlayScript.predefinedColors[colorIndex].a = newOpacity;
				overlayScript.overlayColor = overlayScript.predefinedColors[colorIndex];
			}
		}
	}
}
