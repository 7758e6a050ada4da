[System.Serializable]
public partial class ColorCorrectionControl : UnityEngine.MonoBehaviour 
{
	public ColorCorrectionCurves colorCorrectionCurves;

	public virtual void Start ()
	{
		// Start replaces any value assigned to this public field with the ColorCorrectionCurves on
		// the same GameObject, looked up by type name; if none exists, the field becomes null.
		colorCorrectionCurves = (ColorCorrectionCurves)GetComponent("ColorCorrectionCurves");
	}

	public virtual void ActivateColorCorrection ()
	{
		// Toggling enabled turns the effect on or off without removing the component.
		colorCorrectionCurves.enabled = true;
	}

	public virtual void DeactivateColorCorrection ()
	{
		colorCorrectionCurves.enabled = false;
	}

	public virtual void Main ()
	{
	}

}
