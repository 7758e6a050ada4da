using UnityEngine;

/// <summary>
/// Forwards events to Fear and FearTail. The private methods have no callers here, so keep their
/// names stable.
/// </summary>
public class FearEvents : MonoBehaviour 
{

	public Fear fearScript;
	public FearTail fearTailScript;

	private void UnblockNewAttack()
	{
		// if import this states new Attacks could be made before the last on was finished
		// => see Animator
	}

	private void StingAttack()
	{
		fearTailScript.StartAttack();
	}
		
	private void TransitionFromRETURN_TO_IDLEToIDLE()
	{
		fearTailScript.StopTimeoutCounter();
	}

	/// <summary>
	/// Until this runs, Fear keeps backing away from the hero.
	/// </summary>
	private void RepellEnds()
	{
		fearScript.FinishRepell();
	}
}
