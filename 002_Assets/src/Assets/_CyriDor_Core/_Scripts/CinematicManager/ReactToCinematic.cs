/// <summary>
/// Contract for types that supply their own handling in OnStartCinematic.
/// </summary>
interface ReactToCinematic
{
	void OnStartCinematic();
}
