/*
 * Pooled eagle that follows a parabolic path from a random side. It changes flight frame by which
 * third of the screen it is in. On Die it sheds five feathers and falls with a gravity mover. It
 * then splashes on draw layer 1 and deactivates when the splash clip ends, with the same Live,
 * Dead and Splash handling as the bird.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class Eagle_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>, IEnemy, IMove
{
	private IMove _liveMove;
	private IMove _deadMove;
	private IMove _myMove;
	private Vector3 _direction;

	private PackedSprite _sprite;
	private string _myAnim;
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
		get { return ReusableObjectType.Eagle; }
	}

	public void Move()
	{
		_myMove.Move();

		if (State == EnemyStateType.Live)
		{
			if (_direction.x > 0)
			{
				// The thirds are split at ±ScreenWidth/6. Example: with ScreenWidth 360, an eagle
				// moving right plays fly0 for x < -60, fly1 up to 60, and fly2 beyond. The
				// left-moving branch mirrors this, so fly0 is always the entry third.
				if (transform.position.x < -(GameManager.ScreenWidth / 6))
				{
					PlayAnim("fly0");
				}
				else if (transform.position.x < (GameManager.ScreenWidth / 6))
				{
					PlayAnim("fly1");
				}
				else
				{
					PlayAnim("fly2");
				}
			}
			else
			{
				if (transform.position.x > (GameManager.ScreenWidth / 6))
				{
					PlayAnim("fly0");
				}
				else if (transform.position.x > -(GameManager.ScreenWidth / 6))
				{
					PlayAnim("fly1");
				}
				else
				{
					PlayAnim("fly2");
				}
			}
		}
	}

	public bool IsMissionCompleted
	{
		get
		{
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
		_liveMove = new ParableMove_Unity();
		(_liveMove as ParableMove_Unity).Refresh(transform, 20, _direction);
		_deadMove = new GravityMove_Unity();
		(_deadMove as GravityMove_Unity).Refresh(transform, _direction * 60, 0);

		transform.localScale = new Vector3(_direction.x * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

		collider.enabled = true;
		if (_sprite == null)
		{
			_sprite = GetComponent<PackedSprite>();
			_sprite.SetAnimCompleteDelegate(AnimCompleteDelegate);
		}

		// This restores the layer saved at the last splash, since the previous fall left the
		// pooled sprite on layer 1.
		if (_myLayer.HasValue)
		{
			_sprite.SetDrawLayer(_myLayer.Value);
		}

		PlayAnim("fly0");
	}

	private void PlayAnim(string anim)
	{
		// Only a changed name is played, so Move can call this every step without restarting the
		// clip.
		if (anim != _myAnim)
		{
			_myAnim = anim;
			_sprite.PlayAnim(anim);
		}
	}

	public void Deactivate()
	{
		transform.position = new Vector3(-GameManager.ScreenWidth, 0, 0);
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject(this);
		collider.enabled = false;
		_sprite.StopAnim();
	}

	public bool IsActive { get; private set; }

	public void Die()
	{
		PlayAnim("die");
		// The loop always spawns five feathers, each given its index i.
		for (var i = 0 ; i < 5 ; ++i)
		{
			var feather = (GaviaoFeather_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.GaviaoFeather);
			feather.Reset(i, transform.position, GameManager.Frog._ySpeed);
			feather.Activate();
		}
		GameManager.HUD.SetComboPostition(transform.position);
		GameManager.FX_DieEagle.PlayFX();
		(_deadMove as GravityMove_Unity).Refresh(transform, _direction * 60, GameManager.Lilypad.transform.position.y);
		GameManager.Scores.KilledEagle();
		State = EnemyStateType.Dead;
	}

	public EnemyStateType State { get; private set; }

	private void AnimCompleteDelegate(SpriteBase sprite)
	{
		// Unlike the bird, this does not check State; any completed splash clip deactivates the
		// eagle.
		if (_sprite.GetCurAnim().name == "splash")
		{
			Deactivate();
		}
	}
}
