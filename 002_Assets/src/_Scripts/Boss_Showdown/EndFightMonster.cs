/*
 * Plain data record with no behaviour: a GameObject bundled with a name, a flag, a teleporter
 * reference and an animation-events component.
 */
using UnityEngine;

public class EndFightMonster {

    public GameObject gameObject;
    public string name;
    public bool destroyThisSoon;
    public TeleporterFenrir destination;
    public SimpleAnimationEvents simpleAnimationEvents;
}
