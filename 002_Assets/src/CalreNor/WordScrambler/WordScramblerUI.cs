using UnityEngine;

// The word scrambler's screen: places its UI elements for the 2:1 and the 16:9 screens (the positions the
// elements have in the scene are those of the other screens).
public class WordScramblerUI : MonoBehaviour
{
	public RectTransform[] adjustedElements;
	public Vector2[] positions2to1;
	public Vector2[] positions16to9;

	public void Check2to1and16to9AspectRatioAdjustments()
	{
		if (AspectUtility.Is2to1Aspect())
		{
			SetPositions(positions2to1);
		}
		else if (AspectUtility.IsAspect_16_9())
		{
			SetPositions(positions16to9);
		}
	}

	void SetPositions(Vector2[] positions)
	{
		for (int i = 0; i < adjustedElements.Length; i++)
		{
			adjustedElements[i].anchoredPosition = positions[i];
		}
	}
}
