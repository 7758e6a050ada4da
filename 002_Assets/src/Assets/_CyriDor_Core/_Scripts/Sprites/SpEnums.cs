/// <summary>
/// Declares SpFlag, whose zero and default value is None, and SpPadStyle.
/// </summary>
public enum SpFlag
{
	None,
	JustCreated,
	MarkedForDestruction
}

public enum SpPadStyle
{
	Transparent,
	Clamp,
	Repeat
}
