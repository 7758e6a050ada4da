/*
 * Reports whether the hero or a letter is outside the area Intervall by testing its current
 * transform position with DoesNotContain.
 */
using UnityEngine;

public class LevelBoundaries : MonoBehaviour {
    public Intervall area;

    public bool IsOutside(HeroController heroController) {
        return this.area.DoesNotContain(heroController.thisTransform.position);
    }

    public bool IsOutside(LetterBehaviour letterBehaviour) {
        return this.area.DoesNotContain(letterBehaviour.thisTransform.position);
    }
}
