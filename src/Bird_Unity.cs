/*
 * Pooled bird that flies horizontally through the middle band of the screen. On Die it sheds 2 to
 * 4 feathers and falls with a gravity mover. When that fall completes, it switches to Splash,
 * plays the splash on draw layer 1, and deactivates when the splash clip ends. FixedUpdate picks
 * the live or dead mover from State each step. In Splash, movement and edge checks stop, so only
 * the animation callback can end it.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class Bird_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>, IEnemy, IMove
{
	private IMove _liveMove;

	private IMove _deadMove;
	
	private IMove _myMove;

	private EnemyStateType _state;

	private Vector3 _direction;

	private PackedSprite _sprite;

	private float _spriteWidth;

	private float _spriteHeight;

	/// <summary>
	/// The original draw layer is saved the first time the bird splashes, and Activate restores it
	/// on later reuse.
	/// </summary>
	private int? _myLayer;
	
	void Start()
	{
	}

	void FixedUpdate()
	{
		if (IsActive)
		{
			switch (State)
			{
				case EnemyStateType.Live:
					_myMove = _liveMove;
					break;
				case EnemyStateType.Dead:
					_myMove = _deadMove;
					break;
			}
			if (State != EnemyStateType.Splash)
			{
				Move();
			}
			if (State != EnemyStateType.Splash && IsMissionCompleted)
			{
				if (State != EnemyStateType.Splash)
				{
					Deactivate();
				}
			}
		}
	}

	public ReusableObjectType Type
	{
		get { return ReusableObjectType.Bird; }
	}

	public void Move()
	{
		_myMove.Move();
	}

	public bool IsMissionCompleted
	{
		get
		{
			// This getter has a side effect: the first completion while Dead switches the state to
			// Splash.
			var missionCompleted = _myMove.IsMissionCompleted;
			if (missionCompleted && State == EnemyStateType.Dead)
			{
				GameManager.FX_WaterDrop.PlayFX();
				State = EnemyStateType.Splash;
				_sprite.PlayAnim("splash");
				if (!_myLayer.HasValue)
				{
					_myLayer = _sprite.drawLayer;
				}
				_sprite.SetDrawLayer(1);
			}
			return missionCompleted;
		}
	}

	public void Activate()
	{
		State = EnemyStateType.Live;
		IsActive = true;
		_direction = new Vector3(Mathf.Sign(Random.value - 0.5f), 0, 0);
		_liveMove = new HorizontalMove_Unity();
		(_liveMove as HorizontalMove_Unity).Refresh(transform, 60, _direction);
		_deadMove = new GravityMove_Unity();

		transform.localScale = new Vector3(_direction.x * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

		if (_sprite == null)
		{
			_sprite = GetComponent<PackedSprite>();
			_spriteWidth = _sprite.width;
			_spriteHeight = transform.localScale.y * _sprite.height;
			_sprite.SetAnimCompleteDelegate(AnimCompleteDelegate);
		}

		if (_myLayer.HasValue)
		{
			_sprite.SetDrawLayer(_myLayer.Value);
		}

		if (_direction.x > 0)
		{
			// The height is (ScreenHeight minus collider height) times a value from 0.2 to 0.54.
			// Example: ScreenHeight 480 and a collider 40 high give 88 to 237.6.
			transform.position = new Vector3((-GameManager.ScreenWidth - _spriteWidth) / 2, (GameManager.ScreenHeight - collider.bounds.size.y) * (0.2f + 0.34f * Random.value), 0);
		}
		else
		{
			transform.position = new Vector3((GameManager.ScreenWidth + _spriteWidth) / 2, (GameManager.ScreenHeight - collider.bounds.size.y) * (0.2f + 0.34f * Random.value), 0);
		}
		collider.enabled = true;
		_sprite.PlayAnim("idle");
	}
	
	public void Deactivate()
	{
		_sprite.StopAnim();
		transform.position = new Vector3(-GameManager.ScreenWidth, 0, 0);
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject(this);
		collider.enabled = false;
	}

	public bool IsActive { get; private set; }

	public void Die()
	{
		_sprite.PlayAnim("die");
		GameManager.FX_DieJaburu.PlayFX();
		// The integer Random.Range excludes its upper bound, so the bird sheds 2, 3 or 4 feathers.
		var feathers = Random.Range(2, 5);
		for (var i = 0 ; i < feathers ; ++i)
		{
			var feather = (JaburuFeather_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.JaburuFeather);
			feather.Reset(i, feathers, transform.position, GameManager.Frog._ySpeed);
			feather.Activate();
		}

		GameManager.HUD.SetComboPostition(transform.position);
		GameManager.Scores.KilledBird();
		State = EnemyStateType.Dead;
		(_deadMove as GravityMove_Unity).Refresh(transform, _direction * 60, GameManager.Lilypad.transform.position.y);
	}

	public EnemyStateType State
	{
		get { return _state; }
		private set { _state = value; }
	}

	private void AnimCompleteDelegate(SpriteBase sprite)
	{
		if (_sprite.GetCurAnim().name == "splash")
		{
			// The state check means a splash clip only deactivates the bird while it is in Splash.
			if (State == EnemyStateType.Splash)
			{
				Deactivate();
			}
		}
	}
}
