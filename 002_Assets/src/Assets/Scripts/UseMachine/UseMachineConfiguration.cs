/*
 * Copies the inspector's words, activation flag and, when enabled, the letter selection count onto
 * a UseMachine, then configures it at once or starts its reconfiguration after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UseMachineConfiguration : MonoBehaviour
{
	public string allowedWords;
	public bool setLetterSelectionCount;
	public int letterSelectionCount;
	public bool activeAtStart;

	public void ConfigureUseMachine(UseMachine useMachineScript)
	{
		SetParameters(useMachineScript);
		useMachineScript.StartConfiguration();
	}

	/// <summary>
	/// An iterator; it does nothing unless started with StartCoroutine.
	/// </summary>
	public IEnumerator ReconfigureUseMachine(UseMachine useMachineScript)
	{
		yield return new WaitForSeconds(2.0f);
		SetParameters(useMachineScript);
		useMachineScript.StartReconfiguration();
	}

	private void SetParameters(UseMachine useMachineScript)
	{
		useMachineScript.activeAtStart = activeAtStart;
		useMachineScript.allowedWords = allowedWords;

		if (setLetterSelectionCount)
		{
			useMachineScript.letterSelectionCount = letterSelectionCount;
		}
	}
}
