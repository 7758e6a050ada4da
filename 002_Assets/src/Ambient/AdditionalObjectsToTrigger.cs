/*
 * Keeps one static TriggerAnimation per dictionaryTypes key, so any code can fire a registered
 * animation by key. Registering a key a second time replaces the earlier entry. The dictionary is
 * created on first use, so registration also works before any instance's Start. Firing a key that
 * was never registered throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdditionalObjectsToTrigger : MonoBehaviour {

	public static Dictionary<dictionaryTypes, TriggerAnimation> animationTriggers;

	public enum dictionaryTypes {
		TUTORIAL_GATE,
		FEAR_HATE_GLAS_DOME,
		SIMPLE,
		TRIGGER_AT_START
	}

	void Start() {
		InitializeAnimationTriggers();
	}

	static void InitializeAnimationTriggers() {
		if (animationTriggers == null) { animationTriggers = new Dictionary<dictionaryTypes, TriggerAnimation>(); }
	}

	public static void AddAnimationTriggerToDictionary(TriggerAnimation myTriggerAnimation, dictionaryTypes dictionaryType) {
		InitializeAnimationTriggers();

		if (animationTriggers.ContainsKey(dictionaryType)) {
			animationTriggers[dictionaryType] = myTriggerAnimation;
		}
		else {
			animationTriggers.Add(dictionaryType, myTriggerAnimation);
		}
	}

	public static void TriggerAnimation(dictionaryTypes dictionaryType) {
		animationTriggers[dictionaryType].SetAnimationState();
	}
}
