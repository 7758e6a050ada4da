/*
 * Spawns Particle Playground presets at given points and sets particle sorting layers, forcing
 * particles to a fixed depth of z = -30.
 */
using UnityEngine;
using System.Collections;
using ParticlePlayground;

namespace myClasses
{
	public class ParticleManager : MonoBehaviour
	{
        public static Vector3 ParticlesPosition(Vector3 basePosition)
        {
            //adjusts the particle position to the correct zIndex
            basePosition.z = -30;
            // Vector3 is a struct, so only the local copy changes and the caller's vector keeps
            // its z.
            return basePosition;
        }
        public static void InstatiatePGParticles(string[] particleNames, Vector3[] positions, string sortingLayer, int sortingOrder)
        {
            //sortingOrder - starting sortingOrder
            //particleNames - names of the (PG)particles we want to instantiate
            //positions - there instances
            foreach(Vector3 p in positions)
            {
                for(int i = 0; i < particleNames.Length; i++)
                {
                    PlaygroundParticlesC particleObject = PlaygroundC.InstantiatePreset(particleNames[i]);
                    particleObject.transform.position = ParticlesPosition(p);
                    particleObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayer;
                    // Order rises with the preset's index and restarts at sortingOrder for each
                    // position; two presets at three positions with sortingOrder 10 give six
                    // instances, each pair at orders 10 and 11.
                    particleObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder + i;
                }
            }
        }
        /// <summary>
        /// Does nothing until started with StartCoroutine.
        /// </summary>
        public static IEnumerator ChangeParticleSystemLayer(Renderer renderer, string layerName, int layerOrder, float waitTime)
        {
            //Wait for {waitTime} and change sortorder
            yield return new WaitForSeconds(waitTime);
            renderer.sortingLayerName = layerName;
            renderer.sortingOrder = layerOrder;
        }
	}
}
