/*
 * Rewrites World's respawn data. It either uses each letter's current position plus the hero's
 * position as the start point, or a fixed list read from the children of
 * instantiationPositionsParent, whose last entry becomes the start point. It also sets and clears
 * WordScrambler.tearAnimationRunning.
 */
using UnityEngine;

public class ChangeInstantiationPositions : MonoBehaviour {

		World world;
		public bool getInstantiationPositions;

		public int positionsCount;
		public Transform instantiationPositionsParent;
		Vector3[]instantiationPositions;

		void Start()
		{
			world = GameObject.FindGameObjectWithTag("world").GetComponent<World>();

			if(getInstantiationPositions)
			{
				GetInstantiationPositions();
			}
		}

		void GetInstantiationPositions()
		{
			// The first positionsCount children are read in order, so the parent needs at least
			// that many.
			instantiationPositions = new Vector3[positionsCount];

			for(int i = 0; i < positionsCount; i++)
			{
				instantiationPositions[i] = instantiationPositionsParent.GetChild(i).position;
			}
		}

		bool IsLetter(GameObject myGameObject)
		{
			bool isLetter = false;

			if(myGameObject)
			{
				// The component converts to bool: true when the object carries LetterChilds.
				isLetter = myGameObject.GetComponent<LetterChilds>();
			}
			return isLetter;
		}

		void ChangeLetterSpawnPosition(int i, Vector3 newPosition)
		{
			LetterBehaviour letterToCahnge = world.spawnObjects[i].GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>();
			// Vector3.zero means "keep the letter where it currently is".
			if(newPosition == Vector3.zero)
			{
				newPosition = letterToCahnge.thisTransform.position;
			}

			letterToCahnge.ReSpawnPosition(newPosition);
			world.spawnPositions[i].position = newPosition;
		}

		void ChangeRespawnPositionsWithActual()
		{
			for(int i = 0; i < world.spawnObjects.Length; i++)
			{
				if(IsLetter(world.spawnObjects[i]))
				{
					ChangeLetterSpawnPosition(i, Vector3.zero);
				}
			}

			GameObject.FindGameObjectWithTag("start_point").transform.position = World.hero.transform.position;
		}

		void ChangeRespawnPositionsWithFixed()
		{
			// The last entry is kept for the start point. With 5 positions, spawn slots 0..3 get
			// entries 0..3 and the start point gets entry 4. There is no IsLetter check, so these
			// slots must hold letters.
			for(int i = 0; i < instantiationPositions.Length - 1; i++)
			{
				ChangeLetterSpawnPosition(i, instantiationPositions[i]);
			}

			GameObject.FindGameObjectWithTag("start_point").transform.position = instantiationPositions[instantiationPositions.Length - 1];
		}
		
		void TearAnimationRunning()
		{
			WordScrambler.tearAnimationRunning = true;
		}
		
		void TearAnimationIsOver()
		{
			WordScrambler.tearAnimationRunning = false;
		}
}
