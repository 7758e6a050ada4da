using UnityEngine;

/* On the animator of the press walls (SolidWalls): the heavy word makes the walls press heavily */
public class SolidWallsAnimationEvents : MonoBehaviour
{
    Animator myAnimator;

    void Start()
    {
        myAnimator = GetComponent<Animator>();
    }

    public void HeavyActivated(bool condition)
    {
        if (myAnimator.GetBool("heavy") != condition)
        {
            myAnimator.SetBool("heavy", condition);
        }
    }
}
