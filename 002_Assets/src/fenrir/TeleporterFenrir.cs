/*
 * Handles Fenrir's teleporters: after a letter teleports, it is marked not to respawn and
 * destroyed, and the tube letter can take another letter's sprites or be coloured by word type.
 */
using UnityEngine;
using System.Resources;

public class TeleporterFenrir : Teleporter
{
	public GameObject tubeLetter;

	protected override void AfterTeleportation()
	{
		TeleporterConfiguratorFenrir teleporter = teleportWatcher as TeleporterConfiguratorFenrir;

		LetterBehaviour letterBehaviour = teleportLetter.GetComponent<LetterBehaviour> ();
		letterBehaviour.doNotRespawn = true;
		letterBehaviour.DestroyLetter (1.0f, "destroy", null, 0.0f);
	}

	public void SetTubeLetter(GameObject letterObject)
	{
		TeleporterConfiguratorFenrir teleporter = teleportWatcher as TeleporterConfiguratorFenrir;
		// teleportWatcher must be a TeleporterConfiguratorFenrir, because its fenrirFight performs
		// the sprite copy.
		teleporter.fenrirFight.CopyLetterSprites (letterObject, tubeLetter);
	}

	public void SetLetterColor(FenrirFight.WordType wordType)
	{
		// The parent is enabled only while the Animator parameters are set and is disabled again
		// afterwards. BAD and MONSTER map to colour index 0.5, GOLDEN maps to 1.0, and anything
		// else maps to 0 with activate off.
		this.tubeLetter.transform.parent.gameObject.SetActive (true);

		Animator anim = tubeLetter.GetComponent<Animator> ();

		switch (wordType) 
		{
		case FenrirFight.WordType.BAD:
		case FenrirFight.WordType.MONSTER:
			anim.SetBool ("activate",true);
			anim.SetFloat ("wc_color_index", 0.5f);
			break;
		case FenrirFight.WordType.GOLDEN:
			anim.SetBool ("activate",true);
			anim.SetFloat ("wc_color_index", 1.0f);
			break;
		default:
			anim.SetBool ("activate",false);
			anim.SetFloat ("wc_color_index", 0.0f);
			break;
		}

		this.tubeLetter.transform.parent.gameObject.SetActive (false);
	}
}
