/*
 * Flies an object across the screen on a parabola that starts high on the entry side and ends
 * lower on the exit side. Refresh picks three random points, solves the quadratic through them and
 * places the object just off-screen on the entry side. Move then advances x at a speed derived
 * from the height and snaps y onto the curve.
 */
using UnityEngine;
using System3x3;
using Vector3 = UnityEngine.Vector3;

public class ParableMove_Unity : IMove
{
    Transform _transform;
    float _speed;
    Vector3 _forwardDirection;
    Vector3 _coefs = Vector3.zero;
    float _h0;
    Vector2 _high;
    Vector2 _low;
    Vector2 _center;

    public void Refresh(Transform transform, float speed, Vector3 forwardDirection)
    {
        _transform = transform;
        _speed = speed;
        _forwardDirection = forwardDirection;
        // The entry point is at -60% of screen width and 50–90% of height. The exit point is at
        // +60% and at most 90% of the entry height. The middle point lies within ±30% of width and
        // at most 90% of the exit height, so the three heights fall in that order.
        _high = new Vector2(-GameManager.ScreenWidth * 0.6f, GameManager.ScreenHeight * (0.5f + 0.4f * Random.value));
        _low = new Vector2(GameManager.ScreenWidth * 0.6f, Mathf.Min(GameManager.ScreenHeight * (0.5f + 0.4f * Random.value), _high.y * 0.9f));
        _center = new Vector2(GameManager.ScreenWidth * (-0.3f + Random.value * 0.6f), Mathf.Min(GameManager.ScreenHeight * (0.2f +0.6f*Random.value), _low.y * 0.9f));


        System3x3.Vector3 vector = new System3x3.Vector3();
        Matrix3x3 matrix = new Matrix3x3();
        matrix[0, 0] = _high.x * _high.x;
        matrix[0, 1] = _high.x;
        matrix[0, 2] = 1;

        matrix[1, 0] = _center.x * _center.x;
        matrix[1, 1] = _center.x;
        matrix[1, 2] = 1;

        matrix[2, 0] = _low.x * _low.x;
        matrix[2, 1] = _low.x;
        matrix[2, 2] = 1;

        System3x3.Vector3 y = new System3x3.Vector3(_high.y, _center.y, _low.y);
        Matrix3x3.SolveEquations(out vector, matrix, y);

        _coefs[0] = (float)vector[0];
        _coefs[1] = (float)vector[1];
        _coefs[2] = (float)vector[2];

        if (_forwardDirection.x > 0)
        {
            transform.position = new Vector3(-GameManager.ScreenWidth / 2 - transform.collider.bounds.size.x, _high.y, 0);
        }
        else
        {
            transform.position = new Vector3(GameManager.ScreenWidth / 2 + transform.collider.bounds.size.x, _high.y, 0);
        }

    }

    public void Move()
    {
        // Energy balance: the speed squared equals _speed squared minus 2 × Constants.Gravity ×
        // the drop from the start height.
        float currentSpeed = Mathf.Sqrt(2 * (_speed * _speed / 2 - Constants.Gravity*(_high.y - _transform.position.y)));
        float x = _transform.position.x + currentSpeed * _forwardDirection.x * Time.deltaTime * GameManager.TimeWarp.Factor;

        // Evaluating the curve at x times the direction mirrors it for leftward travel, so for a
        // direction of ±1 the entry side always meets the high end. The first Move also snaps y
        // from the start height onto the curve.
        float val = x * _forwardDirection.x;
        float y = val * val * _coefs[0] + val * _coefs[1] + _coefs[2];

        _transform.position = new Vector3(x, y, 0);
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
