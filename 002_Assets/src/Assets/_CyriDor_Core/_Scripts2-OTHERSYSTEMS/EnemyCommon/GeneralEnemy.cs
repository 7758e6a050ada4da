/*
 * Declares an interface of six void callbacks, one taking a FenrirFight, plus a bool JumpedAway
 * query.
 */
using UnityEngine;



public interface EndFightMonsterInterface
{
	void OnSpawned(FenrirFight fenrirFight);
	void OnTeleporting();
	void GoToTeleporter(Transform newTargetTransform);
	void TeleportingStarted();
	void ActivateLeverColliders();
	void JumpAwayNotAllowed();

	bool JumpedAway();
}
