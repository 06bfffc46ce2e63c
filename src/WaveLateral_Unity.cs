using FrozenFramework.ReusableObject;
using UnityEngine;

/// <summary>
/// A pooled wave sprite that plays its "wave" animation while it slides each physics step. It
/// returns itself to the factory when that animation ends. Its direction depends on which way it
/// faces, read from the sign of its x scale.
/// </summary>
public class WaveLateral_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>
{
	private PackedSprite _sprite;

	#region MonoBehaviour Unity

	// Use this for initialization
	private void Start ()
	{
	}

	public void FixedUpdate ()
	{
		if (IsActive)
		{
			// The step is fixed per physics step and not time-warped: 0.5 units down and 0.5 units
			// against the facing, in local space.
			transform.Translate(new Vector3(-Mathf.Sign(transform.localScale.x), -1.0f, 0) * 0.5f) ;
		}
	}
	
	#endregion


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
		_sprite.PlayAnim("wave");
	}

	public void Deactivate ()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject (this);
		transform.position = new Vector3 (-GameManager.ScreenWidth, 0, 0);
	}

	public ReusableObjectType Type {
		get {
			return ReusableObjectType.WaveLateral;
		}
	}

	public bool IsActive {
		get;
		private set;
	}

	#endregion

	#region AnimCompleteDelegate

	private void AnimCompleteDelegate(SpriteBase sprite)
	{
		// Only the end of "wave" deactivates the object.
		if (_sprite.GetCurAnim().name == "wave")
		{
			Deactivate();
		}
	}

	#endregion
}
