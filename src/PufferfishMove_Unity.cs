/*
 * Moves a pufferfish through four states. It swims straight ahead until, from level 4 on or in the
 * tutorial's pufferfish step, a small random chance each frame sends it rising or swimming on
 * along a wobbling, drifting path. Die switches it to a dead state in which it moves backward with
 * a jittering vertical speed. Refresh must run before Move and sets the speeds, animation,
 * rotation and draw layer.
 */
using UnityEngine;

public class PufferfishMove_Unity : IMove
{
    enum PufferfishMovement
    { 
        Swim = 0,
        Up = 1,
        Horizontal = 2,
        Dead = 3
    }

    Transform _transform;
    float _xSpeed;
    Vector3 _forwardDirection;
    /// <summary>
    /// Starts as Swim, the enum's zero value.
    /// </summary>
    PufferfishMovement _state;
    float _angleFactor;
    float _ySpeed;
    
    public void Refresh(Transform transform, Vector3 forwardDirection)
    {
        _transform = transform;
        _forwardDirection = forwardDirection;
        // Forward speed is 30 to 50 units per second; the sway period factor below is 1 to 2.
        _xSpeed = 30 + Random.value * 20;
        _transform.GetComponent<PackedSprite>().PlayAnim("swim");
        _transform.rotation = Quaternion.Euler(0,0,0);
        _transform.GetComponent<PackedSprite>().SetDrawLayer(0);
        _ySpeed = 0;
        _angleFactor = 1 + Random.value;
    }

    public void Move()
    {
        switch (_state)
        {
            case PufferfishMovement.Swim:

                
                
                _transform.Translate(_forwardDirection * _xSpeed * Time.deltaTime * GameManager.TimeWarp.Factor);
                // CurrentLevel > 3 means level 4 onward.
                if (GameManager.LevelManager.CurrentLevel > 3 || (GameManager.GameModeType == GameModeType.Tutorial && GameManager.Tutorial.State == Tutorial.TutorialState.Pufferfish))
                {
                    float r = Random.value;
                    // Each frame has a 0.2% chance of switching to Up and another 0.2% chance of
                    // Horizontal. The chance is per call, so higher frame rates switch sooner.
                    if (r < 0.002f)
                    {
                        _state = PufferfishMovement.Up;
                        _transform.GetComponent<Pufferfish_Unity>().Live();
                    }
                    else
                        if (r < 0.004f && r >= 0.002f)
                        {
                            _state = PufferfishMovement.Horizontal;
                            _transform.GetComponent<Pufferfish_Unity>().Live();
                        }
                }

                break;

            case PufferfishMovement.Up:
                CreateWaterParticle();

                _ySpeed += (-0.5f + Random.value) * 5;
                // Here _xSpeed drives the upward motion, and _ySpeed, a random walk changing by up
                // to ±2.5 a frame, drives the forward motion.
                _transform.Translate((Vector3.up * _xSpeed + _forwardDirection * _ySpeed) * Time.deltaTime * GameManager.TimeWarp.Factor);

                break;

            case PufferfishMovement.Horizontal:
                CreateWaterParticle();

                // While the collider's bottom is below mid-screen the step is 0 to 5, always
                // upward; above it the step is -2.5 to 2.5.
                _ySpeed += ((_transform.collider.bounds.min.y < GameManager.ScreenHeight / 2 ? 0:-0.5f) + Random.value) * 5;
                _transform.Translate((Vector3.up * _ySpeed + _forwardDirection * _xSpeed) * Time.deltaTime * GameManager.TimeWarp.Factor);

                break;

            case PufferfishMovement.Dead:

                // The vertical speed swings between -50 and 150, taken from the sine of its
                // previous value. The backward speed grows by 300 units per second, not scaled by
                // the time-warp factor.
                _ySpeed = (0.5f - Mathf.Sin(_ySpeed)) * 100;
                _xSpeed += 300 * Time.deltaTime;

                _transform.Translate((Vector3.up * _ySpeed - _forwardDirection * _xSpeed) * Time.deltaTime * GameManager.TimeWarp.Factor);
                break;


            default:
                break;
        }

        // Sway of ±30 degrees with a period of 2π × _angleFactor seconds. Translate uses the
        // object's own axes, so the sway also tilts the path.
        if (_state == PufferfishMovement.Up || _state == PufferfishMovement.Horizontal)
            _transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Sin(Time.time / _angleFactor) * 30));
    }

    private void CreateWaterParticle()
    {
        if (Random.value < 0.1f)
        {
            WaterParticle_Unity particle = ((WaterParticle_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.WaterParticle));

            // Each call has a 10% chance to spawn a particle, which is passed the pad's last
            // position.
            particle.Reset(_transform.position, GameManager.Lilypad.LastPosition);
            particle.Activate();
        }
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

            // Also finished once the collider is wholly above the screen top or below 0.
            if (_transform.collider.bounds.min.y > GameManager.ScreenHeight ||
                _transform.collider.bounds.max.y < 0)
            {
                return true;
            }
            return false;
        }
    }

    public void Die()
    {
        _state = PufferfishMovement.Dead;
        _transform.GetComponent<PackedSprite>().PlayAnim("dead");
        _transform.rotation = Quaternion.Euler(Vector3.zero);
    }
}
