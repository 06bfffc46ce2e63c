/*
 * A sphere trigger that sends the tongue out at any object tagged "Bug" entering it while the
 * tongue is free. Reset sets the trigger radius from the tongue size, which needs Start to have
 * cached the collider first.
 */
using UnityEngine;

public class TongueAreaDetector : MonoBehaviour {
	
	public Tongue _tongue;
	
	private SphereCollider _sphereCollider;
	
	// Use this for initialization
	private void Start () {
		_sphereCollider = this.GetComponent<SphereCollider>();
	}
	
	private void Update () {
		
	}

	public void Reset()
	{
		_sphereCollider.radius = Constants.TongueSize;
	}
	
	private void OnTriggerEnter (Collider otherCollider) {
		if (otherCollider.tag == "Bug") {
			if (_tongue.CanGetNewBug)
			{
				_tongue.UseTongue(otherCollider.transform);
			}
		}
	}
}
