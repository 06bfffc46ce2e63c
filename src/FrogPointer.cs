/*
 * Places a pointer at the frog's x while the frog's bottom edge is above ScreenHeight, growing the
 * pointer as the frog rises; otherwise it is parked at ScreenHeight at full scale.
 */
using UnityEngine;

public class FrogPointer : MonoBehaviour
{
    public FrogPointer()
    {	
    }
	
    void Start()
    {
    }

    void FixedUpdate()
    {
        float boundDistance = GameManager.Frog != null ? GameManager.Frog.collider.bounds.min.y - GameManager.ScreenHeight : 0f;
		
        if (GameManager.Frog != null && boundDistance > 0)
        {
            transform.localPosition = new Vector3(GameManager.Frog.transform.position.x, GameManager.ScreenHeight / 2, 0);
			
            // With ScreenHeight 480 and boundDistance 60, the scale is 0.4 + 96/480 = 0.6, and it
            // reaches the cap of 1 at boundDistance 180.
            float scale = Mathf.Min(1f, 0.4f + (2.0f * boundDistance * 0.8f / GameManager.ScreenHeight));
            transform.localScale = new Vector3(scale, scale, 1);
        }
        else if (transform.position.y != GameManager.ScreenHeight)
        {
            transform.localPosition = new Vector3(0, GameManager.ScreenHeight, 0);
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
