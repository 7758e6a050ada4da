//Sting states of the fear's tail (FearTail.CurrentStingState) that the Fear reacts to
public class STING_STATE {
	public const int
		STING = FearTail.StingState.ATTACK,
		STRANGLE = FearTail.StingState.KILLING_HERO;
}
