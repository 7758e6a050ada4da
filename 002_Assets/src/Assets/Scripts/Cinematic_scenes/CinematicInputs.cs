/*
 * While enableInputs is set, a jump press makes the animator jump, crossfades the music, shows the
 * cinematic overlay and turns inputs off.
 */
using UnityEngine;

public class CinematicInputs : MonoBehaviour {

	public bool enableInputs;

	public bool enableJump;
	bool jumpKeyPressed;

	public Animator myAnimator;

	void Update()
	{
		if(enableInputs)
		{
			if (MyInput.JumpKeyDown())
			{
				// The press is latched, so a jump made before enableJump turns true still fires
				// once it does.
				jumpKeyPressed = true;
			}

			if(jumpKeyPressed && enableJump)
			{
				PlayLeapOfFaithHeroFallMusic();
				myAnimator.SetTrigger("jump");
				// Turning inputs off makes the jump sequence run only once.
				enableInputs = false;
				CinematicOverlayCamera.GetInstance().EnableCamera(.5f);
			}
		}
	}

	void PlayLeapOfFaithHeroFallMusic()
	{
		Audio audio = GameObject.FindGameObjectWithTag ("base_music").GetComponent<Audio> ();
		audio.CrossFadeMusicClips (4, .5f);
		Menu.PlayMusicDeaf ();
	}
}
