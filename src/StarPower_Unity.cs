using FrozenFramework.ReusableObject;
using UnityEngine;

/// <summary>
/// A pooled sparkle placed at a random spot near a point that falls slowly and shrinks until it
/// returns itself to the factory. Its motion is not slowed by the time warp. Reset sets its
/// position, size, tilt and a still start. Activate only caches the sprite and switches on the
/// per-step update.
/// </summary>
public class StarPower_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>
{
	private float _ySpeed;
	private PackedSprite _sprite;


	#region MonoBehaviour Unity
	
	// Use this for initialization
	private void Start ()
	{
	}
	
	private void FixedUpdate ()
	{
		if (IsActive)
		{
			float currentFrameTime = Time.deltaTime;
			
			// Gravity acts at a tenth of full strength, using unwarped time.
			_ySpeed += Constants.Gravity * currentFrameTime / 10.0f;			
			transform.position += new Vector3 (0, _ySpeed * currentFrameTime, 0);
			
			// All three axes shrink 5% per step, so a scale of 1.0 drops below 0.3 after 24 steps
			// and one of 0.8 after 20.
			transform.localScale = transform.localScale * 0.95f;
			
			if (transform.localScale.x < 0.3f)
			{
				Deactivate();
			}
		}
	}
	#endregion

	public void Reset(Vector3 startPosition)
	{		
		// Offsets of up to ±10 units on x and y; z is kept.
		transform.position = new Vector3 (startPosition.x + (-0.5f + UnityEngine.Random.value) * 20, startPosition.y + (-0.5f + UnityEngine.Random.value) * 20, startPosition.z);
		float scale = 0.8f + 0.2f * UnityEngine.Random.value;
		transform.localScale = new Vector3 (scale, scale, 1);
		// Random.value × π converted to degrees gives a tilt of 0 to 180 degrees.
		transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.value * Mathf.PI * Mathf.Rad2Deg);
		_ySpeed = 0;
	}

	#region IReusableObject implementation

	public void Activate ()
	{		if (_sprite == null)
		{
			_sprite = GetComponent<PackedSprite> ();
		}
		
		IsActive = true;
	}

	public void Deactivate ()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject (this);
		transform.position = new Vector3 (-GameManager.ScreenWidth, 0, 0);
	}

	public ReusableObjectType Type {
		get {
			return ReusableObjectType.StarPower;
		}
	}

	public bool IsActive {
		get;
		private set;
	}
	#endregion

}
