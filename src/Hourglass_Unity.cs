/*
 * Pooled hourglass pickup that starts at a random side edge and drifts with a bubble mover. If the
 * frog touches it, time is frozen through TimeWarp, the pickup is counted in Scores, and the
 * hourglass returns to the pool. Otherwise it deactivates when the bubble mover reports done.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class Hourglass_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>, IEnemy, IMove
{
	private IMove _bubbleMove;

	void Start()
	{
	}

	void FixedUpdate()
	{
		if (IsActive)
		{
			Move();
			if (IsMissionCompleted)
			{
				Deactivate();
			}
		}
	}

	public ReusableObjectType Type
	{
		get { return ReusableObjectType.Hourglass; }
	}

	public void Move()
	{
		_bubbleMove.Move();
	}

	public bool IsMissionCompleted
	{
		get { return _bubbleMove.IsMissionCompleted; }
	}

	public void Activate()
	{
		IsActive = true;
		var direction = new Vector3(Mathf.Sign(Random.value - 0.5f), 0, 0);
		if (direction.x > 0)
		{
			// It spawns exactly on the edge at x = ±ScreenWidth/2, at any height from 0 to
			// ScreenHeight.
			transform.position = new Vector3(-GameManager.ScreenWidth / 2, GameManager.ScreenHeight * Random.value, 0);
		}
		else
		{
			transform.position = new Vector3(GameManager.ScreenWidth / 2, GameManager.ScreenHeight * Random.value, 0);
		}
		
		_bubbleMove = new BubbleMove_Unity();
		(_bubbleMove as BubbleMove_Unity).Refresh(transform, 5);
		collider.enabled = true;
	}

	public void Deactivate()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject(this);
		transform.position = new Vector3(-GameManager.ScreenWidth, 0, 0);
		collider.enabled = false;
	}

	public bool IsActive { get; private set; }

	public EnemyStateType State { get; private set; }

	public void OnTriggerEnter(Collider otherCollider)
	{
		if (otherCollider.tag == "Frog")
		{
			// Freeze and the score update run before Deactivate parks the collider, so one touch
			// counts once.
			GameManager.TimeWarp.Freeze();
			GameManager.Scores.GotTimeWarp();
			Deactivate();
		}
	}
}
