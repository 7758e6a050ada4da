/*
 * Turns touches, or the mouse in the editor, into a floating virtual joystick, swipe gestures,
 * taps and a hold-to-act key for mobile play. Each frame Update runs CheckAxisUpdate, which puts
 * the joystick where the axis finger lands and turns the finger's offset into m_Axis and
 * m_AxisWide. Query methods such as CheckSwipe, OnTouchUp and SteadyTouchDown first call
 * UpdateSwipeData, which tracks up to two touches and flags a swipe once recent motion in one
 * direction passes a distance threshold. The m_SwipeDataUpdated and m_AxisAlreadyChecked guards
 * make both updates run at most once per frame however many callers ask, and only LateUpdate
 * clears them together with the other per-frame flags. Positions are mapped from screen pixels to
 * canvas units by removing the screen offset and scaling by m_FactX and m_FactY.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchJoystick : MonoBehaviour
{
    /// <summary>
    /// One sample of a touch track, a canvas position and the realtime it was taken; lists of these
    /// feed the swipe test in UpdateSwipeData.
    /// </summary>
    private class PositionTime
    {
        public PositionTime()
        {
        }
        public PositionTime( Vector2 _pos, float _time )
        {
            m_Position = _pos;
            m_TimeStamp = _time;
        }
        public Vector2 m_Position;
        public float m_TimeStamp;
    }

    /// <summary>
    /// Seconds a finger must stay stationary before the action key counts as held; it also sets the
    /// tap block (×2.5 = 0.375 s) and the tap time limit (×2 = 0.3 s).
    /// </summary>
    private float m_StationaryThreshold = 0.15f;
    /// <summary>
    /// Canvas distance that the summed recent motion must exceed to count as a swipe; Start
    /// rescales it on a device.
    /// </summary>
    private float m_SwipeDistanceThreshold = 30.0f;
    /// <summary>
    /// Only samples newer than this many seconds are summed by the swipe test.
    /// </summary>
    private float m_SwipeTimeThreshhold = 0.1f;
    /// <summary>
    /// Touch index (0 or 1) whose stationary hold made the action key pressed, or -1 when none.
    /// </summary>
    private int m_ActionKeyTouchIndex = -1;
    private Vector2 m_TouchOrigin;
    private Vector2 m_TouchCurrent;
    private Vector2 m_Axis;
    /// <summary>
    /// Extra horizontal push left by an angled up swipe; GetX adds it to m_Axis and Update decays
    /// it toward zero.
    /// </summary>
    private Vector2 m_AxisLerp;
    /// <summary>
    /// Offset divided by half the canvas diagonal, so it reaches 1 only near the far edge, whereas
    /// m_Axis saturates at 50 units.
    /// </summary>
    private Vector2 m_AxisWide;
    private Vector2 m_SwipeAxis;
    private Vector2 m_Screensize;
    private Vector2 m_ScreenOffset;
    public bool buttonState = false;

    /// <summary>
    /// The arrays below have two slots, one per touch index; the same index also selects the mouse
    /// button in the editor.
    /// </summary>
    private float[] m_TimeMove = new float[2];
    private bool[] m_TouchBegan = new bool[ 2 ];
    private Vector2[] m_TouchStartPos = new Vector2[] { Vector2.zero, Vector2.zero };
    private Vector2[] m_TouchMovePos = new Vector2[] { Vector2.zero, Vector2.zero };
    private Vector2[] m_TouchEndPos = new Vector2[] { Vector2.zero, Vector2.zero };
    /// <summary>
    /// Set when UpdateSwipeData finds a swipe on that slot; LateUpdate clears it, so a swipe can be
    /// read only in the frame it is found.
    /// </summary>
    bool[] mCheckSwipe = new bool[ 2 ];
    /// <summary>
    /// Set when a touch is released without a swipe, read as a tap by OnTouchUp and
    /// SteadyTouchDown, and cleared in LateUpdate.
    /// </summary>
    bool[] m_CheckTouch = new bool[ 2 ];
    float[] m_TouchStartedTime = new float[ 2 ];
    int[] m_TouchFingeterIDs = new int[] { -1, -1 };

    bool touchInLeftScreenHalf = false;
    bool isLeftTouchHolding = false;

    /// <summary>
    /// Seconds left during which OnTouchUpClick refuses taps; Update counts it down to exactly 0.
    /// </summary>
    float m_BlockJumpFor = 0;

    [NonSerialized] public bool m_ActionKeyIsPressed = false;

    /// <summary>
    /// Static flags set by UI buttons; LateUpdate clears both, so each reads true only for the rest
    /// of the frame in which it was set.
    /// </summary>
    public static bool m_JumpUIButtonPressed = false;
    public static bool m_ActionUIButtonPressedOnce = false;


    /// <summary>
    /// Canvas units per screen pixel; these stay 1 until Start measures the canvas.
    /// </summary>
    float m_FactY = 1;
    float m_FactX = 1;
    private RectTransform m_Canvas;

    private RectTransform m_JoystickRectTransform;
    private bool m_TouchStarted;

    public RectTransform m_JoyStickPic;
    public Image m_JoystickImageOrigin;
    public Image m_JoystickImage;

    private bool m_SwipeDataUpdated;
    private bool m_AxisAlreadyChecked;

    private Rect m_CanvasRect;

    private float m_StationaryTime = 0.0f;
    private bool mSwipeRecognized = false;
    private bool mSwipeRecognizedSinceTouchDown = false;
    private bool m_AxisHasBeenUsed = false;
    private bool m_ActionKeyHasBeenUsed = false;
    public bool m_ActionContidionMet = false;
    [NonSerialized] public bool m_HoldingLetter = false;

    private bool joystickVisible = true;
    private static bool m_BlockHorizonalSwipe = false;

    private Color m_JoystickColor;
    private Color m_JoystickColorFadeOut;

    /// <summary>
    /// Touch index that drives the joystick, and the finger id recorded for it, used to detect that
    /// a different finger now sits at that index.
    /// </summary>
    int m_AxisTouchInputIndex = 0;
    int m_AxisTouchFingerID = 0;

    /// <summary>
    /// When true, DoesTouchBegin applies its side test unless the caller passes _noCheck.
    /// </summary>
    public static bool m_CheckOnlyLeftSide = true;

    //dpi
    float m_DPI_FactorX;                                  //dpi factor for touch of the x mouse position
    float m_DPI_FactorY;                                  //dpi factor for touch of the y mouse position

    /// <summary>
    /// Per-slot recent samples; after each move at most 10 are kept and none older than 0.5 s.
    /// </summary>
    List< PositionTime >[] mTouchList;

    Coroutine m_JoyStickFadeOut_Coroutine;

    /// <summary>
    /// Both images are faded to alpha 0 before the platform check, so on non-mobile builds the
    /// object is disabled with hidden images and the rest of setup is skipped.
    /// </summary>
    void Awake()
    {
        mTouchList = new List<PositionTime>[ 2 ];
        mTouchList[ 0 ] = new List<PositionTime>();
        mTouchList[ 1 ] = new List<PositionTime>();

        m_JoystickRectTransform = GetComponent< RectTransform >( );
        m_JoystickColor = new Color( 1.0f, 1.0f, 1.0f, 0.2f );
        m_JoystickColorFadeOut = new Color( 1.0f, 1.0f, 1.0f, 0f );
        m_JoystickImageOrigin.color = m_JoystickColorFadeOut;
        m_JoystickImage.color = m_JoystickColorFadeOut;

        if ( !DeveloperCfg.IsMobile() )
        {
            // Deactivating the object and the component stops Start, Update and LateUpdate from
            // running here.
            gameObject.SetActive( false );
            enabled = false;
            return;
        }

        ResetActionVar();

    }

    void Start()
    {
        Input.multiTouchEnabled = true;
        m_Screensize = new Vector2( AspectUtility.screenWidth, AspectUtility.screenHeight );
        m_ScreenOffset = new Vector2( AspectUtility.xOffset, AspectUtility.yOffset );
        m_Canvas = GetComponentInParent< Canvas >( ).GetComponent< RectTransform >( );
        // For example, a 1920-wide canvas on a 960-pixel-wide screen area gives m_FactX = 2, so a
        // touch at x 500 with an xOffset of 20 maps to (500 − 20) × 2 = 960.
        m_FactX = ( m_Canvas.rect.width / m_Screensize.x );
        m_FactY = ( m_Canvas.rect.height / m_Screensize.y );

        for ( int c = 0; c < transform.childCount; c++ )
        {
            transform.GetChild( c ).gameObject.SetActive( true );
        }

        // Hands this instance to MyInput.
        MyInput.SetTouchJoyStick( this );

        //dpi
        m_DPI_FactorX = Screen.width / Screen.dpi;
        m_DPI_FactorY = Screen.height / Screen.dpi;

        if ( DeveloperCfg.IsMobile() && !Application.isEditor )
        {
            // Scales the threshold by the shorter screen side in inches; for example a 2.5-inch
            // short side gives 2.5 × 0.6 × 30 = 45 pixels, and with m_FactY = 2 that is 90 canvas
            // units.
            if ( m_DPI_FactorY < m_DPI_FactorX )
            {
                m_SwipeDistanceThreshold = ( ( m_DPI_FactorY * 0.6f ) * m_SwipeDistanceThreshold ) * m_FactY;
            }
            else
            {
                m_SwipeDistanceThreshold = ( ( m_DPI_FactorX * 0.6f ) * m_SwipeDistanceThreshold ) * m_FactX;
            }
        }

        else
        {
            // In the editor or on non-mobile builds the threshold stays a fixed 30 units.
            m_SwipeDistanceThreshold = 30.0f;
        }

    }

    void Update()
    {

        if ( !MobileManager.Instance.useDpad )
        {
            // Running this here keeps the axis current even if nobody calls GetX this frame; the
            // guard stops a second run.
            CheckAxisUpdate();

            if ( m_BlockJumpFor > 0 )
            {
                // Clamping to 0 makes the `== 0` test in IsJumpBlocked reachable exactly; for
                // example 0.375 s at 60 fps ends after about 23 frames.
                m_BlockJumpFor = Mathf.Clamp( m_BlockJumpFor - Time.deltaTime, 0, m_BlockJumpFor );
            }
            // Each frame moves a deltaTime fraction of the way to zero; with the 0.5 cutoff a push
            // of 1.0 at 60 fps drops below 0.5 after about 42 frames and is then zeroed.
            m_AxisLerp = Vector2.Lerp( m_AxisLerp, Vector2.zero, Time.deltaTime );
            m_AxisLerp.y = 0;
            if ( Mathf.Abs( m_AxisLerp.x ) < 0.5f )
            {
                m_AxisLerp.x = 0;
            }

            // Any deflection above 0.1 marks the axis as used for the current touch, which stops
            // touch 0 from starting an action hold and makes SteadyTouchDown with _checkAxis
            // ignore the tap.
            if ( Mathf.Abs( GetX() ) > 0.1f || Mathf.Abs( GetY() ) > 0.1f )
            {
                m_AxisHasBeenUsed = true;
                m_ActionContidionMet = false;
            }

            // Polling while held lets the release of the holding finger reset the action state.
            if ( m_ActionKeyIsPressed )
            {
                IsActionKeyPressed();
            }
        }
    }

    /// <summary>
    /// Clears the per-frame flags so that button presses and swipe or tap results are visible for
    /// just one frame.
    /// </summary>
    void LateUpdate()
    {
        m_JumpUIButtonPressed = false;
        m_ActionUIButtonPressedOnce = false;

        m_SwipeDataUpdated = false;
        // Clearing these lets UpdateSwipeData and CheckAxisUpdate run again next frame.
        m_AxisAlreadyChecked = false;

        if ( !MobileManager.Instance.useDpad )
        {

            for ( int i = 0; i < mCheckSwipe.Length; i++ )
            {
                // A swipe recognized this frame while slot i's finger is still down drops any
                // action hold.
                if ( mSwipeRecognized && m_TouchBegan[ i ] )
                    ResetActionVar();

                if ( DoesTouchBegin( i ) )
                {
                    m_ActionKeyHasBeenUsed = false;
                    mSwipeRecognizedSinceTouchDown = false;
                }

                mCheckSwipe[ i ] = false;
                m_CheckTouch[ i ] = false;
            }

            // m_AxisHasBeenUsed lasts for the whole joystick touch and is cleared only once that
            // touch has ended.
            if ( !m_TouchStarted )
            {
                m_AxisHasBeenUsed = false;
            }

            mSwipeRecognized = false;
            // m_ActionContidionMet must be asserted again each frame through ActionConditionMet.
            m_ActionContidionMet = false;
        }
    }


    public bool ThrowButtonDown()
    {
        return m_ActionUIButtonPressedOnce;
    }

    public Canvas GetCanvas()
    {
        return m_Canvas.gameObject.GetComponent< Canvas >();
    }

    public float GetCanvasWidth()
    {
        return m_Canvas.rect.width;
    }

    public float GetCanvasHeight()
    {
        return m_Canvas.rect.height;
    }

    public static void BlockHorizonalSwipe( bool yes )
    {
        m_BlockHorizonalSwipe = yes;
    }

    /// <summary>
    /// The index doubles as the mouse button index, so in the editor buttons 0 and 1 stand in for
    /// touches 0 and 1. With m_CheckOnlyLeftSide set and _noCheck false, a touch whose canvas x is
    /// above zero reports no begin.
    /// </summary>
    public bool DoesTouchBegin( int _touch = 0, bool _noCheck = false )
    {
        if ( GetTouchPosition( _touch ).x > GetCanvasWidth() * 0.0f && m_CheckOnlyLeftSide && !_noCheck )
        {
            return false;
        }
        if ( Input.touchCount > _touch )
            if ( Input.GetTouch( _touch ).phase == TouchPhase.Began )
                return true;
        if ( Input.GetMouseButtonDown( _touch ) )
            return true;
        return false;
    }

    /// <summary>
    /// Unlike DoesTouchBegin, no side test is applied here.
    /// </summary>
    public bool DoesTouchEnd( int _touch = 0 )
    {
        if ( Input.GetMouseButtonUp( _touch ) )
            return true;
        if ( Input.touchCount > _touch )
            if ( Input.GetTouch( _touch ).phase == TouchPhase.Ended )
                return true;
        return false;
    }

    public bool TouchMoved( int _touch = 0 )
    {
        if ( Input.touchCount > _touch )
            if ( Input.GetTouch( _touch ).phase == TouchPhase.Moved )
                return true;
        // Falls back to m_TouchStarted, so this is true whenever the joystick touch is active,
        // even if this index is not moving, and for mouse input in the editor.
        return m_TouchStarted;
    }

    /// <summary>
    /// Returns -1 in the editor or when the index has no touch, so editor id comparisons compare -1
    /// with -1.
    /// </summary>
    public int GetTouchFingerID( int _touch = 0 )
    {
        if ( !Application.isEditor )
            if ( Input.touchCount > _touch )
                return Input.touches[ _touch ].fingerId;

        return -1;
    }

    /// <summary>
    /// In the editor the mouse is used regardless of touch count; on a device a missing touch gives
    /// (0,0).
    /// </summary>
    public Vector2 GetTouchPosition( int _touch = 0, bool _useCanvasTransfrom = true )
    {
        if ( !Application.isEditor && Input.touchCount > _touch )
        {
            if ( _useCanvasTransfrom )
                return new Vector2( ( Input.GetTouch( _touch ).position.x - m_ScreenOffset.x ) * m_FactX, ( Input.GetTouch( _touch ).position.y - m_ScreenOffset.y ) * m_FactY );
            else
                return new Vector2( Input.GetTouch( _touch ).position.x, Input.GetTouch( _touch ).position.y );
        }
        else if ( Application.isEditor )
        {
            if ( _useCanvasTransfrom )
                return new Vector2( ( Input.mousePosition.x - m_ScreenOffset.x ) * m_FactX, ( Input.mousePosition.y - m_ScreenOffset.y ) * m_FactY );
            else
                return new Vector2( Input.mousePosition.x, Input.mousePosition.y );
        }
        else
            return Vector2.zero;
    }

    /// <summary>
    /// Per-slot state machine: a begin starts a track, a release ends it as a tap unless a swipe
    /// was found, and each move adds a sample and tests for a swipe.
    /// </summary>
    void UpdateSwipeData()
    {
        if ( m_SwipeDataUpdated )
            return;
        m_SwipeDataUpdated = true;

        for ( int j = 0; j < m_TouchBegan.Length; j++ )
        {
            if ( DoesTouchBegin( j ) )
            {
                m_TouchBegan[ j ] = true;
                mCheckSwipe[ j ] = false;
                m_CheckTouch[ j ] = false;
                m_TouchStartPos[ j ] = GetTouchPosition( j );
                m_TouchStartedTime[ j ] = Time.realtimeSinceStartup;
                m_TouchFingeterIDs[ j ] = GetTouchFingerID( j );
                m_TimeMove[ j ] = Time.realtimeSinceStartup;
                m_TouchMovePos[ j ] = GetTouchPosition( j );

                // A new touch discards any samples left from the previous one.
                mTouchList[ j ].Clear();
                var positionTime = new PositionTime();
                positionTime.m_Position = GetTouchPosition( j );
                positionTime.m_TimeStamp = Time.realtimeSinceStartup;
                mTouchList[ j ].Add( positionTime );
            }
            else if ( DoesTouchEnd( j ) && m_TouchBegan[ j ] )
            {
                m_TouchBegan[ j ] = false;
                m_TouchEndPos[ j ] = GetTouchPosition( j );
                if ( !mCheckSwipe[ j ] )
                    m_CheckTouch[ j ] = true;
                mTouchList[ j ].Clear();
            }

            if ( m_TouchBegan[ j ] )
            {
                if ( TouchMoved( ) )
                {
                    var positionTime = new PositionTime();
                    positionTime.m_Position = GetTouchPosition( j );
                    positionTime.m_TimeStamp = Time.realtimeSinceStartup;
                    mTouchList[ j ].Add( positionTime );

                    // remove old elements
                    for ( int k = mTouchList[ j ].Count - 1; k >= 0; k-- )
                    {
                        if ( ( Time.realtimeSinceStartup - mTouchList[ j ][ k ].m_TimeStamp ) > 0.5f )
                        {
                            mTouchList[ j ].RemoveAt( k );
                        }
                    }

                    // remove first element if more than 10 elements
                    if ( mTouchList[ j ].Count > 10 )
                        mTouchList[ j ].RemoveAt( 0 );

                    // Needs at least three samples. lastDir starts as the newest step reversed
                    // (older minus newer), and older steps within 20° of the running sum are added
                    // until a sample older than 0.1 s is reached. For example, with 12-unit steps
                    // in one direction and a threshold of 30, the sums are 12, 24, then 36, which
                    // flags a swipe.
                    if ( mTouchList[ j ].Count > 2 )
                    {
                        Vector2 lastDir = mTouchList[ j ][ mTouchList[ j ].Count - 2 ].m_Position - mTouchList[ j ][ mTouchList[ j ].Count - 1 ].m_Position;
                        for ( int k = mTouchList[ j ].Count - 2; k > 0; k-- )
                        {
                            if ( Time.realtimeSinceStartup - mTouchList[ j ][ k - 1 ].m_TimeStamp > m_SwipeTimeThreshhold )
                            {
                                break;
                            }
                            Vector2 thisDir = mTouchList[ j ][ k - 1 ].m_Position - mTouchList[ j ][ k ].m_Position;

                            float lerpTheshold = 20.0f;

                            float dinus = Vector2.Angle( lastDir, thisDir );
                            if ( dinus < lerpTheshold || dinus > 360 - lerpTheshold )
                            {
                                lastDir += thisDir;
                            }
                            float distance = lastDir.magnitude;
                            if ( distance > m_SwipeDistanceThreshold )
                            {
                                // The end position is the current touch and the move position is
                                // the oldest summed sample, so CheckSwipe's end-minus-move gives
                                // the direction of travel; clearing the list makes the next swipe
                                // build from fresh samples.
                                mCheckSwipe[ j ] = true;
                                m_TouchEndPos[ j ] = GetTouchPosition( j );
                                m_TouchMovePos[ j ] = mTouchList[ j ][ k - 1 ].m_Position;
                                mTouchList[ j ].Clear();
                                break;
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the factors from the current canvas rect, then puts both the joystick and its
    /// origin at the touch and records that finger's id.
    /// </summary>
    void TouchStarted()
    {
        m_FactX = ( m_Canvas.rect.width / m_Screensize.x );
        m_FactY = ( m_Canvas.rect.height / m_Screensize.y );
        Vector2 touchPosition = GetTouchPosition( m_AxisTouchInputIndex );
        m_TouchStarted = true;
        GetComponent<RectTransform>().anchoredPosition = touchPosition;
        m_TouchOrigin = touchPosition;
        m_AxisTouchFingerID = GetTouchFingerID( m_AxisTouchInputIndex );
    }

    public void TouchEnded()
    {
        m_TouchStarted = false;

        Vector2 endPosition = GetTouchPosition( 0 );

        ResetActionVar();
        m_Axis = Vector2.zero;
        // Starts the 0.375 s tap block (0.15 × 2.5) that IsJumpBlocked reports.
        m_BlockJumpFor = m_StationaryThreshold * 2.5f;

    }

    private System.Collections.IEnumerator JoyStickFadeOut_Coroutine()
    {
        yield return new WaitForSeconds( 0.1f );

        float lerpOver = 0.2f;
        float currentLerpTime = 0.0f;
        float t;

        while ( true ) // LerpAndMove over time
        {
            t = currentLerpTime / lerpOver;
            t = Mathf.Sin( t * Mathf.PI * 0.5f );

            currentLerpTime += Time.deltaTime;
            m_JoystickImageOrigin.color = Color.Lerp( m_JoystickColor, m_JoystickColorFadeOut, t );
            m_JoystickImage.color = Color.Lerp( m_JoystickColor, m_JoystickColorFadeOut, t );

            yield return new WaitForEndOfFrame();
            if ( currentLerpTime >= lerpOver ) // march over when time is up
                break;
        }

    }

    void CheckAxisUpdate()
    {
        if ( m_AxisAlreadyChecked )
            return;
        m_AxisAlreadyChecked = true;

        // If a different finger now occupies the axis index, the origin is re-anchored on it.
        if ( Input.touchCount > m_AxisTouchInputIndex )
        {
            if ( Input.touches[ m_AxisTouchInputIndex ].fingerId != m_AxisTouchFingerID )
            {
                ResetOrigin();
            }
        }

        // When no joystick touch is active and touch 0 begins outside the side test, joystick
        // input moves to index 1.
        if ( !m_TouchStarted && DoesTouchBegin( 0, true ) )
        {
            if ( GetTouchPosition( 0 ).x > GetCanvasWidth() * 0.0f && m_CheckOnlyLeftSide )
            {
                SwitchAxisTouchInput( 1 );
            }
        }

        if ( DoesTouchBegin( m_AxisTouchInputIndex ) )
        {
            touchInLeftScreenHalf = true;
            if ( !MobileManager.Instance.useDpad )
            {
                TouchStarted();
                UpdateAxis();
            }
        }
        else if ( m_TouchStarted && ( DoesTouchEnd( m_AxisTouchInputIndex ) && m_AxisTouchFingerID == GetTouchFingerID( m_AxisTouchInputIndex ) ) )
        {
            TouchEnded();
        }
        else if ( m_TouchStarted && TouchMoved( m_AxisTouchInputIndex ) )
        {
            if ( !MobileManager.Instance.useDpad )
            {
                UpdateAxis();
            }
        }

        // Any release of touch or mouse 0 returns the axis to index 0 without re-anchoring.
        if ( DoesTouchEnd() ) // Check for other finger just in case
        {
            SwitchAxisTouchInput( 0, false );
        }
    }

    /// <summary>
    /// f = 50 is the offset for full deflection. When the finger is more than 100 units from the
    /// origin on an axis, the origin eases toward a point 100 units behind the finger at a rate of
    /// deltaTime × 10. For example, with origin x 0 and finger x 300 at 60 fps, the target is 200
    /// and the origin moves to about 33, leaving an offset of 267, so axis x clamps to 1.
    /// </summary>
    void UpdateAxis()
    {
        m_TouchCurrent = GetTouchPosition( m_AxisTouchInputIndex );

        float f = 50.0f;
        // Half the canvas diagonal; a 1920×1080 canvas gives about 1101.
        float radius = new Vector2( m_Canvas.rect.width, m_Canvas.rect.height ).magnitude / 2f;

        Vector2 v = ( m_TouchCurrent - m_TouchOrigin );
        if ( Mathf.Abs( v.x ) > f * 2f )
        {
            m_TouchOrigin.x = Mathf.Lerp( m_TouchOrigin.x, m_TouchCurrent.x - Mathf.Clamp( v.x, -f * 2, f * 2f ), Time.deltaTime * 10f );
        }
        if ( Mathf.Abs( v.y ) > f * 2f )
        {
            m_TouchOrigin.y = Mathf.Lerp( m_TouchOrigin.y, m_TouchCurrent.y - Mathf.Clamp( v.y, -f * 2, f * 2f ), Time.deltaTime * 10f );
        }
        v = ( m_TouchCurrent - m_TouchOrigin );

        Vector2 vCopy = v;
        Vector2 vWide = Vector2.ClampMagnitude( v, radius );

        // The base sits at the origin and the knob is placed at the offset relative to it.
        m_JoystickRectTransform.anchoredPosition = m_TouchOrigin;
        m_JoyStickPic.anchoredPosition = vCopy;

        // Y uses 1.1 / f, so vertical deflection saturates at about 45.5 units instead of 50.
        m_Axis = new Vector2( Mathf.Clamp( ( 1.0f / f ) * vCopy.x, -1f, 1f ), Mathf.Clamp( ( 1.1f / f ) * vCopy.y, -1f, 1f ) );
        // For example, on a 1920×1080 canvas an offset of 550 gives about 0.5.
        m_AxisWide = new Vector2( ( 1.0f / radius ) * vWide.x, ( 1.0f / radius ) * vWide.y );
    }

    /// <summary>
    /// Calls CheckAxisUpdate so a query made before Update still sees this frame's axis; the result
    /// includes the swipe push m_AxisLerp.
    /// </summary>
    public float GetX()
    {
        CheckAxisUpdate();
        return Mathf.Clamp( m_Axis.x + m_AxisLerp.x, -1f, 1f );
    }
    public float GetY()
    {
        CheckAxisUpdate();
        return Mathf.Clamp( m_Axis.y + m_AxisLerp.y, -1f, 1f );
    }

    /// <summary>
    /// Returns the wide axis without the swipe push.
    /// </summary>
    public float GetXWide()
    {
        CheckAxisUpdate();

        return m_AxisWide.x;
    }
    public float GetYWide()
    {
        CheckAxisUpdate();

        return m_AxisWide.y;
    }

    public float GetXSwipe()
    {
        return m_SwipeAxis.x;
    }
    /// <summary>
    /// Must be called every frame the condition holds, because LateUpdate clears the flag.
    /// </summary>
    public void ActionConditionMet()
    {
        m_ActionContidionMet = true;
    }

    public void HoldingLetter( bool _holding )
    {
        m_HoldingLetter = _holding;
    }

    /// <summary>
    /// Also clears the static horizontal-swipe block and the UI jump flag.
    /// </summary>
    public void ResetActionVar()
    {
        m_ActionKeyIsPressed = false;
        m_BlockHorizonalSwipe = false;
        m_ActionKeyTouchIndex = -1;
        m_StationaryTime = 0;
        m_JumpUIButtonPressed = false;
    }

    /// <summary>
    /// Each call flags m_ActionUIButtonPressedOnce for this frame, which ThrowButtonDown reports;
    /// switching the state off also clears both MyInput action flags.
    /// </summary>
    public void ToogleButtonState()
    {
        m_ActionUIButtonPressedOnce = true;
        Debug.Log("Actionbuttonpressedpce");
        if (buttonState)
        {
            MyInput.actionKeyWasActivated = false;
            MyInput.actionKeyPressed = false;
            buttonState = false;
        }
        else
        {
            buttonState = true;
        }
        Debug.Log("Action button pressed. State: "+buttonState);
    }

    public void SetActionButtonFalse()
    {
        MyInput.actionKeyWasActivated = false;
        MyInput.actionKeyPressed = false;
        buttonState = false;
    }

    public bool GetActionButtonState()
    {
        return buttonState;
    }

    /// <summary>
    /// A hold on touch 0 needs an unused axis and m_ActionContidionMet this frame; stationary time
    /// builds up across frames and passes 0.15 s, for example on the 10th frame at 60 fps (0.167
    /// s). m_StationaryTime is shared by both touches and is reset only by ResetActionVar. In the
    /// editor a mouse-button press starts the hold at once.
    /// </summary>
    public bool IsActionKeyPressed()
    {
        // Releasing the finger that holds the key ends the hold.
        if ( m_ActionKeyIsPressed && DoesTouchEnd( m_ActionKeyTouchIndex ) )
        {
            ResetActionVar();
        }

        if ( !m_AxisHasBeenUsed && !m_ActionKeyIsPressed && m_ActionContidionMet )
        {
            if ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Stationary )
            {
                m_ActionKeyTouchIndex = 0;
                m_StationaryTime += Time.deltaTime;
                if ( m_StationaryTime > m_StationaryThreshold )
                {
                    m_ActionKeyIsPressed = true;
                    m_ActionKeyHasBeenUsed = true;
                }
            }
            else if ( Input.GetMouseButtonDown( 0 ) && Application.isEditor )
            {
                m_ActionKeyTouchIndex = 0;
                m_ActionKeyIsPressed = true;
                m_ActionKeyHasBeenUsed = true;
            }
        }


        // Touch 1 can start a hold even while the joystick axis is in use.
        if ( !m_ActionKeyIsPressed && Input.touchCount > 1 && Input.GetTouch( 1 ).phase == TouchPhase.Stationary && m_ActionContidionMet )
        {
            m_ActionKeyTouchIndex = 1;
            m_StationaryTime += Time.deltaTime;
            if ( m_StationaryTime > m_StationaryThreshold )
            {
                m_ActionKeyIsPressed = true;
                m_ActionKeyHasBeenUsed = true;
            }
        }
        else if ( !m_ActionKeyIsPressed && Input.GetMouseButtonDown( 1 ) && m_ActionContidionMet && Application.isEditor )
        {
            m_ActionKeyIsPressed = true;
            m_ActionKeyHasBeenUsed = true;
            m_ActionKeyTouchIndex = 1;
        }
        return m_ActionKeyIsPressed;
    }

    /// <summary>
    /// A tap test that needs the touch to still be listed under the same finger id, with no swipe
    /// found on that slot, because m_TouchMovePos moves away from the start only when a swipe is
    /// flagged. It also requires no tap block, a recorded release, no action hold, no held letter,
    /// under 0.3 s since touch down, and no swipe since touch down.
    /// </summary>
    public bool OnTouchUpClick( int _index )
    {
        if ( _index >= Input.touchCount )
            return false;
        if ( m_TouchFingeterIDs[ _index ] != Input.touches[ _index ].fingerId )
            return false;

        float distance = Vector2.Distance( m_TouchMovePos[ _index ], m_TouchStartPos[ _index ] );
        if ( distance > 0.5f )
            return false;

        bool result = !IsJumpBlocked()
                    && OnTouchUp( _index )
                    && !m_ActionKeyHasBeenUsed
                    && !m_HoldingLetter
                    && ( Time.realtimeSinceStartup - m_TouchStartedTime[ _index ] ) < m_StationaryThreshold * 2f
                    && !mSwipeRecognizedSinceTouchDown;
        return result;
    }

    public bool IsJumpKeyDown()
    {
        // Swipe data is refreshed only while HeroController.heroIsScrambling is set; the result is
        // just the UI jump flag.
        if ( HeroController.heroIsScrambling )
        {
            UpdateSwipeData();
        }

        bool result = m_JumpUIButtonPressed;
        return result;
    }

    public bool SwipeUpRecognized()
    {
        UpdateSwipeData();
        // True for an up swipe on either slot, a tap on touch 1, or the UI jump button.
        bool result = CheckSwipe( Vector2.up ) || OnTouchUpClick( 1 ) || m_JumpUIButtonPressed;
        return result;
    }

    public void MobileJumpButton( )
    {
        m_JumpUIButtonPressed = true;
    }
    public bool DownSwipe()
    {
        return CheckSwipe( Vector2.down );
    }
    public bool LeftSwipe()
    {
        return CheckSwipe( Vector2.left );
    }
    public bool RightSwipe()
    {
        return CheckSwipe( Vector2.right );
    }

    /// <summary>
    /// Uses the whole canvas rect placed at (0,0); only touch 0 also requires that the axis was not
    /// used.
    /// </summary>
    public bool SteadyTouchDown( int _touch = 0 )
    {
        m_CanvasRect = m_Canvas.rect;
        m_CanvasRect.x = 0;
        m_CanvasRect.y = 0;
        if ( _touch == 0 )
            return SteadyTouchDown( m_CanvasRect, _touch, true );
        else
            return SteadyTouchDown( m_CanvasRect, _touch );
    }

    /// <summary>
    /// Passing _canvas rescales the rect from that canvas's units; for example a width of 100 on a
    /// 1600-wide canvas becomes 50 on an 800-wide one. It returns false while
    /// HeroController.heroIsUsingDisplay is false.
    /// </summary>
    public bool SteadyTouchDown( Rect _inside, int _touch = 0, bool _checkAxis = false, RectTransform _canvas = null, GameObject _obj = null )
    {
        UpdateSwipeData();

        if ( _canvas != null )
        {
            _inside.width = _inside.width * GetCanvasWidth() / _canvas.rect.width;
            _inside.height = _inside.height * GetCanvasHeight() / _canvas.rect.height;
            _inside.x = _inside.x * GetCanvasWidth() / _canvas.rect.width;
            _inside.y = _inside.y * GetCanvasHeight() / _canvas.rect.height;
        }
        if ( !HeroController.heroIsUsingDisplay )
            return false;
        if ( m_CheckTouch[ _touch ] && !m_TouchBegan[ _touch ] )
        {
            if ( !_checkAxis || !m_AxisHasBeenUsed )
            {
                if ( _inside.Contains( m_TouchEndPos[ _touch ] ) && _inside.Contains( m_TouchStartPos[ _touch ] ) )
                {
                    Vector2 v = m_TouchEndPos[ _touch ] - m_TouchStartPos[ _touch ];
                    // Start and end must both lie in the rect and be at most √450 ≈ 21.2 units
                    // apart; for touch 0 the squared distance must also stay below 100 × m_FactX,
                    // for example under about 14.1 units when m_FactX is 2.
                    if ( v.sqrMagnitude <= 450.0f )
                    {

                        if ( _touch == 0 && v.sqrMagnitude >= 100.0f * m_FactX )
                            return false;

                        return true;
                    }
                }
            }
        }
        return false;
    }



    /// <summary>
    /// Uses the whole canvas rect placed at (0,0).
    /// </summary>
    public bool OnTouchDown( int _touch = 0 )
    {
        m_CanvasRect = m_Canvas.rect;
        m_CanvasRect.x = 0;
        m_CanvasRect.y = 0;
        return OnTouchDown( m_CanvasRect, _touch );
    }

    /// <summary>
    /// True only in the frame a touch begins, and only if it starts inside the rect.
    /// </summary>
    public bool OnTouchDown( Rect _inside, int _touch = 0 )
    {
        UpdateSwipeData();
        if ( m_TouchBegan[ _touch ] && DoesTouchBegin( _touch ) && _inside.Contains( m_TouchStartPos[ _touch ] ) )
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// True in the frame a touch is released without a swipe, until LateUpdate clears the flag.
    /// </summary>
    public bool OnTouchUp( int _touch = 0 )
    {
        UpdateSwipeData();
        if ( m_CheckTouch[ _touch ] )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tests the release position, not the start.
    /// </summary>
    public bool OnTouchUp( Rect _inside, int _touch = 0 )
    {
        if ( OnTouchUp( _touch ) && _inside.Contains( m_TouchEndPos[ _touch ] ) )
        {

            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports an up swipe with the same test as the other swipe queries.
    /// </summary>
    public bool LiftLetterDown()
    {
        return CheckSwipe( Vector2.up, true );
    }

    public bool DropLetterDown()
    {
        return CheckSwipe( Vector2.down );
    }

    /// <summary>
    /// Each slot flagged this frame is tested with the direction end minus move, and any angle
    /// under 40° from the requested direction is accepted. For example, a direction of (0.5, 0.866)
    /// is 30° from up, so it is accepted and, on slot 0, adds 0.5 to m_AxisLerp.x. Success sets
    /// mSwipeRecognized, which makes LateUpdate drop an action hold, and
    /// mSwipeRecognizedSinceTouchDown, which blocks taps until the next touch down.
    /// </summary>
    bool CheckSwipe( Vector2 _swipeDirection, bool _noTimeCheck = false )
    {
        UpdateSwipeData();

        for ( int i = 0; i < mCheckSwipe.Length; i++ )
        {
            if ( mCheckSwipe[ i ] )
            {
                float elapsed = Time.realtimeSinceStartup - m_TimeMove[ i ];
                Vector2 diff = m_TouchEndPos[ i ] - m_TouchMovePos[ i ];
                float distance = diff.magnitude;
                diff.Normalize();

                float angle = Vector2.Angle( diff, _swipeDirection );
                if ( angle < 40.0f || angle > 320 )
                {
                    if ( _swipeDirection == Vector2.up )
                    {

                        // On slot 0, an up swipe more than 20° off vertical turns into a
                        // horizontal push, while a near-vertical one with a small axis zeroes the
                        // axis and re-anchors the origin x to the current touch.
                        if ( i == 0 )
                        {
                            if ( angle > 20 && angle < 360 - 20 )
                            {

                                m_AxisLerp = m_Axis;
                                m_AxisLerp.y = 0;
                                m_AxisLerp.x += diff.x;
                                m_AxisLerp.x = Mathf.Clamp( m_AxisLerp.x, -1, 1 );
                            }
                            else if ( Mathf.Abs( m_Axis.x ) < 0.5f )
                            {
                                m_AxisLerp = Vector2.zero;
                                m_Axis = Vector2.zero;
                                m_TouchOrigin.x = GetTouchPosition().x;
                            }
                        }
                    }
                    else if ( _swipeDirection == Vector2.down )
                    {
                        // A down swipe on slot 0 always zeroes the axis and re-anchors the origin
                        // x.
                        if ( i == 0 )
                        {
                            m_AxisLerp = Vector2.zero;
                            m_Axis = Vector2.zero;
                            m_TouchOrigin.x = GetTouchPosition().x;
                        }
                    }
                    else if ( _swipeDirection == Vector2.left || _swipeDirection == Vector2.right )
                    {
                        // Horizontal swipes are refused while the action key is held.
                        if ( m_ActionKeyIsPressed )
                        {
                            return false;
                        }
                    }

                    mSwipeRecognized = true;
                    mSwipeRecognizedSinceTouchDown = true;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Re-anchors only when the finger at the new index differs from the recorded one and _reset is
    /// true.
    /// </summary>
    void SwitchAxisTouchInput( int index, bool _reset = true )
    {
        m_AxisTouchInputIndex = index;
        if ( m_AxisTouchFingerID != GetTouchFingerID( m_AxisTouchInputIndex ) )
        {
            if ( _reset )
            {
                ResetOrigin();
            }
        }
    }

    /// <summary>
    /// Re-anchors the joystick on the finger now at the axis index, starts the 0.375 s tap block
    /// and recomputes the axis.
    /// </summary>
    public void ResetOrigin()
    {
        m_BlockJumpFor = m_StationaryThreshold * 2.5f;
        m_TouchOrigin = GetTouchPosition( m_AxisTouchInputIndex );
        m_AxisTouchFingerID = GetTouchFingerID( m_AxisTouchInputIndex );
        if ( !MobileManager.Instance.useDpad )
            UpdateAxis();
    }

    /// <summary>
    /// Depends on Update clamping m_BlockJumpFor to exactly 0.
    /// </summary>
    private bool IsJumpBlocked()
    {
        if ( m_BlockJumpFor == 0 )
            return false;
        return true;
    }
}
