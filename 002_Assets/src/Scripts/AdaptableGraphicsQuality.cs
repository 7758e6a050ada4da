/*
 * In Awake, deactivates its GameObject when ScreenManager's current level (0 low, 1 mid, 2 high)
 * is one its flags exclude; any other level leaves it active.
 */
using UnityEngine;

public class AdaptableGraphicsQuality : MonoBehaviour {
	public bool mLow = true;
	public bool mMid = true;
	public bool mHigh = true;

	private ScreenManager mScreenManager;
	private int mQualityId;
	// Use this for initialization
	void Awake () {
		mScreenManager = ScreenManager.GetInstance ();
		mQualityId = mScreenManager.GetGraphicsSettings ();

		if(mQualityId == 0 && !mLow)
		{
			DisableMe();
		}
		else if(mQualityId == 1 && !mMid)
		{
			DisableMe();
		}
		else if(mQualityId == 2 && !mHigh)
		{
			DisableMe();
		}

	}

	void DisableMe()
	{
		gameObject.SetActive (false);
	}

}
