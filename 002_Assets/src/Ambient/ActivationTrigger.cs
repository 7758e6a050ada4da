/*
 * Ties a 2D trigger zone to objects the World spawned just before it, then configures or activates
 * them. Start finds the World component. For justConfiguration triggers it also fetches the
 * objects and runs the per-type configuration at once; otherwise fetching waits for
 * OnTriggerEnter2D. GetActivationObjects reads the entries below spawnArrayIndex in
 * worldScript.spawnObjects. Activate runs CheckAssetType on them and sends them an "Activate"
 * message. triggerActivated makes later player entries do nothing.
 */
using UnityEngine;

public class ActivationTrigger : MonoBehaviour {

	public enum AssetType {
		Simple,
		Doom,
		Crush,
		HeroCinematics,
		Propaganda,
		UseMachine,
		LetterTeleporter,
		Letter_O,
		Three_Collapsing_Pillars,
		Gorge,
		SpawnMonster,
		//generic
		Multiple_Generic
	}
	/// <summary>
	/// When TESTING is set, GetActivationObjects changes nothing, so activationObjects keeps
	/// whatever the Inspector assigned.
	/// </summary>
	public bool TESTING;

	[HideInInspector]
	public World worldScript;
	public bool triggerActivated;
	public int spawnArrayIndex;
	public GameObject[] activationObjects;
	public bool replaceInactiveTrigger;
	//What's spanwed by default
	public GameObject avtiveActivationTrigger;

	public AssetType assetType;

	//multiple configurations
	public bool justConfiguration;
	public bool multipleConfiguration;
	public int objectsCount;

	//for music change with fear and hate
	public bool musicVolumeDown;

	public void OnInspectorGUI() {
	}

	void Start() {
		ActivationTriggerStart(true);
	}

	/// <summary>
	/// Passing false fetches the objects without configuring them; the Multiple_Generic subclass
	/// uses this.
	/// </summary>
	public void ActivationTriggerStart(bool checkAssettype) {
		worldScript = GameObject.FindGameObjectWithTag("world").GetComponent<World>();
		triggerActivated = false;

		if (justConfiguration) {
			GetActivationObjects();
			if (checkAssettype) { CheckAssetType(); }
		}
	}

	void OnTriggerEnter2D(Collider2D trigger) {
		// Only a collider tagged "Player" counts, and only while triggerActivated is false; only
		// ActivationTriggerStart clears it again.
		if (trigger.tag == "Player" && !triggerActivated) {
			GetActivationObjects();
			Activate();

			if (musicVolumeDown) {
				Menu.MusicVolumeUp(false, Menu.normalFadeSpeed);
			}
		}
	}
	/// <summary>
	/// The objects are read downward from spawnArrayIndex, so spawnArrayIndex must be at least
	/// objectsCount. For example, with spawnArrayIndex 10 and objectsCount 3, indices 9, 8 and 7
	/// fill slots 0, 1 and 2; single mode takes only index 9.
	/// </summary>
	void GetActivationObjects() {
		if(!TESTING) {
			if (multipleConfiguration) {
				activationObjects = new GameObject[objectsCount];
				for(int i = 0; i<objectsCount; i++) {
					activationObjects[i] = worldScript.spawnObjects[(spawnArrayIndex - (i+1))];
				}
			}
			else {
				 activationObjects = new GameObject[1];
				 activationObjects[0] = worldScript.spawnObjects[spawnArrayIndex - 1];
			}
		}
	}

	public virtual void Activate() {
		tag = "Untagged";
		CheckAssetType();

		// In multiple mode no message is sent here; only the single object receives "Activate".
		if (!multipleConfiguration) {
			activationObjects[0].SendMessage("Activate");
		}		

		// This swaps the World's prefab for this trigger's slot, so later spawns from that slot
		// use avtiveActivationTrigger instead.
		if (replaceInactiveTrigger) { worldScript.spawnPrefabs[spawnArrayIndex] = avtiveActivationTrigger; }
		triggerActivated = true;
	}

	/// <summary>
	/// Most cases pass activationObjects[0] to a configuration component on this same GameObject,
	/// so that component must be present. Simple, SpawnMonster and Multiple_Generic do nothing
	/// here.
	/// </summary>
	public void CheckAssetType() {
		switch (assetType) {
			case AssetType.Multiple_Generic:
				//nothing required, done be the spawner
				break;
			case AssetType.Doom:
				GetComponent<DoomConfiguration>().ConfigureDoom(activationObjects[0].GetComponent<DoomMonster>());
				break; 
			case AssetType.Gorge:
				GetComponent<GorgeConfiguration>().ConfigureGorge(activationObjects[0].GetComponent<Gorge>());
				break;
			case AssetType.Crush:
				GetComponent<CrushConfiguration>().ConfigureCrush(activationObjects[0].GetComponentInChildren<Crush>());
				break;
			case AssetType.HeroCinematics:
				GetComponent<HeroCinematics>().Activate(activationObjects[0].transform);
				break;
			case AssetType.Propaganda:
				activationObjects[0].GetComponent<Propaganda>().PlayPropagandaMusic();
				World.hero.GetComponent<HeroController>().KnockBack(-4f, 1f);
				break;
			case AssetType.UseMachine:
				GetComponent<UseMachineConfiguration>().ConfigureUseMachine(activationObjects[0].GetComponent<UseMachine>());
				break;
			case AssetType.LetterTeleporter:
				// ConfigureTeleporters receives the whole array on every pass, so it runs once per
				// element.
				for (int i = 0; i<activationObjects.Length; i++) {
					TeleporterConfigurator teleporterConfigurator = GetComponent<TeleporterConfigurator>(); 
					GetComponent<TeleporterConfigurator>().ConfigureTeleporters(activationObjects);
				}
				break;
			case AssetType.Letter_O:
				Transform letter = activationObjects[0].GetComponent<LetterChilds>().masterLetter;
				letter.GetComponent<Rigidbody2D>().fixedAngle = false;			
				break;
			case AssetType.Three_Collapsing_Pillars:
				// This case needs at least three objects. Object i's first child's AudioSource
				// gets pitch[i], so the pillars play at 0.9, 1.0 and 1.1.
				float[] pitch = new float[] {0.9f, 1f, 1.1f};
		
				for (int i = 0; i<3; i++) {
					//set pitch for asset sound.. (not maybe pointless but a a bit nice)
					activationObjects[i].transform.GetChild(0).GetComponent<AudioSource>().pitch = pitch[i];
				}
				break;
			default:
				break;
		}
	}
}
