using UnityEngine;

// Plays the cinematic of the boss showdown: its intro before the fight and its end after the fight
public class PlayShowdownCinematic : MonoBehaviour
{
    public Animator showdownAnimator;

    // camera zoom of the cinematic after the fight, for a 16:9 screen
    public float intimeZoom;
    public float intimeZoomTime;

    private float adjustedIntimeZoom;

    public void ExecuteBeforeFight()
    {
        StartCinematic();
        showdownAnimator.SetTrigger("before_fight");
    }

    public void FinishIntro()
    {
        showdownAnimator.SetTrigger("finish_intro");
    }

    // the same part of the scene is seen on any screen
    public void AdjustIntimeZoomToAspectRatio()
    {
        float aspectRatio = (float)Screen.width / Screen.height;
        adjustedIntimeZoom = intimeZoom * (16f / 9f) / aspectRatio;
    }

    public void ExecuteAfterFight()
    {
        StartCinematic();
        CameraFollow.GetInstance().ZoomToInTime(adjustedIntimeZoom, intimeZoomTime);
        showdownAnimator.SetTrigger("after_fight");
    }

    private void StartCinematic()
    {
        if (World.myHeroController)
        {
            World.myHeroController.BlockHorizontalMovement(true, true, true);
        }
        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().EnableCamera(0f);
        }
    }
}
