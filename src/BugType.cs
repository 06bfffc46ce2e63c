/// <summary>
/// The kinds of bug the frog's tongue catches.
/// </summary>
public enum BugType
{
	Firefly,
	Dragonfly
}
