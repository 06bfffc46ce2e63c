/*
 * Pooled alligator that enters from a random side at a random low height, moves horizontally, and
 * returns itself to the factory. It leaves when it passes the far edge, after its bite animation
 * ends, or on the Move after its die animation ends. PickLilypad stops all movement until the next
 * Activate.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class Alligator_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>, IEnemy, IMove
{
	private IMove _liveMove;
	private PackedSprite _sprite;
	private string _myAnim;
	private bool _deactiveteNextFrame;
	private bool _stopMove;

	void Start()
	{
	}

	void FixedUpdate()
	{
		if (IsActive)
		{
			Move();
			// A dead one may have been deactivated by Move and parked past the left edge.
			if (IsActive && IsMissionCompleted)
			{
				Deactivate();
			}
		}
	}

	public ReusableObjectType Type
	{
		get { return ReusableObjectType.Alligator; }
	}

	public void Move()
	{
		if (_stopMove) return;

		switch (State)
		{
			case EnemyStateType.Live:
				_liveMove.Move();
				break;
			case EnemyStateType.Dead:
				if (_deactiveteNextFrame)
				{
					Deactivate();
				}
				break;
		}
	}

	public bool IsMissionCompleted
	{
		get
		{
			// The facing comes from the sign of scale x, which Activate sets. Example: with
			// ScreenWidth 320 and sprite width 40, an alligator facing right is done once x > 200.
			if (transform.localScale.x > 0 && transform.position.x > GameManager.ScreenWidth / 2 + _sprite.width)
			{
				return true;
			}
			else if (transform.localScale.x < 0 && transform.position.x < -GameManager.ScreenWidth / 2 - _sprite.width)
			{
				return true;
			}
			return false;
		}
	}

	public void Activate()
	{
		collider.enabled = true;
		if (_sprite == null)
		{
			_sprite = GetComponent<PackedSprite>();
			_sprite.SetAnimCompleteDelegate(AnimCompleteDelegate);
		}
		// The instance is reused from the pool, so the death flag from its last life must be
		// cleared here.
		_deactiveteNextFrame = false;
		State = EnemyStateType.Live;
		IsActive = true;
		// The direction is +1 or -1. Mathf.Sign returns 1 for 0, so a roll of exactly 0.5 goes
		// right.
		var direction = new Vector3(Mathf.Sign(Random.value - 0.5f), 0, 0);
		
		_liveMove = new HorizontalMove_Unity();
		(_liveMove as HorizontalMove_Unity).Refresh(transform, 10, direction);

		transform.localScale = new Vector3(direction.x * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

		if (direction.x > 0)
		{
			// The alligator starts just off the left edge. Its height ranges from half the sprite
			// height up to ScreenHeight/5 above that.
			transform.position = new Vector3(-GameManager.ScreenWidth / 2 - collider.bounds.size.x / 2, _sprite.height / 2 + (GameManager.ScreenHeight / 5) * Random.value, 0);
		}
		else
		{
			transform.position = new Vector3(GameManager.ScreenWidth / 2 + collider.bounds.size.x / 2, _sprite.height / 2 + (GameManager.ScreenHeight / 5) * Random.value, 0);
		}
		PlayAnim("idle");
		_stopMove = false;
	}

	public void Deactivate()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject(this);
		// Parking at -ScreenWidth puts it well past the left edge, which is at -ScreenWidth/2.
		transform.position = new Vector3(-GameManager.ScreenWidth, 0, 0);
		collider.enabled = false;
	}

	public bool IsActive { get; private set; }

	public void Die()
	{
		GameManager.HUD.SetComboPostition(transform.position);
		State = EnemyStateType.Dead;
		PlayAnim("die");
	}

	public void PickLilypad()
	{
		PlayAnim("pick");
		_stopMove = true;
	}

	public void Bite()
	{
		PlayAnim("bite");
		GameManager.FX_AligatorBite.PlayFX();
		GameManager.Frog.Deactivate();
	}

	private void AnimCompleteDelegate(SpriteBase sprite)
	{
		if (_sprite.GetCurAnim().name == "bite")
		{
			GameManager.Frog.DieByAlligator();
			Deactivate();
		}
		else if (_sprite.GetCurAnim().name == "die")
		{
			// Deactivation is left to the next Move in the Dead state rather than done inside the
			// animation callback.
			_deactiveteNextFrame = true;
		}
	}

	public EnemyStateType State { get; private set; }

	private void PlayAnim(string anim)
	{
		// Repeating the current animation name is skipped, so calling this every frame does not
		// restart the clip.
		if (_myAnim != anim)
		{
			_sprite.PlayAnim(anim);
			_myAnim = anim;
		}
	}
}
