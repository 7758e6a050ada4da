/*
 * Carries the settings of one trigger object: which side it counts for, which reaction it selects,
 * and paired arrays of objects and positions. Other code reads these through the public fields and
 * the side and position queries.
 */
using UnityEngine;



public class MonsterReactionSwitch : MonoBehaviour
{
    public enum TriggerSide{
        left,
        Right,
        Irelevant
    }

    public TriggerSide triggerSide;

    public enum MonsterReaction
    {
        Stop,
        Flip,
        Doom_Jumpaway,
        Doom_MuseShield,
        Doom_Fall,
        Doom_Boss_Reactions,
        Doom_BreakWall_Reaction,
        Doom_Ram_Reaction,
        Doom_Agro_Reaction,
        Inkularity,
    }

    public MonsterReaction monsterReaction;

    public GameObject[] instantiationObjects;
    public Transform[] instantiationPositions;

    /// <summary>
    /// Cached once in Start, so TriggerPositionX returns 0 if called before Start and does not
    /// follow any later movement of the object.
    /// </summary>
    Vector3 triggerPosition;

    private void Start()
     {
        triggerPosition = this.transform.position;    
     }   
 
    public bool TriggerIsOnRight()
    {
        return triggerSide == TriggerSide.Right;
    }
  

    public bool TriggerIsOnLeft()
    {
        return triggerSide == TriggerSide.left;
    }

    public float TriggerPositionX()
    {
        return triggerPosition.x;
    }
}
