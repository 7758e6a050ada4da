/*
 * Links MonoBehaviours into a chain in which each event does its work in OnTriggerEvent and may
 * schedule its successor after delay seconds. An event marked first starts the chain by firing
 * itself initialDelay seconds after Start, and again after Reset.
 */
using UnityEngine;
using myClasses;

public class RecurringEvent : MonoBehaviour 
{ 
	public RecurringEvent successor;
	public float delay;

	public bool first;
	public float initialDelay;

	void Start()
	{
		TriggerYourselfIfYouAreFirst ();
	}

	public void TriggerNextRecurringEvent()
	{
		if (successor)
			Invoke ("TriggerSuccessor", delay);
	}

	protected void TriggerNextRecurringEventIn(float time)
	{
		if (successor)
			Invoke ("TriggerSuccessor", time);
	}

	protected void TriggerAfterNextRecurringEventIn(float seconds)
	{
		// Jumps three links ahead; successor and successor.successor must both be set, or this
		// check throws.
		if (successor.successor.successor)
			Invoke ("TriggerAfterNextSuccessor", seconds);
	}

	public void TriggerSuccessor()
	{
		successor.OnTriggerEvent ();
	}

	public void TriggerAfterNextSuccessor()
	{
		successor.successor.successor.OnTriggerEvent ();
	}

	public void CancelSuccessor()
	{
		CancelInvoke ("TriggerSuccessor");
	}

	public void Reset()
	{
		CancelInvoke ("TriggerSuccessor");
		TriggerYourselfIfYouAreFirst ();
	}

	void TriggerYourselfIfYouAreFirst()
	{
		if (first) 
		{
			StartCoroutine (Wait.CallMethod (initialDelay, () => OnTriggerEvent ()));
		}
	}

	////// Interface /////

	public virtual void OnTriggerEvent(){}
}
