using UnityEngine;

/// Holds the Infinity Room and its gates, so that escaping from it can deactivate them all.
public class InfinityRoomManager : MonoBehaviour {

	/// <summary>
	/// Unity serializes these public fields; nothing in this class assigns them.
	/// </summary>
	public Assets infinityRoom;
	public Assets[] gates;
}
