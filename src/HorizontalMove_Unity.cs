/*
 * Moves an object in a straight line along forwardDirection at a fixed speed, scaled by frame time
 * and the time-warp factor, once Refresh has supplied the transform.
 */
using UnityEngine;

public class HorizontalMove_Unity : IMove
{
    Transform _transform;
    float _speed;
    Vector3 _forwardDirection;

    public void Refresh(Transform transform, float speed, Vector3 forwardDirection)
    {
        _transform = transform;
        _speed = speed;
        _forwardDirection = forwardDirection;
    }

    public void Move()
    {
        _transform.Translate(_forwardDirection * _speed * Time.deltaTime * GameManager.TimeWarp.Factor);
    }

    public bool IsMissionCompleted
    {
        get
        {
            if (_transform.localScale.x > 0)
            {
                // Finished once the object is past the edge it faces by one and a half collider
                // widths, a wider margin than the other movers here use.
                if (_transform.position.x > GameManager.ScreenWidth / 2 + _transform.collider.bounds.size.x * 1.5f)
                {
                    return true;
                }
            }
            if (_transform.localScale.x < 0)
            {
                if (_transform.position.x < -GameManager.ScreenWidth / 2 - _transform.collider.bounds.size.x * 1.5f)
                {
                    return true;
                }

            }
            return false;
        }
    }
}
