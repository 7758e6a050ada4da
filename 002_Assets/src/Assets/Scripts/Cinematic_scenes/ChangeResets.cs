/*
 * Copies this object's reset flags and reset positions into World, then pushes each object flag
 * through SafeInstantiationBools.
 */
using UnityEngine;

public class ChangeResets : MonoBehaviour {

	World world;
	public bool[] objectResets;
	public Transform[] objectPositionResets;
	public bool[] wcObjectsResets;
	
	void Start () {
		world = GameObject.FindGameObjectWithTag ("world").GetComponent<World>();
	}

	public void ChangeResetsInWorldArray()
	{
		// The arrays are assigned by reference, so World and this component share them afterwards.
		world.objectsReset = objectResets;
		world.wcObjectsReset = wcObjectsResets;
		world.SetResetSpawnPositions(objectPositionResets);
		for(int i = 0; i < objectResets.Length; i++)
		{
			world.SafeInstantiationBools(i, objectResets[i]);
		}
	}

	void ChangeResetIfHeroNotDead()
	{
		// Skipped when the hero has died.
		if(!HeroController.heroDied)
		{
			ChangeResetsInWorldArray();			
		}
	}
}
