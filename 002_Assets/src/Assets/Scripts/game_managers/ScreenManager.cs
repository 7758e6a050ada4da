/*
 * Keeps a single MonoBehaviour that works out low, mid and high resolutions for the current
 * display, applies the saved quality level and vsync, and switches fullscreen, display or
 * resolution through coroutines that wait one frame between steps. Awake removes duplicates, sets
 * default quality and frame rate, computes the three resolutions and starts rendering at the low
 * one. Start then applies the saved or detected "graphicSettings" level through SetToLow, SetToMed
 * or SetToHigh. Each of these sets the wanted size and calls EmitResolutionChange, which restarts
 * SwitchToFullScreen, except on Xbox One and PS4. That coroutine applies the size and then calls
 * every registered callback. Update treats any drift of the real screen size from the wanted size
 * as a change while no switch is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenManager : MonoBehaviour {
	public delegate void CallBack();
	private int mScreenWidth;
	private int mScreenHeight;
	private int mDisplayWidth;
	private int mDisplayHeight;
	private int mWantedWidth;
	private int mWantedHeight;
	/// <summary>
	/// Created in Awake, so RegisterCallback and RemoveCallback need Awake to have run.
	/// </summary>
	private List<CallBack> OnResoultionChange;

	private static ScreenManager mInstance = null;
	private bool mFullScreen = true;
	private UnityEngine.Display mMainDisplay;
	private int mMonitorIndex;
	
	/// <summary>
	/// Set by DetermineQualitySetting when weak hardware forces level 0. The SetTo* methods clear
	/// it, and SetGraphicQualitySettings restores it around those calls so the detection result
	/// survives.
	/// </summary>
	public static bool qualitiyFirstInitToLow = false;

	private int mGraphicsSettings;
	/// <summary>
	/// Non-null while a SwitchToFullScreen run is active. Update, ToogleDisplay and
	/// EmitResolutionChange read it to avoid overlapping switches.
	/// </summary>
	private Coroutine mSwitchResolution;
	private Coroutine mSwitchDisplay;
	//0 = low, 1 = med, 2 = high
	private Resolution mResLow;
	private Resolution mResMid;
	private Resolution mResHigh;

	private int mQualitySetting;

	public static readonly string[] lowCPU = {"Pentium", "pentium"};
	public static readonly string[] lowGPU = { "Intel"};

	/// <summary>
	/// Once set, GetInstance never builds a second object, even after the first has been destroyed.
	/// </summary>
	private static bool mHasBeenCreatedOnce = false;

	void Awake() {
		// A second ScreenManager destroys itself. When GetInstance adds the component, Awake runs
		// here first and sets mInstance.
		if (mInstance != null) {
			Destroy (gameObject);
			return;
		} 
		
		mInstance = this;

		if(DeveloperCfg.mTestMode)
		{
			mFullScreen = false;
		}

		OnResoultionChange = new List<CallBack>();
		// This is a temporary level applied without expensive changes. Start replaces it with
		// level 0, 1 or 2 from the saved settings.
		mGraphicsSettings = 4;
		QualitySettings.SetQualityLevel (4, false);
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;


		DetermineResolutions ();

		//on init we set the resolution rendering quality to the lowest possible;
		mMainDisplay.SetRenderingResolution (mResLow.width, mResLow.height);
		// The window is set to 1280 wide while keeping the current aspect ratio. For example, on a
		// 1920x1080 screen the ratio is 1.777…, so height = (int)(1280 / 1.777…) = 720.
		int width = 1280;
		float val = (float)Screen.width / (float)Screen.height;
		int height = (int)(width / val);
		Screen.SetResolution (width, height, true);
		Debug.Log ("Setting Resolution: " + width + " x " + height);
	}

	void Start() {
		SetGraphicQualitySettings ();
	}

	public int GetNumberOfDisplays()
	{
		return UnityEngine.Display.displays.Length;
	}

	void DetermineResolutions()
	{
		if(mMonitorIndex >= UnityEngine.Display.displays.Length || mMonitorIndex < 0)
		{
			mMonitorIndex = 0;		
		}

		mMainDisplay = UnityEngine.Display.displays [mMonitorIndex];

		// The list is scanned from the last entry down, so with resolutions in ascending order the
		// first match is the largest one under each cap.
		Resolution[] allResolutions = Screen.resolutions;
		mWantedWidth = mMainDisplay.systemWidth;
		mWantedHeight = mMainDisplay.systemHeight;
		mResHigh = new Resolution ();
		mResHigh.width = mWantedWidth;
		mResHigh.height = mWantedHeight;

		// With no reported resolutions, all three levels use the display's native size.
		if(allResolutions.Length == 0)
		{
			mResLow = mResHigh;
			mResMid = mResHigh;
			return;
		}

		// This default is the last listed resolution, used when nothing at or under 1920x1200
		// matches the monitor's aspect ratio.
		mResHigh = allResolutions [allResolutions.Length - 1];
		//determine highest
		for (int i = allResolutions.Length - 1; i >= 0; i--) 
		{
			if(allResolutions [i].width <= 1920 && allResolutions [i].height <= 1200)
			{
				if(NeededAspect(allResolutions [i]))
				{
					mResHigh = allResolutions [i];
					break;
				}
			}
		}

		mResLow = mResHigh;
		mResMid = mResHigh;
		//determine mid
		for (int i = allResolutions.Length - 2; i >= 0; i--) 
		{
			if(allResolutions [i].width <= 1680 && allResolutions [i].height <= 1050)
			{
				// Both width and height must differ from the high resolution, so a candidate that
				// shares either dimension is skipped. For example, with high at 1920x1080 on a
				// 16:9 monitor, 1600x900 qualifies, while 1680x1050 fails the aspect test.
				if(allResolutions[i].width != mResHigh.width && allResolutions[i].height != mResHigh.height)
				{
					if(NeededAspect(allResolutions [i]))
					{
						mResMid = allResolutions [i];
						break;
					}
				}
			}
		}

		// If no candidate fits under 1280x800, low stays equal to mid, which may itself equal
		// high.
		mResLow = mResMid;
		//determine low
		for (int i = allResolutions.Length - 2; i >= 0; i--) 
		{
			if(allResolutions [i].width <= 1280 && allResolutions [i].height <= 800)
			{
				if(allResolutions[i].width != mResMid.width && allResolutions[i].height != mResMid.height)
				{
					if(NeededAspect(allResolutions [i]))
					{
						mResLow = allResolutions [i];
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 when the processor name contains a lowCPU entry or the GPU name contains a lowGPU
	/// entry, and 2 otherwise; it never returns 1.
	/// </summary>
	int DetermineQualitySetting()
	{
		int processorCount = SystemInfo.processorCount;
		int processorFrequency = SystemInfo.processorFrequency;
		float seconds = Time.realtimeSinceStartup;
		string name = SystemInfo.graphicsDeviceName;
		string my_processor = SystemInfo.processorType;
		for(int i = 0; i < lowCPU.Length; i++)
		{
			if(my_processor.Contains(lowCPU[i]))
			{
				qualitiyFirstInitToLow = true;
				return 0;
			}
		}
		for (int i = 0; i < lowGPU.Length; i++) 
		{
			if(name.Contains(lowGPU[i]))
			{
				qualitiyFirstInitToLow = true;
				return 0;
			}
		}
		return 2; //base setting
	}

	void SetGraphicQualitySettings()
	{
		// Detection runs only while the save has no "graphicSettings" key. After that the stored
		// value decides, and a value outside 0–2 leaves the quality unchanged.
		if(!SaveGameWrapper.getInstance().HasKey("graphicSettings"))
		{
			SaveGameWrapper.getInstance().SetInt("graphicSettings", DetermineQualitySetting());
		}

		bool oldValue = qualitiyFirstInitToLow;
		if(SaveGameWrapper.getInstance().GetInt("graphicSettings") == 0)
		{
			GetInstance().SetToLow();
		}
		else if(SaveGameWrapper.getInstance().GetInt("graphicSettings") == 1)
		{
			GetInstance().SetToMed();
		}
		else  if(SaveGameWrapper.getInstance().GetInt("graphicSettings") == 2)
		{
			GetInstance().SetToHigh();
		}
		qualitiyFirstInitToLow = oldValue;

		//setting vsync
		if(!SaveGameWrapper.getInstance().HasKey("vsync") || 
		   DeveloperCfg.IsXBoxOne() ||
		   DeveloperCfg.IsPS4())
		{
			SaveGameWrapper.getInstance().SetInt("vsync", 0);
		}

		int vSync = SaveGameWrapper.getInstance().GetInt("vsync");

		if(vSync == 0){
			QualitySettings.vSyncCount = 0;
		}
		else
		{
			QualitySettings.vSyncCount = 1;
		}
	}

	void Update()
	{
		// Picks up window resizes made outside this class. The real size becomes the wanted size,
		// and the switch reapplies it and notifies the callbacks.
		if(mSwitchResolution == null && (mWantedWidth != Screen.width || mWantedHeight != Screen.height))
		{
			mWantedWidth = Screen.width;
			mWantedHeight = Screen.height;
			EmitResolutionChange();
		}
	}

	public int GetMonitorIndex()
	{
		return mMonitorIndex;
	}

	public int GetGraphicsSettings()
	{
		return mGraphicsSettings;
	}

	public void ToogleFullScreen()
	{
		// The new flag takes effect when the SwitchToFullScreen started here reaches its
		// Screen.fullScreen step.
		mFullScreen = ! mFullScreen;
		EmitResolutionChange ();
	}

	public void ToogleVSync()
	{
		//vsync
		int vSync = SaveGameWrapper.getInstance().GetInt("vsync");
		if(vSync == 0){
			vSync = 1;
		}
		else
		{
			vSync = 0;
		} 

		QualitySettings.vSyncCount = vSync;
		SaveGameWrapper.getInstance().SetInt("vsync",vSync);
        SaveGameWrapper.getInstance ().SaveGameStorage ();
	}

	public bool IsVSync()
	{
        int vSync = SaveGameWrapper.getInstance().GetInt("vsync");

		if(vSync == 0)
			return false;
		else
			return true;
	}

	private bool NeededAspect(Resolution res)
	{
		int height = mMainDisplay.systemHeight;
		int width = mMainDisplay.systemWidth;
		// Aspect ratios are truncated to two decimals before they are compared. For example,
		// 1920x1080 gives 1.77 and 1366x768 also gives 1.77, so they match, while 1280x800 gives
		// 1.6.
		float currentMonitorAspect = (int)((float)width / (float)height * 100) / 100.0f;
		float possibleNewAspect = (int)((float)res.width / (float)res.height * 100) / 100.0f;
		//when aspect matches return true
		if(currentMonitorAspect != possibleNewAspect)
		{
			return false;
		}

		return true;
	}
	//where in the users player preferences the selected monitor index is logged.
	public int GetActiveDisplayIndex()
	{
		// This reads the saved preference, not mMonitorIndex, which starts at 0 each run and
		// changes only in SwitchToDisplay.
		return PlayerPrefs.GetInt ("UnitySelectMonitor");
	}
	
	public void ToogleDisplay()
	{
		// Cycles to the next display and wraps around; with two displays, index 1 goes to 0.
		int num = mMonitorIndex + 1;
		if (num >= UnityEngine.Display.displays.Length || num < 0)
		{
			num = 0;	
		}

		// Ignored while a display or resolution switch is still running.
		if (mSwitchDisplay != null || mSwitchResolution != null)
		{
			return;	
		}

		mSwitchDisplay = StartCoroutine (SwitchToDisplay (num));
	}

	IEnumerator SwitchToDisplay(int _index)
	{
		// The index and preference are stored first. On Linux nothing else happens; elsewhere the
		// resolutions are recomputed and the saved quality is reapplied, which starts a new
		// resolution switch.
		if(_index < UnityEngine.Display.displays.Length && _index >= 0)
		{
			mMonitorIndex = _index;
			mMainDisplay = UnityEngine.Display.displays[mMonitorIndex];
			PlayerPrefs.SetInt ("UnitySelectMonitor", mMonitorIndex);
			PlayerPrefs.Save ();
			if (!DeveloperCfg.IsLinux ()) {
					yield return new WaitForEndOfFrame ();
					DetermineResolutions ();
					yield return new WaitForEndOfFrame ();
					Screen.SetResolution (20, 20, Screen.fullScreen);
					yield return new WaitForEndOfFrame ();
					SetGraphicQualitySettings ();
			}
		}

		// Cleared even when the index was out of range, so ToogleDisplay works again afterwards.
		mSwitchDisplay = null;
	}

	/**
	 * sets graphics quality to shitty 
	 */
	public void SetToLow()
	{
		qualitiyFirstInitToLow = false;
		mGraphicsSettings = 0;
		// The wanted size is applied only by the coroutine that EmitResolutionChange starts, so on
		// Xbox One and PS4 only the quality level changes. SetToMed and SetToHigh follow the same
		// pattern with levels 1 and 2.
		mWantedHeight = mResLow.height;
		mWantedWidth = mResLow.width;
		QualitySettings.SetQualityLevel (0, true);
		EmitResolutionChange ();
	}

	/**
	 * sets graphics quality to meh
	 */
	public void SetToMed()
	{
		qualitiyFirstInitToLow = false;
		mGraphicsSettings = 1;
		mWantedHeight = mResMid.height;
		mWantedWidth = mResMid.width;
		QualitySettings.SetQualityLevel (1, true);
		EmitResolutionChange ();
	}

	/**
	 * sets graphics quality to awesome
	 */
	public void SetToHigh()
	{
		qualitiyFirstInitToLow = false;
		mGraphicsSettings = 2;
		mWantedHeight = mResHigh.height;
		mWantedWidth = mResHigh.width;
		QualitySettings.SetQualityLevel (2, true);
		EmitResolutionChange ();
	}

	/**
	 * Get The Instance of The ScreenManager;
	 */ 
	public static ScreenManager GetInstance()
	{ 
		if(mInstance == null && mHasBeenCreatedOnce == false)
		{
			mHasBeenCreatedOnce = true;
			GameObject global_manager = new GameObject();
			mInstance = global_manager.AddComponent<ScreenManager>();
			global_manager.name = "(singleton) "+typeof(ScreenManager).ToString();
			
			DontDestroyOnLoad(global_manager);
		}
		
		return mInstance;
	}

	public void RegisterCallback(CallBack _callback)
	{
		OnResoultionChange.Add (_callback);
	}

	public void RemoveCallback(CallBack _callback)
	{
		OnResoultionChange.Remove (_callback);
	}

	void EmitResolutionChange()
	{
		// A running switch is stopped so that the newest wanted size wins. On Linux a wrapper runs
		// the switch twice.
		if (!DeveloperCfg.IsXBoxOne () && !DeveloperCfg.IsPS4 ()) {
			if (mSwitchResolution != null) {
					StopCoroutine (mSwitchResolution);
					mSwitchResolution = null;
			}
			if (!DeveloperCfg.IsLinux ()) {
					mSwitchResolution = StartCoroutine (SwitchToFullScreen ());
			} else {
					StartCoroutine (SwitchToFullScreenLinux ());
			}
		}
	}

	IEnumerator SwitchToFullScreenLinux()
	{
		// The second run starts only after the first clears mSwitchResolution. The wrapper itself
		// is not tracked, so a later EmitResolutionChange does not stop it.
		mSwitchResolution = StartCoroutine (SwitchToFullScreen ());
		while (mSwitchResolution != null) {
			yield return new WaitForEndOfFrame ();
		}

		mSwitchResolution = StartCoroutine (SwitchToFullScreen ());
	}

	IEnumerator SwitchToFullScreen()
	{
		// The wanted size is copied at the start, so changes made during the run apply only on the
		// next switch.
		mScreenWidth = mWantedWidth;
		mScreenHeight = mWantedHeight;
		mDisplayWidth = mWantedWidth;
		mDisplayHeight = mWantedHeight;
		yield return new WaitForEndOfFrame();
		mMainDisplay = UnityEngine.Display.displays[mMonitorIndex];
		yield return new WaitForEndOfFrame();
		Screen.fullScreen = mFullScreen;
		yield return new WaitForEndOfFrame();
		
		Screen.SetResolution(mScreenWidth, mScreenHeight, Screen.fullScreen);
		yield return new WaitForEndOfFrame();
		mMainDisplay.SetRenderingResolution(mDisplayWidth, mDisplayHeight);
		yield return new WaitForEndOfFrame();
		
		// Callbacks run in registration order after the size and rendering resolution are set.
		for(int i = 0; i < OnResoultionChange.Count; i++)
		{
			OnResoultionChange[i]();
		}
		mSwitchResolution = null;
	}

}
