/*
 * Moves a firefly or dragonfly around a centre point that itself drifts with a given speed, giving
 * a looping flight across the screen. Refresh must run first; it fixes the travel direction from
 * the spawn side and starts the orbit at the current position with radius 10.
 */
using UnityEngine;

public class BugMove_Unity : IMove
{
    Transform _transform;
    Vector3 _speed;
    Vector3 _center;
    float _radius;
    float _angle;
    int _direction;

    BugType _bugType;
    public BugMove_Unity(BugType bugType)
    {
        _bugType = bugType;
    }

    public void Refresh(Transform transform, Vector3 speed)
    {
        if (transform.position.x < 0)
        {
            _direction = 1;
        }
        else
        {
            _direction = -1;
        }
        _angle = 0;
        _speed = speed;
        _transform = transform;
        _center = _transform.position;
        _radius = 10;
    }

    public void Move()
    {
            // The angle grows by up to 10 radians per second; the radius drifts by at most 0.0005
            // per call, not scaled by time.
            _angle += 10 * Random.value * Time.deltaTime * GameManager.TimeWarp.Factor;
            _radius += (Random.value - 0.5f) / 1000;
            _center += new Vector3(0, (Random.value - 0.5f) / 10 * Time.deltaTime * GameManager.TimeWarp.Factor, 0);
            // The centre moves at between one and two times _speed, picked anew on each call.
            _center += _speed * Time.deltaTime * (1 + Random.value) * GameManager.TimeWarp.Factor;
            switch (_bugType)
            {
                case BugType.Firefly:
                    _transform.position = new Vector3(_center.x + _radius*Mathf.Cos(_angle), _center.y + _radius*Mathf.Sin(_angle), 0);
                    break;
                // The dragonfly orbit is twice as wide, and its height swings are scaled by
                // cos(angle/10), slowly squashing and flipping the loop. Other bug types fall
                // through and are not moved.
                case BugType.Dragonfly:
                    _transform.position = new Vector3(_center.x + 2*_radius * Mathf.Cos(_angle), _center.y + 2*_radius * Mathf.Sin(_angle)*Mathf.Cos(_angle/10), 0);
                    break;
            }
    }

    public bool IsMissionCompleted
    {
        get
        {
            if (_direction > 0)
            {
                if (_transform.position.x > GameManager.ScreenWidth / 2 + _transform.collider.bounds.size.x)
                {
                    return true;
                }
            }
            if (_direction < 0)
            {
                if (_transform.position.x < -GameManager.ScreenWidth / 2 - _transform.collider.bounds.size.x)
                {
                    return true;
                }

            }
            return false;
        }
    }
}
