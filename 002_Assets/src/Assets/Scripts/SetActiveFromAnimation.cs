/*
 * Switches a referenced GameObject on or off; switching on also passes the transform cached in
 * Start to ColliderManager.EnableAll2DColliders, so Start must run first.
 */
using UnityEngine;
using myClasses;

public class SetActiveFromAnimation : MonoBehaviour
{
	public GameObject gameObj;
	public Transform gameObjectTransform;
	// Use this for initialization
	void Start ()
	{
		gameObjectTransform = gameObj.transform;
	}
	
	public void ActivateGameObject()
	{
		gameObj.SetActive(true);
		ColliderManager.EnableAll2DColliders(gameObjectTransform, true);
    }

    public void DeactivateGameObject()
    {
        gameObj.SetActive(false);
    }
}
