/*
 * A pooled feather that flies out from a point and then slows, falls, spins and fades away like
 * the other feathers, but is spread over the upper half-circle. Reset picks the feather's
 * direction from its place in a batch, along with a speed and a size. Activate caches the sprite,
 * makes it opaque and draws a spin rate. FixedUpdate moves it only while IsActive is set.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class JaburuFeather_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>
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
			// Only the fall and the spin use the time-warped step; the outward push uses plain
			// deltaTime.
			float currentFrameTime = Time.deltaTime * GameManager.TimeWarp.Factor;
			_ySpeed += Constants.Gravity * Time.deltaTime / 20.0f;
			transform.position += _direction * _force * Time.deltaTime + new Vector3 (0, _ySpeed * currentFrameTime, 0);
			
			_force *= 0.9f;
			if (_force < 30.0f)
			{
				// Each step after the feather slows below 30 keeps 80% of its alpha, so eight
				// steps take it from 1 to under 0.2.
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

	public void Reset(int i, int total, Vector3 position, float force)
	{
		_alpha = 1;
		transform.position = position;
		_force = Mathf.Abs(force) * (0.8f + 0.2f * UnityEngine.Random.value);
		// The feathers are spaced evenly between 0 and 180 degrees, with both ends left out: a
		// total of 3 gives 45, 90 and 135 degrees.
		float angle = (i + 1) * Mathf.PI / (total + 1);
		_direction = new Vector3 (Mathf.Cos (angle), Mathf.Sin (angle), 0).normalized;
		transform.eulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
		// The size range is 0.4 to 0.8, twice as wide as the Gaviao feather's.
		float scale = 0.4f + 0.4f * UnityEngine.Random.value;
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
		// Spin is between -90 and 90 degrees per warped second.
		_rotate = (-0.5f + UnityEngine.Random.value) * 180;
		_ySpeed = 0;
	}

	public void Deactivate ()
	{		
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject (this);
		transform.position = new Vector3 (-GameManager.ScreenWidth, 0, 0);
	}

	public ReusableObjectType Type {
		get {
			return ReusableObjectType.JaburuFeather;
		}
	}

	public bool IsActive {
		get;
		private set;
	}

	#endregion

}
