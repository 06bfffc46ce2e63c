using FrozenFramework.ReusableObject;
using UnityEngine;

/// <summary>
/// A pooled water droplet with two motions: Drop falls straight from rest, and Splash is thrown
/// upward and then falls. Each Reset overload selects one of the two. When either motion passes its
/// end height, the droplet switches to the "wave" animation and stops moving. It returns to the
/// factory when that animation finishes. Its motion follows the time warp.
/// </summary>
public class WaterParticle_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>
{
	private enum WaterParticleState
	{
		Drop,
		Splash,
		Wave
	}
	
	private WaterParticleState State { get; set; }
	
	private Vector3 _endPosition;
	private PackedSprite _sprite;
	private float _xSpeed;
	private float _ySpeed;


	#region MonoBehaviour Unity

	// Use this for initialization
	private void Start ()
	{		
	}
	
	private void FixedUpdate ()
	{
		if (IsActive)
		{
			float frameTime = Time.deltaTime * GameManager.TimeWarp.Factor;
			switch (State)
			{
			case WaterParticleState.Drop:
				_ySpeed += Constants.Gravity * frameTime;			
				transform.position += new Vector3 (0, _ySpeed * frameTime, 0);
				
				// Only the y of the end position is checked.
				if (transform.position.y < _endPosition.y)
				{
					_sprite.PlayAnim("wave");
					State = WaterParticleState.Wave;
				}
				break;
			case WaterParticleState.Splash:
				_ySpeed += Constants.Gravity * frameTime;					
				transform.position += new Vector3 (_xSpeed * frameTime, _ySpeed * frameTime, 0);
				
				// Requiring downward speed lets a droplet launched below its end height rise past
				// it without stopping early.
				if (transform.position.y < _endPosition.y && _ySpeed < 0)
				{
					_sprite.PlayAnim("wave");
					State = WaterParticleState.Wave;
				}
				break;
			}
		}
	}
	
	#endregion

	public void Reset(Vector3 startPosition, Vector3 endPosition)
	{
		// The x position is moved by up to ±10 units; y starts exactly at the start point.
		transform.position = new Vector3(startPosition.x + (-0.5f + UnityEngine.Random.value) * 20, startPosition.y, startPosition.z);
		_endPosition = endPosition;
		
		_ySpeed = 0;		
		float scale = 0.1f + 0.3f * UnityEngine.Random.value;
		transform.localScale = new Vector3 (scale, scale, 1);
		
		State = WaterParticleState.Drop;
	}


	public void Reset(Vector3 startPosition, float endY, float force)
	{
		transform.position = new Vector3(startPosition.x + (-0.5f + UnityEngine.Random.value) * 20, startPosition.y, startPosition.z);
		// Only y is used, with up to ±10 units of random offset from endY.
		_endPosition = new Vector3(0, endY + (-0.5f + UnityEngine.Random.value) * 20, 0);
		
		float scale = 0.2f + 0.3f * UnityEngine.Random.value;
		transform.localScale = new Vector3 (scale, scale, 1);
		
		State = WaterParticleState.Splash;
		
		// The droplet keeps 90% of the absolute force.
		force = Mathf.Abs(force) * 0.9f;
		// The launch angle is 90 degrees plus or minus 22.5 degrees. The vertical part is then
		// scaled by 0.6–1.0, so a force of 100 thrown straight up gives a y speed of 54–90 and an
		// x speed of 0.
		float angle = Constants.DegreesToRadians(90.0f) + (-0.5f + UnityEngine.Random.value) * Mathf.PI / 4;
		_ySpeed = force * Mathf.Sin(angle) * (0.6f + 0.4f * UnityEngine.Random.value);
		_xSpeed = force * Mathf.Cos(angle);
	}
	#region IReusableObject implementation

	public void Activate ()
	{
		if (_sprite == null)
		{
			_sprite = GetComponent<PackedSprite> ();
			// The animation callback is set together with the sprite cache, so only on the first
			// activation.
			_sprite.SetAnimCompleteDelegate(AnimCompleteDelegate);
		}

		IsActive = true;
		_sprite.PlayAnim("idle");
	}

	public void Deactivate ()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject (this);
		transform.position = new Vector3 (-GameManager.ScreenWidth, 0, 0);
	}

	public ReusableObjectType Type {
		get {
			return ReusableObjectType.WaterParticle;
		}
	}

	public bool IsActive {
		get;
		private set;
	}
	#endregion


	private void AnimCompleteDelegate(SpriteBase sprite)
	{
		// Only the end of "wave" ends the droplet; the end of "idle" is ignored.
		if (_sprite.GetCurAnim().name == "wave")
		{
			Deactivate();
		}
	}

}
