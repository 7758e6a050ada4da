/*
 * Plays the hero's word-triggered reactions and transforms through the hero controller's Animator.
 * PlayReaction locks movement and the scrambler, sets the reaction parameters and may spawn a word
 * prefab mirrored to the hero's facing. PlayFirstReaction applies the same locks, fires the
 * transform reaction and schedules ResetAllEasterEggBlocks by name 2.5 s later. TransformHero and
 * ResetTransform keep heroTransformsIndex, the animator's transform_index and the wordPosition
 * entries in step. Each frame, Update eases animator layer 1 toward full or zero weight, in the
 * direction kept in blendTransformerReactionsDirection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;		// for word loaction

public class HeroEasterEggs : MonoBehaviour {
	
	// referenz zu herokontroller
	public HeroController myHeroController;

	/// <summary>
	/// Values are the integers passed to PlayReaction and written to easter_egg_reaction_index.
	/// </summary>
	private enum HeroReactions{
		NOPE = 0,
		ASPIRE = 1,
		RUN = 2,
		DISPAIR = 3,
		PEACE = 4,
		SPACE = 5,
		SLIT = 6,
		GAP = 7,
		CAPE = 8,
		STAR = 9,
		HERO = 10,
		SUPERHERO = 11,
		SUPERMAN = 12,
		SPRINT = 13,
		HIPPY = 14,
		NEGATIVE = 15
	}

	/// <summary>
	/// Values match heroTransformsIndex and the animator's transform_index, where -1 means no
	/// transform is applied.
	/// </summary>
	private enum HeroTransforms{
		FAT = 0
	}

	// prefab arrays
	public GameObject[] justWordsPrefabs;
	
	// temp instantiation obejct
	private GameObject instantiationObject;

	// current transfrom in animator
	public int heroTransformsIndex;

	/// <summary>
	/// +1 moves the layer 1 weight toward 1 each frame and -1 moves it toward 0. See
	/// BlendTransformerReactions.
	/// </summary>
	[HideInInspector]
	public float blendTransformerReactionsDirection;

	// Word Gameobject loaction in respect to the hero LU is 0, 0 and positive x is asojusted230 to every word
	[HideInInspector]
	public Dictionary<int, Vector2> wordPosition;

	private Coroutine resetEasterEggsBlock;

	void Start() {
		instantiationObject = null;
		heroTransformsIndex = -1;
		blendTransformerReactionsDirection = 1.0f;
		wordPosition = new Dictionary<int, Vector2>();
	}

	void Update(){
		BlendTransformerReactions();
	}


	////////////////////////////
	// EASTER EGGS
	////////////////////////////
	
	void PlayReactionAnimation(int reactionIndex, bool playFirstReaction){
		myHeroController.animator.SetTrigger("easter_egg_reaction");
		myHeroController.animator.SetBool("easter_egg_play_first_reaction", playFirstReaction);
		myHeroController.animator.SetInteger("easter_egg_reaction_index", reactionIndex);
	}

	// coroutines
	// prefab instantiation
	IEnumerator InstantiatePrefabIn(float seconds, int prefabIndex){
		yield return new WaitForSeconds(seconds);
		InstantiatePrefab(prefabIndex);
	}

	void InstantiatePrefab(int prefabIndex){
		// The prefab spawns at the hero's position. The reference is kept so EndLightRay can reach
		// it later, and a newer spawn replaces it.
		instantiationObject = (GameObject) Instantiate(justWordsPrefabs[prefabIndex], myHeroController.thisTransform.position, Quaternion.identity);
		
		// Negating the local x scale mirrors the prefab to match a hero facing left.
		if(!myHeroController.facingRight)
		{
			Vector3 tempScale = instantiationObject.transform.localScale;
			tempScale.x *= -1;
			instantiationObject.transform.localScale = tempScale;
		}
	}

	void EndLightRay(){
		// Acts on whichever prefab instantiationObject holds when it runs, which is normally the
		// one ASPIRE spawned 3.4 s earlier.
		instantiationObject.GetComponentInChildren<Animator>().SetBool("end", true);
	}


	public void PlayReaction(int reactionIndex){
		// Movement and the scrambler are locked for every index, including indexes the switch
		// ignores.
		myHeroController.BlockHorizontalMovement(true, true, true);
		myHeroController.DeactivateScrambler();
		myHeroController.ShowXramblerHelper(false, false);

		switch(reactionIndex){
		// NOPE and SLIT pass playFirstReaction as true, and every other listed reaction passes
		// false.
		case (int)HeroReactions.NOPE:
			PlayReactionAnimation(reactionIndex, true);
			break;
		case (int)HeroReactions.RUN:
		case (int)HeroReactions.DISPAIR:
		case (int)HeroReactions.PEACE:
		case (int)HeroReactions.SPACE:
		case (int)HeroReactions.GAP:
		case (int)HeroReactions.CAPE:
		case (int)HeroReactions.STAR:
		case (int)HeroReactions.HERO:
		case (int)HeroReactions.SUPERHERO:
		case (int)HeroReactions.SUPERMAN:
		case (int)HeroReactions.SPRINT:
		case (int)HeroReactions.HIPPY:
		case (int)HeroReactions.NEGATIVE:
			PlayReactionAnimation(reactionIndex, false);
			break;
		// ASPIRE spawns prefab 0 at once and schedules EndLightRay by name after 3.4 s.
		case (int)HeroReactions.ASPIRE:
			InstantiatePrefab(0);
			PlayReactionAnimation(reactionIndex, false);
			StartCoroutine(myClasses.Wait.CallMethod(3.4f, "EndLightRay", gameObject));
			break;
		case (int)HeroReactions.SLIT:
			// SLIT spawns prefab 1 only after 2.2 s, through the InstantiatePrefabIn coroutine.
			StartCoroutine(InstantiatePrefabIn(2.2f, 1));
			PlayReactionAnimation(reactionIndex, true);
			break;
		default:
			break;
		}

		// While the fat transform (index 0) is active, layer 1 fades out for the reaction until
		// ResetTransformerReactionsBlend sets the direction back to +1.
		if(heroTransformsIndex == (int)HeroTransforms.FAT){
			blendTransformerReactionsDirection = -1.0f;
		}
	}
	
	
	public void TransformHero(int transformIndex){
		
		// abbrechen von imediatem reset wenn bereits verwandelt wird
		if(resetEasterEggsBlock != null){
			StopCoroutine(resetEasterEggsBlock);
		}
		
		// Each transform index has one entry, and repeat calls keep the existing value.
		if(!wordPosition.ContainsKey(transformIndex)){
			wordPosition.Add(transformIndex, Vector2.zero);
		}
		
		myHeroController.animator.SetInteger("transform_index", transformIndex);
		heroTransformsIndex = transformIndex;
		
	}
	
	// gets called from onTriggerExit in the Correct Fat Trigger
	// since the triggers apparently are not childobjects of their parrent they are still 
	// active while this is gettin called and not while TransformHero is called
	public void ResetTransform(int transformIndex){
		// Only the transform currently applied is cleared, so an exit for any other index does
		// nothing.
		if(heroTransformsIndex == transformIndex){
			myHeroController.animator.SetInteger("transform_index", -1);
			heroTransformsIndex = -1;
			
			if(wordPosition.ContainsKey(transformIndex)){
				wordPosition.Remove(transformIndex);
			}
		}
	}
	
	public void PlayFirstReaction(){
		myHeroController.BlockHorizontalMovement(true, true, true);
		myHeroController.DeactivateScrambler();
		myHeroController.ShowXramblerHelper(false, false);
		
		// starts the transition blend
		myHeroController.animator.SetTrigger("play_transform_reaction");
		
		// Schedules ResetAllEasterEggBlocks by name after 2.5 s, passing this GameObject.
		StartCoroutine(myClasses.Wait.CallMethod(2.5f, "ResetAllEasterEggBlocks", gameObject));
	}
	
	public void ResetTransformerReactionsBlend(){
		if(blendTransformerReactionsDirection != 1.0f){
			blendTransformerReactionsDirection = 1.0f;
		}
	}
	
	private void BlendTransformerReactions(){
		// Runs only while the weight has not yet reached the end the direction points at. The
		// weight moves 3 per second, clamped to 0..1. At 0.02 s per frame with direction -1, a
		// weight of 1.0 becomes 0.94, so a full fade takes about a third of a second.
		if((blendTransformerReactionsDirection == 1.0f && myHeroController.animator.GetLayerWeight(1) != 1.0f) || (blendTransformerReactionsDirection == -1.0f && myHeroController.animator.GetLayerWeight(1) != 0.0f)){
			myHeroController.animator.SetLayerWeight(1, Mathf.Clamp(myHeroController.animator.GetLayerWeight(1) + blendTransformerReactionsDirection * Time.deltaTime * 3.0f, 0.0f, 1.0f));
		}
	}
	////////////////////////////
}
