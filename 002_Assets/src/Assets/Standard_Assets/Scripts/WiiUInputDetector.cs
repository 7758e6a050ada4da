/*
 * Exposes read-only flags for the Wii U buttons A, B, ZR, Plus and X through getter-only
 * properties over private bools that start false. Each button has down and pressed flags, except
 * X, which has only down, and ZR, which also has an up flag.
 */
using UnityEngine;

public class WiiUInputDetector : MonoBehaviour {

	private bool downButtonA = false;
	public bool DownButtonA {
		get { return downButtonA; }
	}

	private bool downButtonB = false;
	public bool DownButtonB {
		get { return downButtonB; }
	}

	private bool pressedButtonB = false;
	public bool PressedButtonB {
		get { return pressedButtonB; }
	}

	private bool pressedButtonA = false;
	public bool PressedButtonA {
		get { return pressedButtonA; }
	}

	private bool upButtonZR = false;
	public bool UpButtonZR {
		get { return upButtonZR; }
	}

	private bool downButtonZR = false;
	public bool DownButtonZR {
		get { return downButtonZR; }
	}

	private bool pressedButtonZR = false;
	public bool PressedButtonZR {
		get { return pressedButtonZR; }
	}

	private bool downButtonPlus = false;
	public bool DownButtonPlus {
		get { return downButtonPlus; }
	}

    private bool pressedButtonPlus = false;
    public bool PressedButtonPlus {
        get { return pressedButtonPlus; }
    }

    private bool downButtonX = false;
    public bool DownButtonX {
        get { return downButtonX; }
    }
}
