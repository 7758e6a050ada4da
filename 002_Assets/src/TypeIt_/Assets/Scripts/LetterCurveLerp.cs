/*
 * Moves a letter along a polyline of points and then hands it over to physics. SetCurvePositions
 * must run before Start, because Start reads curvePositions. While lerpThroughCurve is set, each
 * frame advances along the current segment, and the speed grows while the letter is descending.
 * After the last segment the script enables the letter's colliders, pushes it down, and freezes it
 * once it falls past a fixed height. When the letter is not following the curve, the script moves
 * it to layer 9 once the hero is far enough away.
 */
using UnityEngine;

public class LetterCurveLerp : MonoBehaviour {
    private Transform thisTransform;
    private LetterBehaviour myLetterBehaviour;

    private Vector2[] curvePositions;

    private float lerpSpeed;
    private float distanceToNextPosition;
    /// <summary>
    /// Index of the point where the current segment starts; the segment ends at the next point.
    /// </summary>
    private int actualStartPoint;

    public bool lerpThroughCurve;
    private Vector3 startLerpPosition;
    private Vector3 endLerpPosition;
    private float lerpIndex;

    private float lastVerticalPosition;

    private HeroController myHeroController;

    private bool checkGrounding;
    private float letterTeleportVerticalPosition;

    void Start() {
        thisTransform = this.transform;
        myLetterBehaviour = this.GetComponent<LetterBehaviour>();

        myHeroController = FindObjectOfType<HeroController>();

        actualStartPoint = 0;
        // With fewer than two points there is no segment, and LerpTroughCurve does nothing.
        if(curvePositions.Length > 1) {
            SetLerpPositions(actualStartPoint);
            SetDistancetoNextPosition();
        }

        lerpIndex = 0.0f;
        lerpSpeed = 35.0f;

        // -200 marks that no previous height has been recorded, so the first frame does not add
        // speed.
        lastVerticalPosition = -200f;
        checkGrounding = false;
        letterTeleportVerticalPosition = -20.84f;
    }

    void Update() {
        if(lerpThroughCurve) {
            LerpTroughCurve();
        }
        else {
            SetCollisionWithHero();
        }
        if(checkGrounding) {
            DeactivateBehavioursOnGround();
        }
    }

    private void DeactivateBehavioursOnGround() {
        // When the letter falls below letterTeleportVerticalPosition, it is snapped to exactly
        // that height and made kinematic with no gravity. The check then stops.
        if(thisTransform.position.y < letterTeleportVerticalPosition) {
            myLetterBehaviour.ignoreAllUpdates = true;
            checkGrounding = false;
            myLetterBehaviour.MakeKinematic();
            myLetterBehaviour.thisRigisbody2D.gravityScale = 0f;
            thisTransform.position = new Vector3(thisTransform.position.x, letterTeleportVerticalPosition, thisTransform.position.z);
        }
    }

    public void SetCurvePositions(Vector2[] positions) {
        curvePositions = positions;
    }

    private void SetLerpPositions(int actualStartIndex) {
        startLerpPosition = curvePositions[actualStartIndex];
        endLerpPosition = curvePositions[actualStartIndex + 1];
    }

    private void SetDistancetoNextPosition() {
        distanceToNextPosition = Vector2.Distance(startLerpPosition, endLerpPosition);
    }

    private void LerpTroughCurve() {
        if(curvePositions.Length > 1) {
            if(lastVerticalPosition != -200f) {
                // Speed grows by 50 units per second on every frame in which the letter moved
                // down, so downhill stretches accelerate.
                if(lastVerticalPosition > thisTransform.position.y) {
                    lerpSpeed += 50f * Time.deltaTime;
                }
            }
            // The fraction advances by distance travelled divided by segment length, so speed is
            // in world units per second whatever the segment length. With speed 35, a 7-unit
            // segment and a 0.02 s frame, it advances by 0.1. Clamping to 1 puts the letter
            // exactly on the end point, which the check below needs.
            lerpIndex = Mathf.Clamp(lerpIndex + (lerpSpeed * Time.deltaTime) / distanceToNextPosition, 0f, 1f);
            thisTransform.position = Vector3.Lerp(startLerpPosition, endLerpPosition, lerpIndex);
            lastVerticalPosition = thisTransform.position.y;
            if(thisTransform.position == endLerpPosition) {
                // The last segment runs from index Length-2 to Length-1, so the letter advances
                // only while a later segment remains.
                if(actualStartPoint < curvePositions.Length - 2) {
                    actualStartPoint++;
                    SetLerpPositions(actualStartPoint);
                    SetDistancetoNextPosition();
                    lerpIndex = 0f;
                }
                else {
                    // Ends the curve: physics takes over with a downward velocity of 15, and the
                    // ground check begins.
                    lerpThroughCurve = false;
                    checkGrounding = true;
                    myLetterBehaviour.enableColliders = true;
                    myLetterBehaviour.thisRigisbody2D.velocity = new Vector3(0f, -15f, 0f);
                }
            }
        }
    }

    private void SetCollisionWithHero() {
        // Moves the letter to layer 9 once the hero is more than 1.4 units away horizontally or
        // more than 1.5 units above it. Nothing here moves it back.
        int immuneLayer = 9;
        if(this.gameObject.layer != immuneLayer) {
            if(myHeroController) {
                if(Mathf.Abs(myHeroController.thisTransform.position.x - thisTransform.position.x) > 1.4f ||
                    myHeroController.thisTransform.position.y - thisTransform.position.y > 1.5f) {
                    this.gameObject.layer = immuneLayer;
                }
            }
        }
    }
}
