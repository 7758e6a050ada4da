using UnityEngine;

//Replaces its Lie (the one whose mLieSpawner it is) with a new one when that Lie is absorbed or destroyed
public class LieSpawner : MonoBehaviour
{
	public GameObject liePrefab;

	//--
	//================================================================================================//

	public void SpawnNewLie ()
	{
		GameObject lie = (GameObject)Instantiate (liePrefab, transform.position, Quaternion.identity);
		lie.GetComponent<Lie> ().mLieSpawner = this;
		World.destroyOnDeathAdditionalGameObjects.Add (lie);
	}
}
