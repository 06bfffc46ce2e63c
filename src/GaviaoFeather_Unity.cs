/*
 * A pooled feather that flies outward after Reset places it and Activate starts it, then slows,
 * falls, spins and fades until it hands itself back to the object factory. Reset picks one of ten
 * directions 36 degrees apart, a speed and a size. Activate caches the sprite, makes it opaque and
 * draws a spin rate. Each physics step in FixedUpdate moves and turns it only while IsActive is
 * set.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class GaviaoFeather_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>
{
	private Vector3 _direction;
	private float _force;
	private float _rotate;
	private float _ySpeed;
	private PackedSprite _sprite;
	private float _alpha;

	#region MonoBehaviour Unity

	// Use this for initialization
	private void Start ()
	{
	}

	private void FixedUpdate ()
	{
		if (IsActive)
		{

			// Time-warped step length, used for the fall and the spin; the outward push below uses
			// plain deltaTime.
			float currentFrameTime = Time.deltaTime * GameManager.TimeWarp.Factor;
			
			_ySpeed += Constants.Gravity * Time.deltaTime / 20.0f;
			transform.position += _direction * _force * Time.deltaTime + new Vector3 (0, _ySpeed * currentFrameTime, 0);
			
			// Outward speed drops 10% per step, so a force of 100 falls below 30 after 12 steps
			// (100 × 0.9^12 ≈ 28).
			_force *= 0.9f;
			if (_force < 30.0f)
			{
				// From an alpha of 1, eight fading steps bring it to about 0.17, which is below
				// the 0.2 cut-off.
				_alpha *= 0.8f;
				_sprite.SetColor (new Color (1, 1, 1, _alpha));
			}
			
			if (_alpha < 0.2f)
			{
				Deactivate();
			}

			transform.Rotate(new Vector3(0, 0, _rotate * currentFrameTime));
		}

	}
	
	#endregion

	public void Reset(int i, Vector3 position, float force)
	{
		_alpha = 1;
		transform.position = position;
		// Speed is 80–100% of the absolute force, so a force of -200 gives 160 to 200.
		_force = Mathf.Abs(force) * (0.8f + 0.2f * UnityEngine.Random.value);
		// Each index is 36 degrees further round, so indexes 0 to 9 cover the full circle.
		float angle = i * 36 * Mathf.Deg2Rad;
		_direction = new Vector3 (Mathf.Cos (angle), Mathf.Sin (angle), 0).normalized;
		// eulerAngles takes degrees, so the tilt matches the flight direction.
		transform.eulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
		float scale = 0.4f + 0.2f * UnityEngine.Random.value;
		transform.localScale = new Vector3 (scale, scale, 1);
	}


	#region IReusableObject implementation

	public void Activate ()
	{
		if (_sprite == null)
		{
			_sprite = GetComponent<PackedSprite> ();
		}
		
		_sprite.SetColor (new Color (1, 1, 1, 1));
		IsActive = true;
		// Spin rate falls between -90 and 90 degrees per warped second.
		_rotate = (-0.5f + UnityEngine.Random.value) * 180;
		_ySpeed = 0;
	}

	public void Deactivate ()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject (this);
		// The feather is parked one screen width to the left of the origin while it waits in the
		// pool.
		transform.position = new Vector3 (-GameManager.ScreenWidth, 0, 0);
	}

	public ReusableObjectType Type {
		get {
			return ReusableObjectType.GaviaoFeather;
		}
	}

	public bool IsActive {
		get;
		private set;
	}

	#endregion

}
