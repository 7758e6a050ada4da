/*
 * Spawns waves of four falling bombs around the hero, each wave with its own sound.
 * InstantiateBombMatrix schedules several waves as coroutines spaced by a delay.
 * InstantiateBombMatrixInSeconds adds an initial wait and has to be run through StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class BombController : MonoBehaviour
{
    public GameObject bombPrefab;

    private Transform myTransform;

    private Audio thisAudioScript;
    private int audioSourceIndex;

    void Start()
    {
        this.myTransform = this.transform;
        this.thisAudioScript = this.GetComponent<Audio>();
        this.audioSourceIndex = 0;
    }

    private void PlayBombAudio()
    {
        this.thisAudioScript.PlayAudio_Source_Audio(this.audioSourceIndex + "-0");
        this.thisAudioScript.ApplyRandomPitch(this.thisAudioScript.GetAudiosource(this.audioSourceIndex), false, 1f, false);
        // Alternates 0, 1, 0, ... so consecutive waves play on different audio sources.
        this.audioSourceIndex = (this.audioSourceIndex + 1) % 2;
    }

    void InstantiateBombs()
    {
        if (World.myHeroController)
        {
            PlayBombAudio();
            // Below phase 2, x starts at hero-13 and adds 10 each time, giving hero-3, +7, +17 and
            // +27. From phase 2 on, x starts at hero-17, giving hero-3, +11 and +25, and the
            // fourth bomb steps back 7 or 21 to hero+18 or hero+4.
            float bombInterval = World.GetMemorizedPhase() < 2 ? 10 : 14;
            Vector3 bombPosition = new Vector3(World.myHeroController.thisTransform.position.x - (bombInterval + 3), this.myTransform.position.y, 0);
            float yBombPos = bombPosition.y;
            for (int counter = 0; counter < 4; counter++)
            {
                if(World.GetMemorizedPhase() < 2 || (World.GetMemorizedPhase() > 1 && counter < 3)){
                    bombPosition.x = bombPosition.x + bombInterval;
                }
                else
                {
                    float[] random = new float[2];
                    random[0] = bombInterval * 0.5f;
                    random[1] = bombInterval * 1.5f;
                    bombPosition.x = bombPosition.x - random[UnityEngine.Random.Range(0, 2)];
                }
                // Each bomb's y is random within 1 unit of this controller's y.
                bombPosition.y = UnityEngine.Random.Range(yBombPos - 1, yBombPos + 1);
                GameObject bombSpawn = Instantiate(bombPrefab, bombPosition, bombPrefab.transform.rotation) as GameObject;
                World.destroyOnDeathAdditionalGameObjects.Add(bombSpawn);
                bombSpawn.GetComponentInChildren<SimpleMovement>().SetRandomVerticalSpeed(-30, -20);
            }
        }
    }

    IEnumerator InstantiateBombsInSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        InstantiateBombs();
    }

    /// <summary>
    /// Wave k starts after intervalDelay x k seconds, so a matrixCount of 3 with a 0.5 delay gives
    /// waves at 0, 0.5 and 1 s. A wave spawns nothing if World.myHeroController is unset when it
    /// fires.
    /// </summary>
    public void InstantiateBombMatrix(int matrixCount, float intervalDelay) {
        for(int counter = 0; counter < matrixCount; counter++)
        {
            StartCoroutine(InstantiateBombsInSeconds(intervalDelay * counter));
        }
    }
    public IEnumerator InstantiateBombMatrixInSeconds(float seconds, int matrixCount, float intervalDelay) {
        yield return new WaitForSeconds(seconds);
        InstantiateBombMatrix(matrixCount, intervalDelay);
    }
}
