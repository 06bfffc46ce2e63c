/*
 * Moves a tongue bone toward a chosen bug and then back to the frog. UseTongue starts the reach
 * and sets both IsUsingTongue and _useTongue. GotABug switches from reaching to pulling back by
 * clearing _useTongue and setting HasGotABug. Once the bone is home, ResetTongue eats the bug and
 * frees the tongue. Box001 is shown only while the tongue is out.
 */
using UnityEngine;

public class Tongue : MonoBehaviour {
	
	public Transform _tongueBone;
	private Transform _frogAttachPoint;
	private const float TongueVelocity = 500.0f;
	private bool _useTongue = false;
	private GameObject _box001;

	public bool IsUsingTongue {
		get;
		private set;
	}
	
	public bool HasGotABug {
		get;
		private set;
	}
	
	public Transform TargetBug {
		get;
		private set;
	}
	
	public bool CanGetNewBug {
		get {
			// A new bug may be taken only when no reach or pull is in progress and the frog still
			// has lives.
			return !_useTongue && !HasGotABug && !IsUsingTongue && GameManager.FrogLives > 0;
		}
	}
	
	// Use this for initialization
	private void Start () {
		_frogAttachPoint = this.transform;
		// The bone found by name here replaces whatever was assigned to the public field.
		_tongueBone = GameObject.Find("Bone004").transform;
		_box001 = GameObject.Find("Box001");
		_box001.active = false;
	}
	
	// Update is called once per frame
	private void Update () {	
		
		Vector3 targetPosition;
		
		if (GameManager.Frog == null || !GameManager.Frog.IsActive)
		{
			return;
		}
		
		// The bone moves 500 units per second, about 8.3 units a frame at 60 fps; when a step
		// would overshoot or is no longer than 0.1, the bone snaps to the bug instead. Got is then
		// called on every frame until GotABug clears _useTongue.
		if (_useTongue) {
			
			// Get the positions
			targetPosition = TargetBug.position;
			
			// Calculate the direction
			Vector3 direction = Vector3.Normalize(targetPosition - _tongueBone.position) * TongueVelocity * Time.deltaTime;
			
			// Move the bone
			if (Vector3.Magnitude(direction) > 0.1f && Vector3.Magnitude(direction) < Vector3.Magnitude(targetPosition - _tongueBone.position)) {
				_tongueBone.position += direction;
			}
			else {
				_tongueBone.position = targetPosition;
				TargetBug.GetComponent<Bug_Unity>().Got(_tongueBone.transform);
			}
		}
		else if (HasGotABug) {
			// The pull-back uses the same stepping and snapping, aimed at the object this
			// component sits on.
			targetPosition = _frogAttachPoint.position;
			
			// Calculate the direction
			Vector3 direction = Vector3.Normalize(targetPosition - _tongueBone.position) * TongueVelocity * Time.deltaTime;
			
			// Move the bone
			if (Vector3.Magnitude(direction) > 0.1f && Vector3.Magnitude(direction) < Vector3.Magnitude(targetPosition - _tongueBone.position)) {
				_tongueBone.position += direction;
			}
			else{
				_tongueBone.position = targetPosition;
				ResetTongue();
			}
		}
	}
	
	
	public void GotABug() {
		// Only the first call makes a change, so repeated calls during the pull-back are ignored.
		if (!HasGotABug) {
			
			// Stop sending the tongue out
			_useTongue = false;
			
			// We got a bug
			HasGotABug = true;
		}
	}
	
	public void UseTongue(Transform bug) {
		// While the tongue is in use, further targets are ignored.
		if (!IsUsingTongue) {
			
			GameManager.FX_Tongue.PlayFX();
			
			IsUsingTongue = true;
			
			_useTongue = true;
			TargetBug = bug;
			
			_box001.active = true;
		}
	}
	
	public void ResetTongue() {
		// TargetBug must still be set here; it is not cleared afterwards.
		Bug_Unity bug = TargetBug.GetComponent<Bug_Unity>();
		bug.Eat();
		
		
		// Change tongue state
		HasGotABug = false;
		
		
		// The tongue is free now
		IsUsingTongue = false;
		
		_box001.active = false;
	}
}
