/*
 * Drives a bubble that drifts across the screen by a biased random walk: each Move call nudges the
 * horizontal and vertical speeds by one increment up or down, with chances taken from the current
 * position. Refresh must run first, since it picks the travel direction from the spawn side and
 * stores the transform that Move and IsMissionCompleted read. The horizontal chance comes from a
 * quadratic, solved once and shared by all instances, that favours the travel direction. The
 * vertical chance pushes the bubble back toward the middle band of the screen.
 */
using UnityEngine;
using System3x3;
using Vector3 = UnityEngine.Vector3;

public class BubbleMove_Unity : IMove
{
    /// <summary>
    /// Coefficients a, b, c of a*x*x + b*x + c, shared by every instance and filled on the first
    /// read of Parable.
    /// </summary>
    static Vector3? _parable;

    Transform _transform;
    float _speedIncrement;
    Vector2 _probabilityVector;
    Vector3 _speedVector;
    float _direction;

    /// <summary>
    /// Solves for the curve that equals 1 at x = ±30% of screen width and 0.6 at x = 0. With a
    /// width of 100 that gives a = 0.4/900 ≈ 0.00044, b = 0 and c = 0.6, so at x = 15 the value is
    /// about 0.7. The width read on first use is kept afterwards.
    /// </summary>
    static Vector3 Parable
    {
        get
        {
            if (!_parable.HasValue)
            {
                System3x3.Vector3 parable = new System3x3.Vector3();
                Matrix3x3 matrix = new Matrix3x3();
                matrix[0, 0] = Mathf.Pow(GameManager.ScreenWidth * -0.3f, 2);
                matrix[0, 1] = GameManager.ScreenWidth * -0.3f;
                matrix[0, 2] = 1;

                matrix[1, 0] = Mathf.Pow(GameManager.ScreenWidth * 0.3f, 2);
                matrix[1, 1] = GameManager.ScreenWidth * 0.3f;
                matrix[1, 2] = 1;

                matrix[2, 0] = 0;
                matrix[2, 1] = 0;
                matrix[2, 2] = 1;

                System3x3.Vector3 matrixResult = new System3x3.Vector3(1, 1, 0.6);
                Matrix3x3.SolveEquations(out parable, matrix, matrixResult);

                _parable = new Vector3((float)parable.x, (float)parable.y, (float)parable.z);
            }
            return _parable.Value;
        }
    }

    public void Refresh(Transform transform, float speedIncrement)
    {
        // Spawning left of centre (x < 0) means travel to the right; x = 0 or more means travel to
        // the left.
        if (transform.position.x < 0)
        {
            _direction = 1;
        }
        else
        {
            _direction = -1;
        }
        _transform = transform;
        _speedIncrement = speedIncrement;
    }

    public void Move()
    {
        RefreshProbabilityVector();
        // Each speed component is clamped to ±100 units per second.
        float maxSpeed = 10 * 10;
        // The x speed grows by one increment with chance _probabilityVector.x and shrinks by one
        // otherwise, so it changes on every call; the y axis below works the same way.
        if (Random.value < _probabilityVector.x)
        {
            _speedVector += new Vector3(_speedIncrement,0,0);
            if (_speedVector.x > maxSpeed)
            {
                _speedVector = new Vector3(maxSpeed, _speedVector.y, _speedVector.z);
            }
        }
        else
        {
            _speedVector += new Vector3(-_speedIncrement,0,0);
            if (_speedVector.x < -maxSpeed)
            {
                _speedVector = new Vector3(-maxSpeed, _speedVector.y, _speedVector.z);
            }
        }

        if (Random.value < _probabilityVector.y)
        {
            _speedVector += new Vector3(0,_speedIncrement,0);
            if (_speedVector.y > maxSpeed)
            {
                _speedVector = new Vector3(_speedVector.x, maxSpeed, _speedVector.z);
            }
        }
        else
        {
            _speedVector += new Vector3(0, -_speedIncrement, 0);
            if (_speedVector.y < -maxSpeed)
            {
                _speedVector = new Vector3(_speedVector.x, -maxSpeed, _speedVector.z);
            }
        }

        // Scaled by frame time and the game's time-warp factor, so a factor of 0 stops the motion.
        _transform.Translate(_speedVector * Time.deltaTime * GameManager.TimeWarp.Factor);
    }

    public bool IsMissionCompleted
    {
        get
        {
            // Done once the bubble is past the far screen edge in its travel direction by its own
            // collider width; the screen spans -width/2 to width/2 here.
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

    public void RefreshProbabilityVector()
    {
        float vx;
        float vy;

        float minPointX = GameManager.ScreenWidth * -0.3f;
        float maxPointX = GameManager.ScreenWidth * 0.3f;
        if (_transform.position.x <= minPointX)
        {
            vx = 1;
        }
        else
        if (_transform.position.x >= maxPointX)
        {
            vx = 1;
        }
        else
        {
            // Between the two points the chance follows the cached curve, from 0.6 at centre up to
            // 1 at the points; outside them it is 1.
            vx = Parable.x * Mathf.Pow(_transform.position.x, 2) + Parable.y * _transform.position.x + Parable.z;
        }

        // For leftward travel the chance is flipped, so the same curve now favours moving left.
        if (_direction < 0)
        {
            vx = 1 - vx;
        }

        float minPointY = GameManager.ScreenHeight * 0.2f;
        float maxPointY = GameManager.ScreenHeight * 0.8f;

        if (_transform.position.y <= minPointY)
        {
            vy = 1;
        }
        else
            if (_transform.position.y >= maxPointY)
            {
                vy = 0;
            }
            else
            {
                // Linear from 1 at 20% of screen height down to 0 at 80%. With a height of 100 and
                // y = 50, vy = 1 - 30/60 = 0.5, an even chance of rising.
                vy = 1 - (_transform.position.y - minPointY) / (maxPointY - minPointY);
            }

        _probabilityVector = new Vector2(vx, vy);
    }
}
