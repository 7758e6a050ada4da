using UnityEngine;

public class fpsGui : MonoBehaviour {
	float accum = 0; // FPS accumulated over the interval
	int frames = 0; // Frames drawn over the interval
	float timeleft; // Left time for current interval
  
	// We assume that this script is attached to a GameObject with a GUIText component.
	// Another common way of drawing the frame rate (an FPS counter) is to use immediate
	// mode GUI (IMGUI), in which case the measurement code could be inserted into the
	// OnGUI function.
  
	public float updateInterval = 0.5F;
  
	void Start()
	{
		// Without a GUIText the component disables itself, so Update never runs.
		if( !GetComponent<GUIText>() )
		{
			enabled = false;
			return;
		}
     	timeleft = updateInterval;
  }
  
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its scaled instantaneous rate. With timeScale 1 and a 0.02 s frame that
		// adds 50, and the display shows the mean over the interval.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
      
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum / frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			GetComponent<GUIText>().text = format;

			// Below 10 FPS shows red, 10 to under 30 yellow, 30 and above green.
			if(fps < 10)
				GetComponent<GUIText>().material.color = Color.red;
			else if(fps < 30)
				GetComponent<GUIText>().material.color = Color.yellow;
			else
				GetComponent<GUIText>().material.color = Color.green;
 
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
