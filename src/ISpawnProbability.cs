/// <summary>
/// The chance, rolled once a frame by the LevelManager, that a spawner brings in one more object.
/// </summary>
public interface ISpawnProbability
{
	float CalculateSpawnProbability();
}
