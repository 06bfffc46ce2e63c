/// <summary>
/// A way of moving a transform, stepped once a frame until its mission is completed.
/// </summary>
public interface IMove
{
	void Move();

	bool IsMissionCompleted { get; }
}
