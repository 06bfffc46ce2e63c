/// <summary>
/// The hourglass time warp: normal, slowing down, slowed, speeding back up.
/// </summary>
public enum TimeWarpStateType
{
	Normal,
	Freezing,
	Frozen,
	UnFreezing
}
