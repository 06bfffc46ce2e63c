/// <summary>
/// A creature the frog meets, with its life state.
/// </summary>
public interface IEnemy
{
	EnemyStateType State { get; }
}
