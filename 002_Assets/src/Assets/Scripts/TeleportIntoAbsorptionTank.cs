/*
 * Runs a teleporter sequence that brings display-only monster clones into an absorption tank, one
 * at a time. Start finds the tagged doom-tube configurator, registers itself with it and hands it
 * the last move-to point. Activate, and later calls to CheckToSpawnMonster, spawn the next monster
 * only while the configurator is not busy. SpawnMonster marks the configurator busy and starts
 * MoveMonster, which glides the clone to its target and then hides it. StartAbsorption shows it
 * again in the tank, and AbsorptionEnded destroys it and clears the busy flag.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TeleportIntoAbsorptionTank : MonoBehaviour
{
    public SpriteRenderer[] letterAnimationSprites;
    public TeleporterConfiguratorDoomTube teleporterConfiguratorDoomTube;
    private Animator mDoomTubeAnimator;
    public GameObject[] mMonsterSpawnPosition;
    public GameObject[] mMonsterMoveToPosition;
    public GameObject[] mMonstersToSpawnIdle;
    public GameObject[] mMonstersToSpawnAbsoption;

    [HideInInspector]
    private int mMonsterIndex = -1;
    public float mMoveSpeed;

    public GameObject mSpawnedMonster;

    private Vector3 mVectorPath;

    private bool mHasBeenActivated = false;


    //==========================================================
    void Start()
    {
        mDoomTubeAnimator = gameObject.GetComponentInChildren<Animator>();

        var fixMeDoomTube = GameObject.FindGameObjectWithTag("teleporter_doom_tube_new");
        teleporterConfiguratorDoomTube = fixMeDoomTube.GetComponent<TeleporterConfiguratorDoomTube>();
        teleporterConfiguratorDoomTube.teleportIntoAbsorptionTank = this;
        // The letters end at the final move-to point, whichever monster is spawned.
        teleporterConfiguratorDoomTube.LettersEndPosition = mMonsterMoveToPosition[mMonsterMoveToPosition.Length - 1];
    }

    //==============================================================================================

	void Update ()
    {

	
	}
	

    public void Activate()
    {
        mHasBeenActivated = true;
        CheckToSpawnMonster();
    }

    public void CheckToSpawnMonster()
    {
        // Only one monster is in flight at a time. Calls made while the teleporter is busy are
        // dropped, not queued.
        if (teleporterConfiguratorDoomTube.teleportIsBusy || !mHasBeenActivated)
        {
            return;
        }

        SpawnMonster();
    }

	//==============================================================================================

    private void SpawnMonster()
    {
        mDoomTubeAnimator.SetTrigger("red_blinking");
        
        // The teleporter is marked busy before anything else, so a call that arrives during this
        // spawn is turned away.
        teleporterConfiguratorDoomTube.SetTeleporterBusy();
        mMonsterIndex++;
        // The index cycles through the idle prefabs: with three prefabs it goes 0, 1, 2, 0. The
        // spawn and move-to arrays are read at the same index, so each needs at least that many
        // entries.
        if (mMonsterIndex >= mMonstersToSpawnIdle.Length)
            mMonsterIndex = 0;

        // The clone has its Audio, colliders, scripts and rigid bodies removed below, leaving only
        // its animator and this coroutine to drive it.
        mSpawnedMonster = (GameObject)Instantiate(mMonstersToSpawnIdle[mMonsterIndex]);
        if (mSpawnedMonster.GetComponent<Audio>())
        {
            Destroy(mSpawnedMonster.GetComponent<Audio>());
        }

        mSpawnedMonster.transform.localPosition = mMonsterSpawnPosition[mMonsterIndex].transform.position;

        // destroy all colliders
        foreach (var c in mSpawnedMonster.GetComponents<Collider2D>())
        {
            Destroy(c);
        }

		// deactivate all scripts
		foreach (var script in mSpawnedMonster.GetComponents<MonoBehaviour>())
		{
			script.enabled = false;
		}

		// destroy rigid bodies
		foreach (var rb in mSpawnedMonster.GetComponents<Rigidbody2D>())
		{
			Destroy(rb);
		}

        mSpawnedMonster.GetComponentInChildren<Animator>().SetTrigger("special_idle");

        mVectorPath = mMonsterMoveToPosition[mMonsterIndex].transform.position - mMonsterSpawnPosition[mMonsterIndex].transform.position;

        StartCoroutine(MoveMonster());
    }

    private IEnumerator MoveMonster()
    {
        float timePassed = 0.0f;

        while (true)
        {
			timePassed += Time.deltaTime;
            // mMoveSpeed acts as the seconds needed to cover the whole path: with 2, the clone is
            // halfway after 1 second. The path's y is dropped, so the clone keeps the spawn
            // point's height.
            mSpawnedMonster.transform.localPosition = new Vector3(mVectorPath.x * timePassed / mMoveSpeed, 0, mVectorPath.z * timePassed / mMoveSpeed) + mMonsterSpawnPosition[mMonsterIndex].transform.position;

            yield return new WaitForEndOfFrame();

            // stop once the monster is close to its target position
            Vector3 distanceToGo = mMonsterMoveToPosition[mMonsterIndex].transform.position - mSpawnedMonster.transform.localPosition;
            // The loop ends once the clone is within 1 unit of its target.
            if (distanceToGo.magnitude < 1.0f)
            {
                break;
            }

        }


        // If there is an absorption prefab at this index, the idle clone is replaced by it.
        // Otherwise the idle clone is kept. Either way it stays hidden until StartAbsorption.
        if (mMonstersToSpawnAbsoption.Length > mMonsterIndex && mMonstersToSpawnAbsoption[mMonsterIndex] != null)
        {

            Destroy(mSpawnedMonster);
            mSpawnedMonster = null;

            mSpawnedMonster = (GameObject)Instantiate(mMonstersToSpawnAbsoption[mMonsterIndex]);
        }

        mSpawnedMonster.SetActive(false);
    }

    public void StartAbsorption()
    {
        mSpawnedMonster.SetActive(true);

        mSpawnedMonster.transform.position = gameObject.transform.position;
        // The clone is placed half a unit below the tank's own position.
        mSpawnedMonster.transform.position -= new Vector3(0.0f, 0.5f, 0.0f);

        mSpawnedMonster.GetComponentInChildren<Animator>().SetTrigger("absorption");
    }

    public void AbsorptionEnded()
    {
        // Clearing the busy flag lets the next CheckToSpawnMonster call spawn again.
        teleporterConfiguratorDoomTube.SetTeleporterNotBusy();
        Destroy(mSpawnedMonster);
        mSpawnedMonster = null;
    }
}
