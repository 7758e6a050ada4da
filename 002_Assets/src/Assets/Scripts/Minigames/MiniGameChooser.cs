/*
 * Spawns one mini-game prefab at this object's position, picked by the menu's scene index, which
 * is capped at 1.
 */
using UnityEngine;

public class MiniGameChooser : MonoBehaviour
{

	public GameObject[] mMiniGames;
	int mIndex;

	// Use this for initialization
	void Start ()
	{
		int _index = Menu.mMiniGameSceneIndex;
		if (_index > 1)
			_index = 1;


		mIndex = _index;
		GameObject.Instantiate(mMiniGames[mIndex],transform.position,Quaternion.Euler(Vector3.zero));
	}

	void Update ()
	{

	}
}
