/*
 * Serves as the trigger zone for the Propaganda on its parent object, starting the blow when the
 * player enters after buildReady is set. Its other methods change the scene around the monster.
 * They spawn a walking lie and then hide the monster, move the anchor under the world's spawn
 * parent, enable the trumpet particles, and swap an ambient audio prefab slot.
 */
using myClasses;
using UnityEngine;

public class PropagandaTrigger : MonoBehaviour {
    Propaganda propagandaScript;
    Transform myTransform;
    World worldScript;
    GameObject liePrefab;
    public Transform lieInstantiationPos;
    public GameObject propagandaAnker;
    public bool buildReady;
    public PropagandaTrumpetTriggers[] myTrumpetTriggers;

    public GameObject newAmbientAudioSwitcher;

	// Use this for initialization
	void Start () {
        myTransform = transform;
        propagandaScript = myTransform.parent.GetComponent<Propaganda>();
        worldScript = GameObject.FindGameObjectWithTag("world").GetComponent<World>();
        liePrefab = SpecialPrefabs.staticSpecialPrefabs["Lie_Monster_WC"];
        buildReady = false;
    }

    void OnTriggerEnter2D(Collider2D myCollider)
    {
        // The blow starts only once buildReady is true, and it is not restarted while one is
        // already running.
        if (myCollider.tag == "Player" && buildReady && !propagandaScript.blowHeroAway)
        {
            propagandaScript.blowHeroAway = true;
        }
    }

    void BuildUpReady()
    {
        buildReady = true;
    }

    void AnkerDown()
    {
        propagandaScript.ankerDown = true;
    }

    void DisablePropaganda()
    {
        propagandaScript.gameObject.SetActive(false);
        Vector3 newPos = new Vector3(-200, 200, 0);
        // Besides being deactivated, the monster is moved to a fixed far-off position.
        propagandaScript.myTransform.position = newPos;
    }

    void PlayPropagandaMusic()
    {
        propagandaScript.PlayPropagandaMusic();
    }

    void SwitchLieDummy()
    {
        // The spawned lie gets forced-walk settings and is registered for destruction on death.
        // DisablePropaganda then runs at the end of the frame through a call by name.
        GameObject lie = Instantiate(liePrefab, lieInstantiationPos.position, Quaternion.identity);
        Lie lieScript = lie.GetComponent<Lie>();
        lieScript.forceWalkWithHeroDistance = true;
        lieScript.heroDistanceToForceWalk = 18;
        lieScript.actualSpeed = 2;
        lieScript.forcedWalkDirection = 1;
        StartCoroutine(lieScript.FixedFlipAtEndOfFrame(1));

        World.destroyOnDeathAdditionalGameObjects.Add(lie);
        lie.transform.parent = worldScript.spawnParent;

        StartCoroutine(Wait.CallMethodAtEndFrame("DisablePropaganda", gameObject));
    }

    void DeparentPropagandaAnker()
    {
        propagandaAnker.transform.parent = worldScript.spawnParent;
        World.additionalGameObjects.Add(propagandaAnker);
    }

    void EnableAllTrumpetParticles()
    {
        for (int i = 0; i < myTrumpetTriggers.Length; i++)
        {
            myTrumpetTriggers[i].EnableBlowParticles();
        }
    }

    void SwitchAmbientAudioSwitcher()
    {
        World myWorld = GameObject.FindGameObjectWithTag("world").GetComponent<World>();
        // Index 8 is written in both arrays so the new prefab and its reset flag refer to the same
        // slot.
        myWorld.spawnPrefabs[8] = newAmbientAudioSwitcher;
        myWorld.objectsReset[8] = true;
    }
}
