/*
 * Copies this trigger's blockMovement value onto a Player-tagged object that enters, writing to
 * its JustHead component if it has one and otherwise to its HeroController.
 */
using UnityEngine;

public class ControllTrigger : MonoBehaviour
{
    public bool blockMovement;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            if (collider.GetComponent<JustHead>())
            {
                JustHead jHead = collider.GetComponent<JustHead>();
                jHead.blockMovement = blockMovement;
            }
            else if (collider.GetComponent<HeroController>())
            {
                collider.GetComponent<HeroController>().blockMovent = blockMovement;
            }

        }
    }

}
