using UnityEngine;
using System.Collections;

//Sits in a letter: the goo strands that glue it to the next letter of a goo word
public class GooController : MonoBehaviour
{
	//Points of this letter where the goo of the letter before sticks
	public Transform[] targets;
	//Goo strands from this letter to the targets of the next letter
	public LineRenderer[] goos;

	private Transform[] goosTargets;
	private LetterBehaviour letterBehaviour;
	private bool gooActive;
	
	void Awake()
	{
		letterBehaviour = GetComponentInParent<LetterBehaviour>();
		gooActive = false;
	}
	
	
	void Update()
	{
		if (gooActive)
		{
			for (int i = 0; i < goos.Length; i++)
			{
				goos[i].SetPosition(0, goos[i].transform.position);
				goos[i].SetPosition(1, goosTargets[i].position);
			}
		}
	}
	
	
	public Transform[] GetThisTargets()
	{
		return targets;
	}
	
	
	public void SetGoosTargets(Transform[] theTargets)
	{
		goosTargets = theTargets;
	}
	
	
	public IEnumerator GooifyInSeconds(float seconds, bool condition)
	{
		yield return new WaitForSeconds(seconds);
		Gooify(condition);
	}
	
	
	public void Gooify(bool condition)
	{
		gooActive = condition && goosTargets != null;
		for (int i = 0; i < goos.Length; i++)
		{
			goos[i].enabled = gooActive;
		}
		letterBehaviour.letterIsPartOfGoo = condition;
	}
	
	
	public void FixRotation(bool condition)
	{
		letterBehaviour.thisRigisbody2D.freezeRotation = condition;
	}
}
