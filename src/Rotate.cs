/*
 * Turns the object by _angle degrees about z once every 0.07 seconds.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float _angle;
	private float _count;
	
	void Update()
	{
		_count += Time.deltaTime;
		if (_count > 0.07f)
		{
			_count -= 0.07f;
			transform.Rotate(new Vector3(0, 0, _angle));
		}
	}
}
