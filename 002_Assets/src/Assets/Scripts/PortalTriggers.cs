using UnityEngine;
using System.Collections.Generic;

// The triggers of the Infinity Room's portals, switched on and off together by InfinityRoomTriggers
public class PortalTriggers : MonoBehaviour
{
    public List<GameObject> triggerList;
}
