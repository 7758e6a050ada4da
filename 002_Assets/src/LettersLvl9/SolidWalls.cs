using System.Collections.Generic;
using UnityEngine;

/* Press walls: the hero and the letters between them are pressed (PressWallsCheck),
   letters made solid by a word ("solid_wall" asset) hold them apart */
public class SolidWalls : MonoBehaviour
{
    public GameObject[] pressWalls;

    //Letters between the press walls
    public List<LetterBehaviour> letterBehaviourScripts = new List<LetterBehaviour>();

    Animator myAnimator;
    bool solid;

    void Start()
    {
        myClasses.AnimationManager.GetMainAnimator(transform, ref myAnimator);
        solid = false;
    }

    void OnTriggerEnter2D(Collider2D thisCollider)
    {
        PressWallsCheck pressWallsCheck = thisCollider.GetComponent<PressWallsCheck>();
        if (pressWallsCheck)
        {
            pressWallsCheck.transformIsInWallPress = true;
            pressWallsCheck.solidWallsScript = this;

            LetterBehaviour letterBehaviour = thisCollider.GetComponent<LetterBehaviour>();
            if (letterBehaviour && !letterBehaviourScripts.Contains(letterBehaviour))
            {
                pressWallsCheck.solidWordCrafted = solid;
                letterBehaviourScripts.Add(letterBehaviour);
            }
        }
    }

    void OnTriggerExit2D(Collider2D thisCollider)
    {
        PressWallsCheck pressWallsCheck = thisCollider.GetComponent<PressWallsCheck>();
        if (pressWallsCheck)
        {
            pressWallsCheck.transformIsInWallPress = false;
            pressWallsCheck.solidWordCrafted = false;
            letterBehaviourScripts.Remove(thisCollider.GetComponent<LetterBehaviour>());
        }
    }

    //Sent by Assets ("solid_wall") when the solid word is crafted or broken
    void Solid(bool condition)
    {
        solid = condition;
        foreach (LetterBehaviour letterBehaviour in letterBehaviourScripts)
        {
            if (letterBehaviour)
            {
                letterBehaviour.pressWallsCheckScript.solidWordCrafted = condition;
            }
        }
    }

    //The hero was pressed: the letters are no longer in the press
    public void ResetLetters()
    {
        foreach (LetterBehaviour letterBehaviour in letterBehaviourScripts)
        {
            if (letterBehaviour)
            {
                letterBehaviour.pressWallsCheckScript.transformIsInWallPress = false;
                letterBehaviour.pressWallsCheckScript.solidWordCrafted = false;
            }
        }
        letterBehaviourScripts.Clear();
        solid = false;
    }

    //The press walls are active again (Heavy reset): they press again
    public void ReactivatePressWalls()
    {
        solid = false;
        myAnimator.SetBool("activate", true);
    }
}
