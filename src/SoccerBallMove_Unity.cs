/*
 * Kicks a spinning ball across the screen on an arc. Refresh picks start and end heights and a
 * higher middle point, solves the quadratic through them and places the ball just off-screen on
 * the entry side. Move then advances x at a constant speed, sets y from the curve and spins the
 * ball.
 */
using UnityEngine;
using System3x3;
using Vector3 = UnityEngine.Vector3;

public class SoccerBallMove_Unity : IMove
{
    Transform _transform;
    float _speed;
    Vector3 _forwardDirection;
    Vector3 _coefs = Vector3.zero;
    float _h0;
    Vector2 _start;
    Vector2 _end;
    Vector2 _center;

    public void Refresh(Transform transform, float speed, Vector3 forwardDirection)
    {
        _transform = transform;
        _speed = speed;
        _forwardDirection = forwardDirection;
        // Both ends lie at 20–60% of screen height, and the middle is 10–30% of height above the
        // higher end, so the arc rises and then falls. With a height of 100, ends at 40 and 30 put
        // the middle point between 50 and 70.
        _start = new Vector2(-GameManager.ScreenWidth * 0.6f, GameManager.ScreenHeight * (0.2f + 0.4f * Random.value));
        _end = new Vector2(GameManager.ScreenWidth * 0.6f, GameManager.ScreenHeight * (0.2f + 0.4f * Random.value));
        _center = new Vector2(GameManager.ScreenWidth * (-0.3f + Random.value * 0.6f), Mathf.Max(_start.y,_end.y) + GameManager.ScreenHeight * (0.1f + 0.2f * Random.value));


        System3x3.Vector3 vector = new System3x3.Vector3();
        Matrix3x3 matrix = new Matrix3x3();
        matrix[0, 0] = _start.x * _start.x;
        matrix[0, 1] = _start.x;
        matrix[0, 2] = 1;

        matrix[1, 0] = _center.x * _center.x;
        matrix[1, 1] = _center.x;
        matrix[1, 2] = 1;

        matrix[2, 0] = _end.x * _end.x;
        matrix[2, 1] = _end.x;
        matrix[2, 2] = 1;

        System3x3.Vector3 y = new System3x3.Vector3(_start.y, _center.y, _end.y);
        Matrix3x3.SolveEquations(out vector, matrix, y);

        _coefs[0] = (float)vector[0];
        _coefs[1] = (float)vector[1];
        _coefs[2] = (float)vector[2];

        if (_forwardDirection.x > 0)
        {
            transform.position = new Vector3(-GameManager.ScreenWidth / 2 - transform.collider.bounds.size.x, _start.y, 0);
        }
        else
        {
            transform.position = new Vector3(GameManager.ScreenWidth / 2 + transform.collider.bounds.size.x, _start.y, 0);
        }

    }

    public void Move()
    {
        float mul = Time.deltaTime * GameManager.TimeWarp.Factor;
        float x = _transform.position.x + _speed * _forwardDirection.x * mul;

        // Using x times the direction mirrors the curve for leftward travel, so for a direction of
        // ±1 the ball always enters from the _start end.
        float val = x * _forwardDirection.x;
        float y = val * val * _coefs[0] + val * _coefs[1] + _coefs[2];

        _transform.position = new Vector3(x, y, 0);

        // Spins at 500 degrees per second of warped time.
        _transform.Rotate(new Vector3(0,0,500*mul));

    }

    public bool IsMissionCompleted
    {
        get
        {
            if (_transform.localScale.x > 0)
            {
                if (_transform.position.x > GameManager.ScreenWidth / 2 + _transform.collider.bounds.size.x)
                {
                    return true;
                }
            }
            if (_transform.localScale.x < 0)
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
