/*
 * When the scene's Menu reports the Halloween theme, spawns the first listed object at the first
 * child's position.
 */
using UnityEngine;

public class ThemeManager : MonoBehaviour
{
	public GameObject[] instantiationObjects;

	void Start ()
	{
		Menu menu = FindObjectOfType<Menu>();

		if(menu.ThemeIsHalloween())
		{
			Instantiate(instantiationObjects[0], transform.GetChild(0).position, Quaternion.identity);
		}
	}
}
