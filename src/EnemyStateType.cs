/// <summary>
/// The life states of the creatures the frog meets.
/// </summary>
public enum EnemyStateType
{
	Live,
	Dead,
	Splash,
	Ignore
}
