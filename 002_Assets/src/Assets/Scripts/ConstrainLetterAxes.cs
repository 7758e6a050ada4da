/*
 * When a letter enters this trigger, it gets a horizontal constraint set up, stops being checked
 * for visibility, and has its colliders replaced by a single box collider.
 */
using UnityEngine;

public class ConstrainLetterAxes : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D myColiider)
    {
        LetterBehaviour myLetterbehaviour = myColiider.GetComponent<LetterBehaviour>();
        ConstrainAxes(myLetterbehaviour);
        SwitchToOneBoxCollider(myLetterbehaviour);
        myLetterbehaviour.doNotCheckLetterIsInView = true;
    }

    void ConstrainAxes(LetterBehaviour myLetterbehaviour)
    {
        myLetterbehaviour.SetupHorizontalConstrain();

    }

    void SwitchToOneBoxCollider(LetterBehaviour myLetterbehaviour)
    {
        // The flag makes the swap happen only once per letter, even if it enters again.
        if (!myLetterbehaviour.switchedToOneCollider)
        {
            myLetterbehaviour.switchedToOneCollider = true;

            for (int i = 0; i < myLetterbehaviour.allColliders.Length; i++)
            {
                Destroy(myLetterbehaviour.allColliders[i]);
            }

            BoxCollider2D newCollider = myLetterbehaviour.gameObject.AddComponent<BoxCollider2D>();
            // The box takes the size and offset recorded in the letter's script, and the array is
            // rebuilt so it lists only the new collider.
            Vector2 newSize = myLetterbehaviour.letterScript.originalTriggerSize;
            newCollider.size = newSize;
            newCollider.offset = myLetterbehaviour.letterScript.originalTriggerOffset;

            myLetterbehaviour.allColliders = new Collider2D[1];
            myLetterbehaviour.allColliders[0] = newCollider;
        }



    }

}
