/*
 * Drives one door of a press machine: while doorIndex is within inputName, ChangeDoorLetters shows
 * that animator layer and fetches its letter; otherwise it hides the layer.
 */
using UnityEngine;

public class PressMachineTrigger : MonoBehaviour
{
    public Animator animator;
    public PressMachine pressMachine;
    public int doorIndex = 0;

    void ResetOpenCloseBools(){
        animator.SetBool("open_close", false);
    }
    void ChangeDoorLetters(){
        if(doorIndex < pressMachine.inputName.Length){
            animator.SetLayerWeight(doorIndex, 1f);
            pressMachine.GetPressLetter(doorIndex);
        }else{
            animator.SetLayerWeight(doorIndex, 0f);
        }
    }
}
