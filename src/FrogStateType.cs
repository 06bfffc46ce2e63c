/// <summary>
/// The frog's states.
/// </summary>
public enum FrogStateType
{
	Normal,
	LostLife,
	Invencible,
	GoingToAlligator,
	Splash,
	GameOver
}
