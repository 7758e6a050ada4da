/*
 * Plays one fixed audio entry, only when teleporterIndex is 0.
 */
using UnityEngine;


public class Audio_Teleporter : Audio {
				
	public int		teleporterIndex;

	void PlayTeleportingAudio ( ){
		if (teleporterIndex == 0) {
			PlayAudio_Source_Audio("0-0");
		}
	}

}
