/// <summary>
/// How the lily pad is steered; Touch is the control before any choice.
/// </summary>
public enum ControlType
{
	Touch,
	Tilt
}
