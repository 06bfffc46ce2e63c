/*
 * Player-controlled lily pad, pooled as a reusable object, that slides within the lower part of
 * the screen under touch or mouse dragging, or device tilt. Each active Update moves it inside
 * fixed bounds and passes its height change to the frog through AddY. About every sixth frame it
 * spawns a wave when it moved more than one unit sideways since the previous frame. Start must run
 * before Update, since it caches the sprite and its scaled size used for the bounds. Activate and
 * Deactivate switch Update on and off and place the pad at the origin or off-screen to the left.
 */
using FrozenFramework.ReusableObject;
using UnityEngine;

public class Lilypad_Unity : MonoBehaviour, IReusableObject<ReusableObjectType>
{
    float FILTERFACTOR = 0.4f; //Higher = more muted, lower = more response
    float ATTENUATION = 5f; //Higher = slower movements, lower = faster movements
    float MINSTEP = 0.02f;  //across ATTENUATION range, a 2% change is minimum to ignore

    /// <summary>
    /// Target height while dragging; it is kept between frames, so with no touch the pad holds its
    /// last height.
    /// </summary>
    private float y = 0;
    float baseValue;
	float newAcceleration;
	float accelerometerFilteredData;
	float valueY;
	float previousValueY;
	float valueX;
	float previousValueX;
	float accelDataOffsetY;
    /// <summary>
    /// Tilt speed: the filtered acceleration times 700 gives units per second.
    /// </summary>
    private float speed = 700;
    private PackedSprite _sprite;
    private float _spriteWidth;
    private float _spriteHeight;
    private bool hasDone = false;

    private Vector3 _lilyPadRef;
    private Vector3 _touchRef;
    private bool _forceTouch;
    /// <summary>
    /// -1 means no earlier height has been recorded, so the first frame adds nothing to the frog.
    /// </summary>
    private float _lastY = -1;
    private int _count;

    void Start()
    {
        _sprite = GetComponent<PackedSprite>();
        // Editor and web-player builds always use dragging, whatever control type is chosen.
        _forceTouch = Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer;
        _spriteWidth = _sprite.width * transform.localScale.x;
        _spriteHeight = _sprite.height * transform.localScale.y;
    }

    public Vector3 LastPosition { get; private set; }

    void Update()
    {
        if (IsActive)
        {
            float x = transform.position.x;

            if (GameManager.ControlType == ControlType.Touch || _forceTouch)
            {
                // With two or more touches the whole frame is skipped, including the height
                // hand-off and the wave check.
                if (Input.touches.Length > 1)
                {
                    return;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    // The z of 50 is the depth used to turn the screen point into a world point;
                    // it has to match what the drag below uses.
                    Vector3 tp = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,50));
                    _lilyPadRef = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    _touchRef = tp;
                }
                if (Input.GetMouseButton(0))
                {
                    Vector3 tp = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,50));
                    // The pad keeps the offset it had from the finger at press time, so it does
                    // not jump to the finger.
                    Vector3 position = _lilyPadRef + (tp - _touchRef);
                    x = position.x;
                    y = Mathf.Max(0, position.y);
                }

                // x stays between (-width + sprite width)/2 - 3 and (width - sprite width)/2 + 4.
                // With a width of 100 and a sprite width of 20 that is -43 to 44.
                if (x < (-GameManager.ScreenWidth + _spriteWidth) / 2 - 3)
                {
                    x = (-GameManager.ScreenWidth + _spriteWidth) / 2 - 3;   
                }
                if (x > (GameManager.ScreenWidth - _spriteWidth) / 2 + 4)
                {
                    x = (GameManager.ScreenWidth - _spriteWidth) / 2 + 4;   
                }

                // Height is clamped to [half sprite height - 4, 24% of screen height]; the
                // Mathf.Max in the drag only keeps it off negative values first.
                transform.position = new Vector3(x, Mathf.Max(Mathf.Min(GameManager.ScreenHeight * 0.24f, y), _spriteHeight / 2 - 4), 0);

                if (_lastY != -1)
                {
                    // The frog's height moves by the same amount as the pad this frame.
                    GameManager.Frog.AddY(transform.position.y - _lastY);
                }
                _lastY = transform.position.y;
            }
            else if (GameManager.ControlType == ControlType.Tilt)
            {
                // Device y drives screen x, and device x drives screen y.
                x = FilterAccelData(-Input.acceleration.y, ref valueX, ref previousValueX);
                y =  FilterAccelData(Input.acceleration.x, ref valueY, ref previousValueY);

                y = y - accelDataOffsetY;

                // Tilt moves the pad relative to where it is, unlike dragging, which sets the
                // position outright.
                x = transform.position.x + x * speed * Time.deltaTime;
                x = Mathf.Min((GameManager.ScreenWidth - _spriteWidth) / 2 + 4, x);
                x = Mathf.Max((-GameManager.ScreenWidth + _spriteWidth) / 2 - 3, x);
                // These are the same height bounds as for dragging: at most 24% of screen height
                // and at least half the sprite height minus 4.
                float cy = Mathf.Min(GameManager.ScreenHeight * 0.24f, transform.position.y + y * speed * Time.deltaTime);
                cy = Mathf.Max(_spriteHeight / 2 - 4, cy);
                
                transform.position = new Vector3(x, cy, 0);

                if (cy == _spriteHeight && !hasDone && y != 0)
                {
                    hasDone = true;
                }
            }

            // _count is compared before it is incremented, so this runs on every sixth active
            // frame. LastPosition still holds the previous frame's position, so the test measures
            // one frame's movement.
            if (_count++ == 5)
            {
                _count = 0;
                if (transform.position.x - LastPosition.x > 1)
                {
                    // A wave with scale 1 marks rightward motion; the one below with scale -1
                    // marks leftward motion.
                    Wave_Unity wave = (Wave_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.Wave);
                    wave.transform.position = transform.position;
                    wave.transform.localScale = new Vector3(1, 1, 1);
                    wave.Activate();
                }
                else
                    if (transform.position.x - LastPosition.x < -1)
                    {
                        Wave_Unity wave = (Wave_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.Wave);
                        wave.transform.position = transform.position;
                        wave.transform.localScale = new Vector3(-1, 1, 1);
                        wave.Activate();
                    }
            }

            LastPosition = transform.position;

            // After the touch branch _lastY already equals this height, so this adds zero there;
            // in tilt mode it passes on that frame's height change.
            if (_lastY != -1)
            {
                GameManager.Frog.AddY(transform.position.y - _lastY);
            }
            _lastY = transform.position.y;
        }
    }

    /// <summary>
    /// Adaptive low-pass filter that follows small changes slowly and large ones quickly. baseValue
    /// blends the new reading with the previous output at FILTERFACTOR. A gap between the last
    /// output and the reading under MINSTEP gives a factor of FILTERFACTOR/ATTENUATION = 0.08, and
    /// a gap of twice MINSTEP or more gives 0.4. Starting from 0 with a reading of 0.1, base =
    /// 0.04, the gap gives 0.4, and the result is 0.04 + 0.04 × 0.6 = 0.064.
    /// </summary>
    float FilterAccelData(float accelerometerData, ref float value, ref float previous)
    {
		// Each axis passes its own filter state, so the two axes do not mix.
		baseValue = accelerometerData * FILTERFACTOR + previous * (1f-FILTERFACTOR);
		// This local speed hides the field of the same name within this method.
		float speed = Mathf.Clamp( (Mathf.Abs(value - accelerometerData)/ MINSTEP) - 1, 0, 1) ;
		float calFilterFactor = ( (1-speed) * FILTERFACTOR / ATTENUATION) + (speed *FILTERFACTOR);
		value = accelerometerData * calFilterFactor + baseValue * (1f-calFilterFactor);
		previous = value;
        return value;
    }

    /// <summary>
    /// An invincible frog makes the pad ignore alligators; otherwise the death is reported and the
    /// pad leaves play.
    /// </summary>
    public void DestroyByAlligator()
    {
        if (GameManager.Frog.State != FrogStateType.Invencible)
        {
            GameManager.DiedInAlligator();
            this.Deactivate();
        }
    }

    public ReusableObjectType Type
    {
        get { return ReusableObjectType.Lilypad; }
    }

    public void Activate()
    {
        IsActive = true;
        // This resets the filter outputs and the drag height, but the previous values are kept
        // from the last run.
        valueY = 0;
        valueX = 0;
        y = 0;
        transform.position = new Vector3(0,0,0);
    }

    public void Deactivate()
    {
        IsActive = false;
        // Parked a full screen width left of centre, outside the visible range of -width/2 to
        // width/2.
        transform.position = new Vector3( -GameManager.ScreenWidth, 0, 0);
    }

    public bool IsActive { get; private set; }

    public void PlayAnim(string anim)
    {
        _sprite.PlayAnim(anim);
    }

    public void Bump()
    {
        // The "down" animation plays on the pad that GameManager.Lilypad refers to, which is not
        // necessarily this instance.
        GameManager.Lilypad.PlayAnim("down");
        WaveLateral_Unity wave = ((WaveLateral_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.WaveLateral));
        // Two lateral waves start at the pad's left and right edges, and the right one is
        // mirrored.
        wave.transform.position = transform.position -  new Vector3(_spriteWidth / 2, 0, 0);
        wave.transform.localScale = new Vector3(1,1,1);
        wave.Activate();
        WaveLateral_Unity wave2 = ((WaveLateral_Unity)GameManager.ReusableObjectsFactory.RiseReusableObject(ReusableObjectType.WaveLateral));
        wave2.transform.position = transform.position + new Vector3(_spriteWidth / 2, 0, 0);
        wave2.transform.localScale = new Vector3(-1,1,1);
        wave2.Activate();
    }
}
