/// <summary>
/// The game modes; Normal is the mode before any choice.
/// </summary>
public enum GameModeType
{
	Normal,
	Baby,
	Hard,
	Tutorial
}
