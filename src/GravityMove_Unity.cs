/*
 * Moves an object ballistically. Refresh sets the starting velocity and a floor height, and each
 * Move adds Constants.Gravity to the vertical speed before moving by the updated velocity.
 */
using UnityEngine;

public class GravityMove_Unity : IMove
{
    Transform _transform;
    Vector3 _speed;
    float _minY;

    public void Refresh(Transform transform, Vector3 speed, float minY)
    {
        _transform = transform;
        _speed = speed;
        _minY = minY;
    }

    public void Move()
    {
        float mul = Time.deltaTime * GameManager.TimeWarp.Factor;
        _speed += new Vector3(0, Constants.Gravity * mul, 0);

        _transform.Translate(_speed * mul);
    }

    public bool IsMissionCompleted
    {
        get
        {
            // Reaching the floor (minY, but never below 0) spawns 5 to 9 water particles and ends
            // the move. The particles are spawned inside this getter, so each read at that height
            // spawns another batch.
            if (_transform.position.y <= Mathf.Max(_minY, 0))
            {
                int maxParticles = Random.Range(5,10);
                for (int i = 0; i < maxParticles; i++)
                {
                    WaterParticle_Unity particle = ((WaterParticle_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.WaterParticle));

                    particle.Reset(_transform.position,_minY,_speed.y);
                    particle.Activate();
                }
                return true;
            }

            // The off-screen checks use the facing set by the sign of localScale.x.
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
