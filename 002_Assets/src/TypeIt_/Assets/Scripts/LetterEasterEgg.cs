/*
 * Manages an effect object attached to a letter. ParentToLetter parents the object to the letter
 * and records it. Later calls detach a trail, destroy particles, or turn on movement-driven
 * emission. LetterMovementEmision must follow ParentToLetter, because it collects the
 * ParticleEmitters under the recorded object and stores each one's starting horizontal world
 * velocity. While emission is on, Update starts the emitters when the letter's horizontal speed
 * exceeds 0.5 and stops them otherwise.
 */
using UnityEngine;

public class LetterEasterEgg : MonoBehaviour {
    public Letter letterScript;
    private Transform easterEggTransform;
    public bool emitWhenLetterMoves;
    private ParticleEmitter[] myParticleEmitters;
    /// <summary>
    /// Holds each emitter's horizontal world velocity at the time LetterMovementEmision ran, using
    /// the same index as myParticleEmitters.
    /// </summary>
    private float[] emitionHorizontalVelocity;

    private void Start() {
        easterEggTransform = null;
        emitWhenLetterMoves = false;
        myParticleEmitters = null;
        emitionHorizontalVelocity = null;
    }

    private void Update() {
        if(emitWhenLetterMoves) {
            EmitWhenLetterMoves();
        }
    }

    private void EmitWhenLetterMoves() {
        if(Mathf.Abs(letterScript.letterBehaviour.thisRigisbody2D.velocity.x) > 0.5f) {
            for(int i = 0; i < myParticleEmitters.Length; i++) {
                // Only emitters that were off are reconfigured, so the velocity is set once per
                // start rather than every frame.
                if(!myParticleEmitters[i].emit) {
                    myParticleEmitters[i].emit = true;
                    Vector3 currentWorldVelocity = myParticleEmitters[i].worldVelocity.normalized;
                    // The new x is the normalized x times minus the stored x, and y is restored.
                    // For a worldVelocity of (2, 1, 0) with a stored x of 2, this gives about
                    // (-1.79, 1, 0).
                    currentWorldVelocity.x *= -emitionHorizontalVelocity[i];
                    currentWorldVelocity.y = myParticleEmitters[i].worldVelocity.y;
                    myParticleEmitters[i].worldVelocity = currentWorldVelocity;
                }
            }
        }
        else {
            for(int i = 0; i < myParticleEmitters.Length; i++) {
                if(myParticleEmitters[i].emit) {
                    myParticleEmitters[i].emit = false;
                }
            }
        }
    }

    public void ParentToLetter(Transform theTransform, Vector2 positionCorrection) {
        easterEggTransform = theTransform;
        theTransform.parent = letterScript.thisTransform;
        // A zero correction places the object at the letter's origin.
        if(positionCorrection != Vector2.zero) {
            theTransform.localPosition = positionCorrection;
        }
        else {
            theTransform.localPosition = Vector2.zero;
        }
    }

    public void DestroyTrailRenderer() {
        // Sets autodestruct on the trail, unparents it so it stays where it is in the world while
        // the letter moves on, and clears the reference.
        if(easterEggTransform) {
            easterEggTransform.GetComponent<TrailRenderer>().autodestruct = true;
            easterEggTransform.parent = null;
            easterEggTransform = null;
        }
    }

    public void ResetActiveEasterEgg() {
        if(easterEggTransform) {
            if(easterEggTransform.GetComponent<TrailRenderer>()) {
                DestroyTrailRenderer();
            }
            if(emitWhenLetterMoves) {
                emitWhenLetterMoves = false;
            }
        }
    }

    public void DestroyParticlesIn(float seconds) {
        // Stops emission on every ParticleEmitter under this letter, then destroys the recorded
        // object after the delay. This needs ParentToLetter to have set easterEggTransform.
        ParticleEmitter[] particleEmitters = this.GetComponentsInChildren<ParticleEmitter>();
        for(int i = 0; i < particleEmitters.Length; i++) {
            particleEmitters[i].emit = false;
        }
        Destroy(easterEggTransform.gameObject, seconds);
        easterEggTransform = null;
    }

    public void LetterMovementEmision() {
        emitWhenLetterMoves = true;
        myParticleEmitters = easterEggTransform.GetComponentsInChildren<ParticleEmitter>();
        emitionHorizontalVelocity = new float[myParticleEmitters.Length];
        for(int i = 0; i < myParticleEmitters.Length; i++) {
            emitionHorizontalVelocity[i] = myParticleEmitters[i].worldVelocity.x;
        }
    }

    /// <summary>
    /// Clears the cached emitters and velocities and stops Update from reading them.
    /// </summary>
    public void ResetLetterMovementEmision() {
        emitWhenLetterMoves = false;
        myParticleEmitters = null;
        emitionHorizontalVelocity = null;
    }

    public void DeparentAllEasterEggs() {
        if(letterScript.thisTransform.childCount > 0) {
            // Collects the children before unparenting them, because unparenting inside the
            // GetChild loop would shift indices and skip children.
            Transform[] easterTransforms = new Transform[letterScript.thisTransform.childCount];
            for(int i = 0; i < easterTransforms.Length; i++){
                easterTransforms[i] = letterScript.thisTransform.GetChild(i);
            }
            for(int i = 0; i < easterTransforms.Length; i++) {
                easterTransforms[i].parent = null;
            }
        }
    }
}
