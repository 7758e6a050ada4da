/*
 * Exposes two Inspector-assigned Transforms, masterLetter and triggerLetter, for other scripts to
 * read.
 */
using UnityEngine;

public class LetterChilds : MonoBehaviour {
    public Transform masterLetter;
    public Transform triggerLetter;
}
