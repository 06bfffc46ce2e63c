using FrozenFramework.ReusableObject;
using UnityEngine;

/// <summary>
/// A pooled wave that grows, slides and fades on each physics step, and returns itself to the
/// factory once its width reaches 0.8. It is removed because of its size, not because an animation
/// ends. Activate resets the size and opacity and keeps the direction it faces.
/// </summary>
public class Wave_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>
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
			// Width and height each grow by 0.02 per step, so the size goes from 0.5 to 0.8 in
			// about 15 steps.
			transform.localScale += new Vector3(Mathf.Sign(transform.localScale.x) * 0.02f, 0.02f, 0);
			transform.Translate(new Vector3(-Mathf.Sign(transform.localScale.x), -1.0f, 0) * 0.5f) ;
			// Alpha keeps 90% per step, about 0.21 after 15 steps.
			_sprite.Color = new Color(_sprite.Color.r, _sprite.Color.g, _sprite.Color.b, _sprite.color.a * 0.9f);
			
			if (Mathf.Abs(transform.localScale.x) >= 0.8f)
			{
				Deactivate();
			}
		}
	}
	
	#endregion


	#region IReusableObject implementation

	public void Activate ()
	{
		if (_sprite == null)
		{
			_sprite = GetComponent<PackedSprite> ();
		}

		IsActive = true;
		_sprite.PlayAnim("wave");
		// The sign of the x scale is kept, so the wave still faces the same way after being
		// reused.
		transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x) * 0.5f, 0.5f , 1);
		_sprite.Color = new Color(_sprite.Color.r, _sprite.Color.g, _sprite.Color.b, 1);
	}

	public void Deactivate ()
	{
		IsActive = false;
		GameManager.ReusableObjectsFactory.DownReusableObject (this);
		transform.position = new Vector3 (-GameManager.ScreenWidth, 0, 0);
	}

	public ReusableObjectType Type {
		get {
			return ReusableObjectType.Wave;
		}
	}

	public bool IsActive {
		get;
		private set;
	}
	#endregion


}
