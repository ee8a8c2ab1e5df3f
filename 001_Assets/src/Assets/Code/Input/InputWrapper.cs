/*
 * Tracks up to two touches that begin inside a screen rectangle and turns them into per-frame
 * drag, pinch and gyro values. Update must be called once per frame. It first measures the pinch
 * change from the positions stored in the previous call, then clears the per-frame flags. It then
 * walks Input.touches, claiming touches that begin inside the filter as finger 1, then finger 2,
 * and follows only those finger ids afterwards. dx/dy hold the single-finger drag, dz the change
 * in the gap between two fingers, and the start/end flags mark which slot changed. ClearInput
 * drops all tracking at once.
 */
using UnityEngine;

public class InputWrapper
{
    /// <summary>
    /// Only the start position is filtered; a claimed finger is still followed after it moves
    /// outside the rectangle.
    /// </summary>
    private Rect _filterRect;
    private Vector2 _dxy;
    private Vector2 _finger1Position;
    private Vector2 _finger2Position;
    private int _finger1Id;
    private int _finger2Id;
    /// <summary>
    /// Finger distance as of the previous Update, used as the baseline for dz.
    /// </summary>
    private float _distance;

    // if true, the second finger won't take over as the first finger when the first finger is lost
    private readonly bool _noFingerSwitch;
    /// <summary>
    /// The gyroscope is switched on once here, and Update reads it only while the option is still
    /// enabled.
    /// </summary>
    public InputWrapper(Rect filterRect, bool noFingerSwitch = false)
    {
        _finger1Id = -1;
        _finger2Id = -1;
        _filterRect = filterRect;
        _noFingerSwitch = noFingerSwitch;
        if (Options.IsGyroscopeEnabled)
            Input.gyro.enabled = true;
    }

    public float dx
    {
        get { return _dxy.x; }
    }

    public float dy
    {
        get { return _dxy.y; }
    }

    /// <summary>
    /// Positive when the two fingers move apart, negative when they pinch together.
    /// </summary>
    public float dz { get; private set; }

    public Vector3 gyro { get; private set; }

    /// <summary>
    /// Gets a value indicating whether input1 for touch surface has been ended.
    /// </summary>
    /// <value><c>true</c> if first touch event ended; otherwise, <c>false</c>.</value>
    public bool inputEnd1 { get; private set; }

    /// <summary>
    /// Gets a value indicating whether input2 for touch surface has been ended.
    /// </summary>
    /// <value><c>true</c> if second touch event ended; otherwise, <c>false</c>.</value>
    public bool inputEnd2 { get; private set; }

    /// <summary>
    /// Gets a value indicating whether input1 for touch surface has started.
    /// </summary>
    /// <value><c>true</c> if first touch event started; otherwise, <c>false</c>.</value>
    public bool inputStart1 { get; private set; }

    /// <summary>
    /// Gets a value indicating whether input2 for touch surface has started.
    /// </summary>
    /// <value><c>true</c> if second touch event started; otherwise, <c>false</c>.</value>
    public bool inputStart2 { get; private set; }

    public bool inputOccured { get; private set;}

    /// <summary>
    /// These keep the last known positions after a finger lifts; only ClearInput zeroes them.
    /// </summary>
    public Vector2 Finger1 { get { return _finger1Position; } }
    public Vector2 Finger2 { get { return _finger2Position; } }

    public void ClearInput()
    {
        _distance = 0;
        _finger1Id = -1;
        _finger2Id = -1;
        inputOccured = false;
        inputStart1 = false;
        inputEnd1 = false;
        inputStart2 = false;
        inputEnd2 = false;
        _dxy = Vector2.zero;
        _finger1Position = Vector2.zero;
        _finger2Position = Vector2.zero;
    }

    /// <summary>
    /// True only while both slots hold a finger.
    /// </summary>
    public bool isZoomGesture(){
        return _finger1Id != -1 && _finger2Id != -1;
    }

    // Updates control state.
    public void Update()
    {
        _dxy.x = 0;
        _dxy.y = 0;
        dz = 0;
        // Uses positions recorded in the previous call, so dz lags one frame. For example, a
        // baseline of 200 and a current gap of 230 give dz = 30.
        if (_finger1Id != -1 && _finger2Id != -1)
        {
            var distance = Vector2.Distance(_finger1Position, _finger2Position);
            dz = distance - _distance;
            _distance = distance;
        }

        inputEnd1 = false;
        inputEnd2 = false;
        inputStart1 = false;
        inputStart2 = false;
        inputOccured = false;
        foreach (var touch in Input.touches)
        {
            // Skips new touches outside the rectangle and ongoing touches in neither slot. A new
            // touch inside the rectangle while both slots are full still sets inputOccured but
            // claims nothing.
            if (touch.phase == TouchPhase.Began && !ApplyFilterRect(touch.position) ||
                touch.phase != TouchPhase.Began &&
                _finger1Id != touch.fingerId && _finger2Id != touch.fingerId)
                continue;

            inputOccured = true;
            switch (touch.phase)
            {
                case TouchPhase.Began:
                {
                    if (_finger1Id == -1)
                    {
                        inputStart1 = true;
                        _finger1Id = touch.fingerId;
                        _finger1Position = touch.position;
                    }
                    else if (_finger2Id == -1)
                    {
                        inputStart2 = true;
                        _finger2Id = touch.fingerId;
                        _finger2Position = touch.position;
                        // Seeding the baseline here keeps the first dz from jumping by the full
                        // gap between the fingers.
                        _distance = Vector2.Distance(_finger1Position, _finger2Position);
                    }
                }
                    break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                {
                    //Handle master finger is lost
                    if (_finger1Id == touch.fingerId)
                    {
                        // Finger 2 stays in slot 2 and slot 1 stays empty, so the next new touch
                        // claims slot 1 and the pair counts as a zoom again.
                        if (_noFingerSwitch)
                        {
                            _finger1Id = -1;
                        }
                        // if another finger is not lost
                        else if (_finger2Id == -1)
                        {
                            // Reports the last stretch of movement up to the lift point as this
                            // frame's drag.
                            _dxy = touch.position - _finger1Position;
                            _finger1Id = -1;
                        }
                        else
                        {
                            // Promotes finger 2 to slot 1 so that a drag continues with the
                            // remaining finger; inputEnd1 is still raised.
                            _finger1Id = _finger2Id;
                            _finger1Position = _finger2Position;
                            _finger2Id = -1;
                        }
                        inputEnd1 = true;
                    }
                    else if (_finger2Id == touch.fingerId)
                    {
                        _finger2Id = -1;
                        inputEnd2 = true;
                    }
                }
                    break;
                case TouchPhase.Stationary:
                case TouchPhase.Moved:
                {
                    // Drag is reported only with a single finger, so dx/dy stay zero during a
                    // pinch. The delta must be taken before the stored position is overwritten
                    // below.
                    if (_finger2Id == -1 && _finger1Id == touch.fingerId)
                    {
                        _dxy = touch.position - _finger1Position;
                    }
                    if (_finger1Id == touch.fingerId)
                    {
                        _finger1Position = touch.position;
                    }
                    if (_finger2Id == touch.fingerId)
                    {
                        _finger2Position = touch.position;
                    }
                }
                break;
            }
        }

        // When no touches remain, both slots are freed without raising inputEnd flags.
        if (Input.touches.Length == 0)
        {
            _finger1Id = -1;
            _finger2Id = -1;
        }

        if (Options.IsGyroscopeEnabled)
        {
            var tmp = Input.gyro.rotationRate;
            // Swaps the x and y rotation rates and scales by deltaTime to get per-frame amounts; z
            // is the negated z user acceleration, times deltaTime and 10.
            gyro = new Vector3(tmp.y * Time.deltaTime, tmp.x * Time.deltaTime,
                               -Input.gyro.userAcceleration.z * Time.deltaTime * 10f);
        }
    }

    private bool ApplyFilterRect(Vector2 pos)
    {
        return _filterRect.Contains(pos);
    }

    private static Vector2 ProjectXy(Vector3 src)
    {
        return new Vector2(src.x, src.y);
    }
}
