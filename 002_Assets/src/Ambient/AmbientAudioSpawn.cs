/*
 * Replaces the scene's ambient audio object with a new prefab instance the first time any collider
 * enters. The old object tagged "ambient_audio" loses its tag, fades all volumes down and is
 * marked destroyOnCero. The new instance is set up, parented to the world, and recorded with its
 * prefab on World. A linked AmbientAudioTrigger then looks up the ambient audio by tag and runs
 * its setup.
 */
using UnityEngine;

public class AmbientAudioSpawn : MonoBehaviour {

	public GameObject newAmbientAudioPrefab;
	private GameObject ambientAudio;
	private Transform worldTransform;
	private World world;

	//set up new trigger
	public AmbientAudioTrigger ambientAudiotrigger;
	private bool triggerActive;

	//trigger spawn
	void OnTriggerEnter2D() {
		// triggerActive is set only in Start and cleared here, so each object spawns at most once.
		if (triggerActive) {
			SpawnNewAmbientMusicPrefab();
			triggerActive = false;
		}
	}

	void Start() {
		worldTransform = GameObject.FindGameObjectWithTag("world").transform;
		world = worldTransform.GetComponent<World>();

		triggerActive = true;
	}

	///////////////////////////////// spawn ////////////////////////

 	//use from trigger
	public void SpawnNewAmbientMusicPrefab() {

		GameObject oldAmbientAudio = GameObject.FindGameObjectWithTag("ambient_audio");
		if (oldAmbientAudio) {
			// Untagging the old object keeps later tag lookups from finding the object that is
			// fading out.
			oldAmbientAudio.tag = "Untagged";
			AudioVolumes oldAudioVolumes = oldAmbientAudio.GetComponent<AudioVolumes>();
			oldAudioVolumes.FadeAllDown();
			oldAudioVolumes.destroyOnCero = true;
		}

		ambientAudio = (GameObject) Instantiate(newAmbientAudioPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		ambientAudio.GetComponent<AudioVolumes>().DoSetup();
		ambientAudio.transform.parent = worldTransform;

		world.ambientAudioPrefab = newAmbientAudioPrefab;
		world.ambientAudio = ambientAudio;

		// This must follow instantiation, because the linked trigger finds its AudioVolumes by
		// tag.
		if (ambientAudiotrigger != null) { SetUpNewAmbientAudio(); }	
	}

	void SetUpNewAmbientAudio() {
		ambientAudiotrigger.GetAmbientAudio();
		ambientAudiotrigger.DoSetup();
	}

}
