/*
 * In Awake, shows the mini-game labels and hides the normal ones only when the menu is in
 * mini-game mode with scene index 1; otherwise it does the reverse.
 */
using UnityEngine;

public class MiniGame2SpawnsorLabels : MonoBehaviour {

	public GameObject[] mMiniGameLabels;
	public GameObject[] mNormalLabels;

	void Awake()
	{


		bool _miniGame = false;
		if (Menu.mMiniGame == true && Menu.mMiniGameSceneIndex == 1)
		{
			_miniGame = true;
		}

		for (int i = 0; i < mMiniGameLabels.Length; i++)
		{
			mMiniGameLabels[i].SetActive(_miniGame);
		}

		for (int i = 0; i < mNormalLabels.Length; ++i)
		{
			mNormalLabels[i].SetActive(!_miniGame);
		}



	}

}
