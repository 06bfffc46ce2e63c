/*
 * Tells the tutorial a spot was reached on every frame in which this object's collider overlaps
 * SmallCollider.
 */
using UnityEngine;

public class LilypadSpot : MonoBehaviour {
   Collider _smallCollider;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

      // The SmallCollider lookup is cached after the first frame.
      if(_smallCollider == null) {

         _smallCollider = GameObject.Find("SmallCollider").GetComponent<BoxCollider>();

      }

      if(collider.bounds.Intersects(_smallCollider.bounds)) {

         GameManager.Tutorial.AddSpot();

      }

	}
}
