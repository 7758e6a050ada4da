using UnityEngine;

// A machine that presses the letters of a name: each of its doors (PressMachineTrigger) gives out one letter
public class PressMachine : MonoBehaviour
{
    public string inputName;
    public Transform[] letterPositions;

    public void GetPressLetter(int doorIndex)
    {
        GameObject newLetter = Instantiate(World.letterPrefabs[inputName[doorIndex].ToString()], letterPositions[doorIndex].position, Quaternion.identity) as GameObject;
        World.destroyOnDeathAdditionalGameObjects.Add(newLetter);
    }
}
