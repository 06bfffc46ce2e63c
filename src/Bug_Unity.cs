/*
 * Pooled bug, either a dragonfly or a firefly at even odds, that flies from a random side edge.
 * The tongue catches it through Got, which parents it to the tongue transform; while it is on the
 * tongue, Move pins it to the tongue's origin. Eat counts the catch, unparents and parks the bug,
 * and sets WasEat, so the next FixedUpdate deactivates it.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class Bug_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>, IEnemy, IMove
{
	private IMove _liveMove;
	
	private Tongue _tongue;
	
	public bool IsOnTongue { get; private set; }

	public bool WasEat { get; private set; }

	private PackedSprite _packedSprite;

	public EnemyStateType State { get; private set; }

	public BugType BugType { get; private set; }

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
		get { return ReusableObjectType.Bug; }
	}

	public void Move()
	{
		if (!IsOnTongue)
		{
			_liveMove.Move();
		}
		else
		{
			// A zero local position keeps the bug at the tongue transform's origin while it is
			// parented.
			transform.localPosition = Vector3.zero;
		}
	}

	public void Activate()
	{
		collider.enabled = true;
		_tongue = GameManager.FrogTongue;
		IsActive = true;
		WasEat = false;
		if (_packedSprite == null)
		{
			_packedSprite = GetComponent<PackedSprite>();
		}
		if (Random.value < 0.5)
		{
			_packedSprite.PlayAnim("dragonfly");
			BugType = BugType.Dragonfly;
		}
		else
		{
			_packedSprite.PlayAnim("firefly");
			BugType = BugType.Firefly;
		}
		var direction = new Vector3(Mathf.Sign(Random.value - 0.5f), 0, 0);
		transform.localScale = new Vector3(direction.x * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

		if (direction.x > 0)
		{
			// The height is ScreenHeight times a value from 0.2 to 0.9. Example: ScreenHeight 480
			// gives 96 to 432.
			transform.position = new Vector3(-GameManager.ScreenWidth / 2 - _packedSprite.width, GameManager.ScreenHeight * (0.2f + 0.7f * Random.value), 0);
		}
		else
		{
			transform.position = new Vector3(GameManager.ScreenWidth / 2 + _packedSprite.width, GameManager.ScreenHeight * (0.2f + 0.7f * Random.value), 0);
		}
		
		// The mover is built after BugType is chosen so it can follow that type, with velocity
		// direction*20.
		_liveMove = new BugMove_Unity(BugType);
		(_liveMove as BugMove_Unity).Refresh(transform, direction * 20);
	}

	public bool IsMissionCompleted
	{
		get
		{
			if (WasEat)
			{
				return true;
			}
			return _liveMove.IsMissionCompleted;
		}
	}

	public void Deactivate()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject(this);
		transform.position = new Vector3(-GameManager.ScreenWidth, 0, 0);
		collider.enabled = false;
		_packedSprite.StopAnim();
	}

	public bool IsActive { get; private set; }

	public void Eat()
	{
		GameManager.HUD.SetComboPostition(transform.position);
		WasEat = true;
		GameManager.BugCaught();
		// The bug is unparented before it is moved, so the park position is not applied relative
		// to the tongue.
		transform.parent = null;
		transform.position = new Vector3(-GameManager.ScreenWidth, 0, 0);
		IsOnTongue = false;
	}

	public void Got(Transform tongue)
	{
		// _tongue is set in Activate, so Got does nothing on a bug that was never activated.
		if (_tongue == null) return;
		// Only the tongue's target bug is accepted, and only while the tongue holds no bug, so at
		// most one bug rides it at a time.
		if (!IsOnTongue && !_tongue.HasGotABug && _tongue.TargetBug == transform)
		{
			transform.parent = tongue;
			_tongue.GotABug();
			IsOnTongue = true;
		}
	}
}
