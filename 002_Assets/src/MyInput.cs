/*
 * Translates keyboard keys, joystick buttons, named Input axes, a Nintendo input detector, a
 * registered touch joystick and MobileManager's arrow flags into game actions, answered through
 * static query methods. All state is static and shared. Start builds the key arrays: keyboard keys
 * go in the low slots, and a controller setup method, chosen from the joystick name, fills the
 * controller slots. Update re-polls the joystick name, runs the once-per-frame edge detectors for
 * the stick and d-pad axes, and tracks whether keyboard or controller was used last. LateUpdate
 * clears the per-frame guards and arms the action-axis latches, so the "Down" queries report an
 * axis only on the frame it first passes 0.7.
 */
using System;
using System.Globalization;
using myClasses;
using UnityEngine;

public class MyInput : MonoBehaviour
{
	/// <summary>
	/// Which device was used last, as decided each frame by CheckKeyboardControllerUseage; it
	/// starts true, so keyboard is assumed until a joystick button, stick edge or action-axis press
	/// says otherwise.
	/// </summary>
	private static bool mKeyboardUsed = true;
	/// <summary>
	/// Name of the joystick the current layout was built for. SetupControllerInput picks a layout
	/// from it, and an empty string means no controller layout is applied.
	/// CheckControllerConnection rebuilds the layout whenever the detected name differs from it.
	/// </summary>
	private static string mConnectedControllerName = string.Empty;

	/// <summary>
	/// Aliases for the two buttons SetupControllerWindows assigns most often.
	/// </summary>
	private const KeyCode JoystickButton0 = KeyCode.JoystickButton0;
	
	private const KeyCode JoystickButton1 = KeyCode.JoystickButton1;
	
	/// <summary>
	/// Input axis read for the analog action press; Start, DefineInputAxes and the controller setup
	/// methods overwrite it. Every name assigned must exist in the project's input settings,
	/// because Input.GetAxis is called with it every frame.
	/// </summary>
	private static string mActionAxisName = "Action";
	
	/// <summary>
	/// D-pad axis names, read every frame by CheckDPadInput and by the axis-value getters; only
	/// SetupControllerWindows and the two PS4 setup methods replace the placeholder.
	/// </summary>
	public static string m_DPadAxis_X = "NOTHING";
	public static string m_DPadAxis_Y = "NOTHING";
	
	/// <summary>
	/// The one surviving component; Awake keeps the first instance and destroys later copies.
	/// </summary>
	private static MyInput mInstance = null;
	
	/// <summary>
	/// Key arrays built by DefinePCKeys: the low slots hold keyboard keys, and the last slot, when
	/// allocated, is filled by a controller setup method.
	/// </summary>
	public static KeyCode[] liftKeys = null;
	public static KeyCode[] throwKeys = null;
	public static KeyCode[] layDownKeys = null;
	public static KeyCode[] actionKeys = null;
	public static KeyCode[] jumpKeys = null;

    public static KeyCode[] horizontalInputs = null;

	public static KeyCode[] verticalInputs = null;

	
	//******
	//menuActionKeys Activates Menu Buttons by OK Button
	public static KeyCode[] menuActionKeys = null;
	
	//******
	//Activates Menu in Global Space and Call Pause Menu
	public static KeyCode[] menuActivationKeys = null;
	
	
	//******
	//Activated Scrambles
	public static KeyCode[] scrambleActivationKeys = null;
	
	public static KeyCode[] passScrambleKeys = null;

	public static KeyCode[] scrambleDeactivationKeys = null;
	
	//******
	//Spanws scroll keys
	public static KeyCode[] cancelSpawnsorKeys = null;
	public static KeyCode[] passSpawnsorLetterKeys = null;
    public static KeyCode[] applySpawnsorKeys = null;
	public static KeyCode[] removeSpawnsorLetterKeys = null;
	
	public static KeyCode[] grabLetterKeys = null;

    public static KeyCode menuBack;
	
	/// <summary>
	/// Latch set by LiftKeyPressed and cleared in LateUpdate, so once a lift key is seen, every
	/// later call in the same frame also reports true.
	/// </summary>
	public static bool liftkeyPressed = false;
	
	/// <summary>
	/// Absolute horizontal value from the previous HorizontalInput call; it tells a rising or held
	/// stick from one being released.
	/// </summary>
	private static float lastHorizontalInput = 0f;
	/// <summary>
	/// Edge latches for the movement axes: set when the axis first passes the sensitivity, cleared
	/// when it falls back under it.
	/// </summary>
	public static bool horizontalInputDownAlready = false;

	public static bool verticalInputDownAlready = false;

	/// <summary>
	/// D-pad edge state per axis: the Down flags are true only on the check where the axis first
	/// passes the sensitivity, and the DownAlready flags hold while it stays past it.
	/// </summary>
	public static bool m_DpadInputDown_X = false;
	public static bool m_DpadInputDown_Y = false;
	public static bool m_DpadInputDownAlready_X = false;
	public static bool m_DpadInputDownAlready_Y = false;
	
	/// <summary>
	/// Analog action latches kept by Update and LateUpdate; they limit ActionKeyDown to one report
	/// per press and decide when ActionKeyUp may report.
	/// </summary>
	private static bool actionKeyDownAlready = false;
	private static bool actionInputUpAlready = false;
	
	private static WiiUInputDetector wiiUInputDetector;
	
	public static string horizontalAxe;
	public static string verticalAxe;

	/// <summary>
	/// Per-frame results and guards of the axis edge checks. LateUpdate clears the guards, so each
	/// Check method does its work once per frame, whichever caller reaches it first.
	/// </summary>
	private static bool mControllerAxesPressed = false;
	private static bool mControllerVerticalAxesPressed = false;
	private static bool mAlreadCheckedHorizontalInput = false;
	private static bool mAlreadCheckedVerticalInput = false;
	
	private static bool m_AlreadCheckedDpadInput = false;

	/// <summary>
	/// Advanced only through SetInputTime, which Update calls with Time.deltaTime;
	/// RemoveSpawnsorLetterBoardKeyTapped measures against keyPressTime on this clock.
	/// </summary>
	private static float inputTime; 	// an kleinen Stellen von Eingaben Aufsummiert, ähnlich wie Time.time
	private static float keyPressTime; 	// Stelle, wann RemovedSpawnsorLetterBoard Taste gedrückt wurde
	
	/// <summary>
	/// Set by SetupControllerInput when the controller name falls into its PS4 branch;
	/// DefineInputAxes then chooses the PS4 axis names.
	/// </summary>
	private static bool mUsePS4Mapping = false;
	
	/// <summary>
	/// Loaded from the saved "altKeyboard" value in DefinePCKeys; when true, DefinePCKeys applies
	/// the alternative key assignments.
	/// </summary>
	private bool mAlternativeKeyboardMapping = false;

	public static bool actionKeyWasActivated = false;

	//** For mobile try out Stuff **//
	public static TouchJoystick m_TouchJoyStick;

	/// <summary>
	/// Only ever set to true, by ActionKeyPressed, which returns it.
	/// </summary>
	public static bool actionKeyPressed = false;


	/// <summary>
	/// Registers the touch joystick whose buttons, swipes and stick values are merged into the
	/// queries below; while it is null, those touch checks are skipped.
	/// </summary>
	public static void SetTouchJoyStick(TouchJoystick _stick)
	{ m_TouchJoyStick = _stick; }
	
	private void Awake()
	{
		// Destroys the whole duplicate GameObject, not just this component, and leaves mInstance
		// pointing at the first instance.
		if (mInstance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		mInstance = this;
	}
	
	// Use this for initialization
	private void Start()
	{
		//Set all Axis on NOTHING to prevent null Errors when No Controller is Active
		horizontalAxe = "NOTHING";
		// Order matters. DefinePCKeys creates the arrays that the controller setup methods write
		// into, and DefineInputAxes sets default axis names. SetupControllerInput runs last, so a
		// controller layout's axis names win over those defaults.
		verticalAxe = "NOTHING";
		mActionAxisName = "NOTHING";


		// On the consoles, the placeholder name is not empty and matches no listed controller, so
		// SetupControllerInput falls through to its OS branch and applies a layout at once.
		// Elsewhere, the empty name makes it return early until CheckControllerConnection finds a
		// joystick.
		if (DeveloperCfg.IsXBoxOne() || DeveloperCfg.IsPS4())
		{ mConnectedControllerName = "NotConnected"; }
		else
		{ mConnectedControllerName = string.Empty; } 

		DefinePCKeys();
		DefineInputAxes();
		SetupControllerInput();

		// Applies the Windows layout again on Xbox One, so its button and d-pad assignments hold
		// whichever OS branch ran above.
		if (DeveloperCfg.IsXBoxOne())
		{ SetupControllerWindows(); }

		MyInput.lastHorizontalInput = 0f;
		MyInput.horizontalInputDownAlready = false;
		MyInput.actionKeyDownAlready = false;
		// Starting armed means ActionKeyUp ignores the analog action axis until Update has seen it
		// read -1.
		MyInput.actionInputUpAlready = true;
		// The detector must sit on the same GameObject, because every Nintendo branch below
		// dereferences it.
		MyInput.wiiUInputDetector = base.GetComponent<WiiUInputDetector>();

		MyInput.inputTime = 0f;
		MyInput.keyPressTime = 0f;
	}

	// Update is called once per frame
	private void Update()
	{
		// The joystick name list is polled only off the consoles, where it decides the layout.
		if (DeveloperCfg.IsXBoxOne() == false && DeveloperCfg.IsPS4() == false)
		{ CheckControllerConnection(); }

		// Runs the edge detectors for this frame. If another script already called a query that
		// triggers them this frame, their guard makes these calls no-ops, so an edge is never
		// computed twice.
		CheckHorizontalInput(0.7f);
		CheckVerticalInput(0.7f);
		CheckDPadInput(0.7f);

		// Runs after the horizontal check because it reads the horizontal edge computed above.
		CheckKeyboardControllerUseage();

		// Clears the down latch once the action axis leaves -1, so the next full press counts
		// again in ActionKeyDown.
		if (actionKeyDownAlready && Input.GetAxis(mActionAxisName) >= 0f)
		{ actionKeyDownAlready = false; }

		// Disarms the up latch when the raw action axis reads -1, so ActionKeyUp reports once it
		// returns to 0 or above; releasing the grab-letter key has the same effect.
		if (actionInputUpAlready && Input.GetAxisRaw(mActionAxisName) == -1f)
		{ actionInputUpAlready = false; }
		if (MyInput.grabLetterKeys != null && Input.GetKeyUp(MyInput.grabLetterKeys[0]))
		{ actionInputUpAlready = false; }

		// Feeds the clock used for tap timing in RemoveSpawnsorLetterBoardKeyTapped.
		SetInputTime(Time.deltaTime);
	}
	
	public static MyInput GetInstance()
	{ return MyInput.mInstance; }
	
	private void CheckControllerConnection()
	{
		// Walks Unity's joystick name list and counts empty entries in num. A non-empty name is
		// skipped if an ASCII round trip changes it after the © sign is removed, since any
		// non-ASCII character becomes '?'. If every entry is empty, nothing changes and the last
		// layout stays.
		string[] joystickNames = Input.GetJoystickNames();
		int num = 0;
		for (int i = 0; i < joystickNames.Length; i++)
		{
			if (joystickNames[i] == string.Empty)
			{ num++; }
			else
			{
				string str = joystickNames[i].Replace("©", string.Empty);
				string @string = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(str));
				if (@string != str)
				{ continue; }
				else
				{
					// Compares the entry at index num, not at i. Example: with names ["", "PadA"],
					// i=0 makes num 1, then i=1 passes the ASCII test and joystickNames[1] "PadA"
					// is stored. A change re-runs SetupControllerInput and ends the scan.
					if (joystickNames[num] != MyInput.mConnectedControllerName)
					{
						MyInput.mConnectedControllerName = joystickNames[num];
						SetupControllerInput();
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Level test on the d-pad X axis: "right" needs a value above +sensitivity, "left" one below
	/// -sensitivity, and any other string gives false. Example at 0.7: 0.8 with "right" is true,
	/// and -0.5 with "left" is false.
	/// </summary>
	public static bool IsDpadXPressed(string direction, float sensitivity)
	{
		bool result = false;
		
		float num = Input.GetAxis(m_DPadAxis_X);
		
		switch (direction)
		{
		case "right":
			if (num > sensitivity)
			{ result = true; }
			break;

		case "left":
			if (num < -sensitivity)
			{ result = true; }
			break;

		default:
			break;
		}
		
		return result;
	}
	
	/// <summary>
	/// Same test on the Y axis. Here "right" means positive Y and "left" negative, which is how the
	/// Differential up and down helpers call it.
	/// </summary>
	public static bool IsDpadYPressed(string direction, float sensitivity)
	{
		bool result = false;
		
		float num = Input.GetAxis(m_DPadAxis_Y);
		
		switch (direction)
		{
		case "right":
			if (num > sensitivity)
			{ result = true; }
			break;

		case "left":
			if (num < -sensitivity)
			{ result = true; }
			break;

		default:
			break;
		}
		
		return result;
	}
	
	/// <summary>
	/// Edge version of IsDpadXPressed. CheckDPadInput runs first, so a caller gets this frame's
	/// edge even before MyInput's Update has run.
	/// </summary>
	public static bool IsDpadXDown(string direction, float sensitivity)
	{
		CheckDPadInput(0.7f);
		bool flag = false;

		float num = Input.GetAxis(m_DPadAxis_X);

		switch (direction)
		{
		case "right":
			if (num > sensitivity)
			{ flag = true; }
			break;
			
		case "left":
			if (num < -sensitivity)
			{ flag = true; }
			break;
		}
		// The edge itself always uses 0.7. Example: with sensitivity 0.5 and the axis at 0.6, flag
		// is true but the edge never fired, so the result is false.
		return MyInput.m_DpadInputDown_X && flag;
	}
	
	/// <summary>
	/// Y counterpart of IsDpadXDown, with "right" meaning positive and "left" negative.
	/// </summary>
	public static bool IsDpadYDown(string direction, float sensitivity)
	{
		CheckDPadInput(0.7f);
		bool flag = false;
		
		float num = Input.GetAxis(m_DPadAxis_Y);
		
		switch (direction)
		{
		case "right":
			if (num > sensitivity)
			{ flag = true; }
			break;

		case "left":
			if (num < -sensitivity)
			{ flag = true; }
			break;
		}
		return MyInput.m_DpadInputDown_Y && flag;
	}

	/// <summary>
	/// Public, so other code can advance the same clock; Update is the only caller here.
	/// </summary>
	public static void SetInputTime(float deltaTime)
	{ MyInput.inputTime += deltaTime; }	// an kleinen Stellen von Eingaben Aufsummiert, ähnlich wie Time.time

	/// <summary>
	/// Runs after every Update this frame. It clears the once-per-frame guards and the lift latch
	/// for the next frame and arms the action latches from this frame's axis values.
	/// </summary>
	private void LateUpdate()
	{
		MyInput.liftkeyPressed = false;
		MyInput.mAlreadCheckedHorizontalInput = false;
		MyInput.mAlreadCheckedVerticalInput = false;

		MyInput.m_AlreadCheckedDpadInput = false;

		// A raw action axis of exactly +1 re-arms the up latch; until then, ActionKeyUp reports on
		// any frame the axis reads 0 or above.
		if (Input.GetAxisRaw(mActionAxisName) == 1f)
		{ MyInput.actionInputUpAlready = true; }

		// After a frame with the axis at -1, this latch blocks ActionKeyDown until Update sees the
		// axis leave -1.
		if (Input.GetAxis(mActionAxisName) == -1f)
		{ MyInput.actionKeyDownAlready = true; }

		// Holding the grab-letter key keeps the up latch disarmed.
		if (MyInput.grabLetterKeys != null && Input.GetKey(MyInput.grabLetterKeys[0]))
		{ MyInput.actionInputUpAlready = false; }
	}
	
	private void DefineInputAxes()
	{
		// The PS4 branch leaves mActionAxisName unchanged. The OSX player and editor get the OSX
		// axis set, and every other platform gets the default names.
		if (MyInput.mUsePS4Mapping == true)
		{
			MyInput.horizontalAxe = "PS4_HORIZONTAL";
			MyInput.verticalAxe = "PS4_VERTICAL";
		}
		else if (Application.platform == RuntimePlatform.OSXPlayer || 
		         Application.platform == RuntimePlatform.OSXEditor)
		{
			MyInput.horizontalAxe = "Horizontal_OSX";
			MyInput.verticalAxe = "Vertical_OSX";
			mActionAxisName = "Action_OSX";
		}
		else
		{
			MyInput.horizontalAxe = "Horizontal";
			MyInput.verticalAxe = "Vertical";
			mActionAxisName = "Action";
		}
	}
	
	/// <summary>
	/// Nintendo platforms read the detector's A down edge instead of throwKeys; on every platform,
	/// the mobile up arrow also counts.
	/// </summary>
	public static bool ThrowKeyDown()
	{
		bool flag = false;
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.DownButtonA)
			{
				flag = true;
			}
		}
		else
		{
			KeyCode[] array = MyInput.throwKeys;
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKeyDown(key))
				{
					flag = true;
					break;
				}
			}
		}

		if (MobileManager.Instance.upArrow)
			flag = true;

		return flag;
	}
	
	/// <summary>
	/// Down edge of any jump key (B on Nintendo), plus the touch joystick's jump button when one is
	/// registered.
	/// </summary>
	public static bool JumpKeyDown()
	{
		bool flag = false;
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.DownButtonB)
			{
				flag = true;
			}
		}
		else
		{
			KeyCode[] array = MyInput.jumpKeys;
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKeyDown(key))
				{
					flag = true;
					break;
				}
			}
		}

		if (MyInput.m_TouchJoyStick != null)
		if (MyInput.m_TouchJoyStick.IsJumpKeyDown())
			flag = true;

		return flag;
	}
	
	/// <summary>
	/// Held counterpart of JumpKeyDown; the touch joystick is not consulted here.
	/// </summary>
	public static bool JumpKeyPressed()
	{
		bool flag = false;
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.PressedButtonB)
			{
				flag = true;
			}
		}
		else
		{
			KeyCode[] array = MyInput.jumpKeys;
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKey(key))
				{
					flag = true;
					break;
				}
			}
		}
		return flag;
	}
	
	/// <summary>
	/// Reads slot 2 of jumpKeys, which exists only when DefinePCKeys allocated controller slots. It
	/// holds KeyCode.None until a controller setup method fills it.
	/// </summary>
	public static bool JoystickJumpPressed()
	{ return Input.GetKey(MyInput.jumpKeys[2]); }
	
	/// <summary>
	/// Only ever sets liftkeyPressed to true, so the result is true if any call this frame saw a
	/// lift key, until LateUpdate clears it.
	/// </summary>
	public static bool LiftKeyPressed()
	{
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.PressedButtonA)
			{
				MyInput.liftkeyPressed = true;
			}
		}
		else
		{
			KeyCode[] array = MyInput.liftKeys;
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKey(key))
				{
					MyInput.liftkeyPressed = true;
					break;
				}
			}
		}
		return MyInput.liftkeyPressed;
	}
	
	/// <summary>
	/// Down edge of the controller lift button in slot 2.
	/// </summary>
	public static bool GamePadLiftKeyDown()
	{ return Input.GetKeyDown(MyInput.liftKeys[2]); }

	/// <summary>
	/// True while any of the four keyboard horizontal keys is held.
	/// </summary>
	public static bool HorizontalKey()
	{
		bool flag = false;
		KeyCode[] array = MyInput.horizontalInputs;
		for (int i = 0; i < array.Length; i++)
		{
			KeyCode key = array[i];
			if (Input.GetKey(key))
			{
				flag = true;
				break;
			}
		}
		return flag;
	}
	
	/// <summary>
	/// Uses a 0.1 margin on the raw axis, so "left" needs -0.9 or lower and "right" 0.9 or higher.
	/// A held mobile arrow, or a d-pad X value past 0.7 in the same direction, also counts.
	/// </summary>
	public static bool HorizontalKeyPressed(string direction)
	{
		bool result = false;
		
		float axisRaw = Input.GetAxisRaw(MyInput.horizontalAxe);
		
		float num = 0.1f;

		switch (direction)
		{
		case "left":
			if (axisRaw <= -1f + num || MobileManager.Instance.leftArrow)
				result = true;
			break;

		case "right":
			if (axisRaw >= 1f - num || MobileManager.Instance.rightArrow)
				result = true;
			break;

		default:
			break;
		}

		return result || MyInput.IsDpadXPressed(direction, 0.7f);
	}
	
	/// <summary>
	/// Only a raw value of exactly ±1 on either movement axis counts; a stick tilted to 0.8 returns
	/// false.
	/// </summary>
	public static bool MoveAxesPressed()
	{
		bool result = false;
		Vector2 vector = new Vector2(Input.GetAxisRaw(MyInput.horizontalAxe), Input.GetAxisRaw(MyInput.verticalAxe));
		if (vector.x == 1f || vector.x == -1f || vector.y == 1f || vector.y == -1f)
		{ result = true; }
		return result;
	}
	
	/// <summary>
	/// Stateful: true while the horizontal magnitude is non-zero and not below the previous call's.
	/// Successive calls with 0.3, 0.6, 0.6, 0.4 and 0 give true, true, true, false, false. Two
	/// calls in one frame compare the value with itself, so the second is true whenever the value
	/// is non-zero.
	/// </summary>
	public static bool HorizontalInput()
	{
		bool result = false;
		float num = Mathf.Abs(GetHorizontalAxisValue());
		if (num >= MyInput.lastHorizontalInput && num != 0f)
		{ result = true; }
		MyInput.lastHorizontalInput = num;
		return result;
	}
	
	/// <summary>
	/// Slots 0 and 2 of horizontalInputs are the left keys (A, LeftArrow), and slots 1 and 3 are
	/// the right keys. Of the four left/right helpers, only LeftKeyDown and RightKeyPressed also
	/// read the mobile arrows.
	/// </summary>
	public static bool LeftKeyDown()
	{
		bool result = false;
		if (Input.GetKeyDown(MyInput.horizontalInputs[0]) || Input.GetKeyDown(MyInput.horizontalInputs[2]) || MobileManager.Instance.leftArrow)
		{ result = true; }

		return result;
	}

	public static bool LeftKeyPressed()
	{
		bool result = false;
		if (Input.GetKey(MyInput.horizontalInputs[0]) || Input.GetKey(MyInput.horizontalInputs[2]))
		{ result = true; }

		return result;
	}

	public static bool RightKeyDown()
	{
		bool result = false;
		if (Input.GetKeyDown(MyInput.horizontalInputs[1]) || Input.GetKeyDown(MyInput.horizontalInputs[3]))
		{ result = true; }

		return result;
	}

	public static bool RightKeyPressed()
	{
		bool result = false;
		if (Input.GetKey(MyInput.horizontalInputs[1]) || Input.GetKey(MyInput.horizontalInputs[3]) || MobileManager.Instance.rightArrow)
		{ result = true; }
		
		return result;
	}
	
	/// <summary>
	/// In verticalInputs, slots 0 and 2 are up (W, UpArrow) and slots 1 and 3 are down (S,
	/// DownArrow).
	/// </summary>
	public static bool UpKeyDown()
	{
		bool result = false;
		if (Input.GetKeyDown(MyInput.verticalInputs[0]) || Input.GetKeyDown(MyInput.verticalInputs[2]))
		{ result = true; }

		return result;
	}

	public static bool DownKeyDown()
	{
		bool result = false;
		if (Input.GetKeyDown(MyInput.verticalInputs[1]) || Input.GetKeyDown(MyInput.verticalInputs[3]))
		{ result = true; }

		return result;
	}
	
	public static bool IsKeyboardInUse()
	{ return MyInput.mKeyboardUsed; }
	
	/// <summary>
	/// Picks the last-used device in priority order. A key-down this frame means keyboard, unless
	/// it was one of JoystickButton0..19; these are consecutive KeyCode values, so JoystickButton0
	/// + i walks them. With no qualifying input, the previous value is kept.
	/// </summary>
	public static void CheckKeyboardControllerUseage()
	{
		if (Input.anyKeyDown)
		{
			MyInput.mKeyboardUsed = true;
			for (int i = 0; i < 20; i++)
			{
				if (Input.GetKeyDown(KeyCode.JoystickButton0 + i))
				{
					MyInput.mKeyboardUsed = false;
					break;
				}
			}
		}
		else if (MyInput.HorizontalAxeDown("right", 0.7f) || MyInput.HorizontalAxeDown("left", 0.7f))
		{
			MyInput.mKeyboardUsed = false;
			// An axis edge counts as controller use only when no horizontal keyboard key is held,
			// pressed or released this frame.
			for (int i = 0; i < MyInput.horizontalInputs.Length; i++)
			{
				if (Input.GetKey(MyInput.horizontalInputs[i]) || 
				    Input.GetKeyUp(MyInput.horizontalInputs[i]) || 
				    Input.GetKeyDown(MyInput.horizontalInputs[i]))
				{
					MyInput.mKeyboardUsed = true;
					break;
				}
			}
		}
		else if (Input.GetAxis(mActionAxisName) == -1f && !MyInput.actionKeyDownAlready)
		{
			MyInput.mKeyboardUsed = false;
			for (int i = 0; i < MyInput.actionKeys.Length; i++)
			{
				if (Input.GetKey(MyInput.actionKeys[i]))
				{
					MyInput.mKeyboardUsed = true;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the latest horizontal edge flag without running the check, so before Update or a
	/// HorizontalAxeDown call it may still hold the previous frame's value.
	/// </summary>
	public static bool IsControllerAxesPressedThisFrame()
	{ return MyInput.mControllerAxesPressed; }
	
	/// <summary>
	/// Same set of keys as HorizontalKey; true while any of them is held.
	/// </summary>
	public static bool AnyHorizontalInputPressed()
	{
		bool result = false;
		for (int i = 0; i < MyInput.horizontalInputs.Length; i++)
		{
			if (Input.GetKey(MyInput.horizontalInputs[i]))
			{
				result = true;
				break;
			}
		}
		return result;
	}
	
	public static bool AnyVerticalInputPressed()
	{
		bool result = false;
		for (int i = 0; i < MyInput.verticalInputs.Length; i++)
		{
			if (Input.GetKey(MyInput.verticalInputs[i]))
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Keys and d-pad count while held, but HorizontalAxeDown is an edge, so the stick counts only
	/// on the frame it first passes 0.7.
	/// </summary>
	public static bool IsHorizontalInputPressedRight()
	{
		if (RightKeyPressed() || HorizontalAxeDown("right", 0.7f) || IsDpadXPressed("right", 0.7f))
		{ return true; }

		return false;
	}

	public static bool IsHorizontalInputPressedLeft()
	{
		if (LeftKeyPressed() || HorizontalAxeDown("left", 0.7f) || IsDpadXPressed("left", 0.7f))
		{ return true; }

		return false;
	}
	
	/// <summary>
	/// Since &amp;&amp; binds tighter than ||, the stick edge counts only while no horizontal
	/// keyboard key is held, while keyboard and d-pad edges count regardless. A right swipe on the
	/// registered touch joystick also counts.
	/// </summary>
	public static bool DiferentialRightKeyDown()
	{ 
		bool result = false;
		if (RightKeyDown() || !MyInput.AnyHorizontalInputPressed() && MyInput.HorizontalAxeDown("right", 0.7f) || IsDpadXDown("right", 0.7f))
		{ result = true; }

		if (MyInput.m_TouchJoyStick != null)
			if (MyInput.m_TouchJoyStick.RightSwipe())
				result = true;

		return result;
	}

	public static bool DiferentialLeftKeyDown()
	{ 
		bool result = false;
		if (LeftKeyDown() || !MyInput.AnyHorizontalInputPressed() && MyInput.HorizontalAxeDown("left", 0.7f) || IsDpadXDown("left", 0.7f))
		{ result = true; }

		if (MyInput.m_TouchJoyStick != null)
			if (MyInput.m_TouchJoyStick.LeftSwipe())
				result = true;

		return result;
	}
	
	/// <summary>
	/// VerticalAxeDown(1) is the up direction, and IsDpadYDown("right") tests positive d-pad Y.
	/// </summary>
	public static bool DiferentialUpKeyDown()
	{ 
		bool result = false;
		if (UpKeyDown() || !MyInput.AnyVerticalInputPressed() && MyInput.VerticalAxeDown(1, 0.7f) || IsDpadYDown("right", 0.7f))
		{ result = true; }

		return result;
	}

	/// <summary>
	/// Down counterpart: VerticalAxeDown(-1) and the negative d-pad Y direction.
	/// </summary>
	public static bool DiferentialDownKeyDown()
	{ 
		bool result = false;
		if (DownKeyDown() || !MyInput.AnyVerticalInputPressed() && MyInput.VerticalAxeDown(-1, 0.7f) || IsDpadYDown("left", 0.7f))
		{ result = true; }

		return result;
	}
	
	/// <summary>
	/// Level test on the smoothed axis plus the touch joystick's X. Example: axis 0.5 plus touch
	/// 0.3 gives 0.8, which is above 0.7, so "right" is true, though neither value alone would
	/// pass.
	/// </summary>
	public static bool HorizontalAxePressed(string direction, float sensitivity)
	{
		bool result = false;
		float num = Input.GetAxis(MyInput.horizontalAxe);

		if (MyInput.m_TouchJoyStick != null)
			num += MyInput.m_TouchJoyStick.GetX();

		switch (direction)
		{
		case "right":
			if (num > sensitivity)
			{ result = true; }
			break;

		case "left":
			if (num < -sensitivity)
			{ result = true; }
			break;

		default:
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Runs the horizontal edge check, then needs both this frame's edge and the axis past
	/// sensitivity in the asked direction; the touch joystick is not included.
	/// </summary>
	public static bool HorizontalAxeDown(string direction, float sensitivity)
	{
		CheckHorizontalInput(0.7f);
		bool flag = false;
		float num = Input.GetAxis(MyInput.horizontalAxe);
		switch (direction)
		{
		case "right":
			if (num > sensitivity)
			{ flag = true; }
			break;

		case "left":
			if (num < -sensitivity)
			{ flag = true; }
			break;
		}
		return MyInput.mControllerAxesPressed && flag;
	}
	
	/// <summary>
	/// Edge detector per d-pad axis. X at 0.9 sets Down and DownAlready; at 0.95 on the next frame,
	/// Down clears; at 0.2 both clear; at -0.8 Down fires again. Both directions share one latch,
	/// so moving straight from +0.9 to -0.9 without dropping under the sensitivity gives no new
	/// edge.
	/// </summary>
	public static void CheckDPadInput(float _sensitivity = 0.7f)
	{
		if (MyInput.m_AlreadCheckedDpadInput)
		{ return; }

		MyInput.m_AlreadCheckedDpadInput = true;
		float axis_X = Input.GetAxis(m_DPadAxis_X);
		float axis_Y = Input.GetAxis(m_DPadAxis_Y);

		if (!MyInput.m_DpadInputDownAlready_X)
		{
			if (axis_X > _sensitivity || axis_X < -_sensitivity)
			{
				MyInput.m_DpadInputDown_X = true;
				MyInput.m_DpadInputDownAlready_X = true;
			}
		}
		else
		{ MyInput.m_DpadInputDown_X = false; }

		if (!MyInput.m_DpadInputDownAlready_Y)
		{
			if (axis_Y > _sensitivity || axis_Y < -_sensitivity)
			{
				MyInput.m_DpadInputDown_Y = true;
				MyInput.m_DpadInputDownAlready_Y = true;
			}
		}
		else
		{ MyInput.m_DpadInputDown_Y = false; }

		// Dropping under the sensitivity re-arms the axis for its next edge.
		if (Mathf.Abs(axis_X) < _sensitivity)
		{
			MyInput.m_DpadInputDown_X = false;
			MyInput.m_DpadInputDownAlready_X = false;
		}

		if (Mathf.Abs(axis_Y) < _sensitivity)
		{
			MyInput.m_DpadInputDown_Y = false;
			MyInput.m_DpadInputDownAlready_Y = false;
		}
	}
	
	/// <summary>
	/// Same edge scheme for the movement axis, with the result in mControllerAxesPressed. Example
	/// at 0.7: frames reading 0.9, 0.95, 0.3 and 0.8 give true, false, false, true.
	/// </summary>
	public static void CheckHorizontalInput(float _sensitivity = 0.7f)
	{
		if (MyInput.mAlreadCheckedHorizontalInput)
		{ return; }
		
		MyInput.mAlreadCheckedHorizontalInput = true;
		
		float axis = Input.GetAxis(MyInput.horizontalAxe);

		if (!MyInput.horizontalInputDownAlready)
		{
			if (axis > _sensitivity || axis < -_sensitivity)
			{
				MyInput.horizontalInputDownAlready = true;
				MyInput.mControllerAxesPressed = true;
			}
		}
		else
		{ MyInput.mControllerAxesPressed = false; }
		
		if (Mathf.Abs(axis) < _sensitivity)
		{
			MyInput.horizontalInputDownAlready = false;
			MyInput.mControllerAxesPressed = false;
		}
	}

	/// <summary>
	/// Vertical counterpart, with the result in mControllerVerticalAxesPressed.
	/// </summary>
	public static void CheckVerticalInput(float _sensitivity = 0.7f)
	{
		if (MyInput.mAlreadCheckedVerticalInput)
		{ return; }
		
		MyInput.mAlreadCheckedVerticalInput = true;
		
		float axis = Input.GetAxis(MyInput.verticalAxe);
		
		if (!MyInput.verticalInputDownAlready)
		{
			if (axis > _sensitivity || axis < -_sensitivity)
			{
				MyInput.verticalInputDownAlready = true;
				MyInput.mControllerVerticalAxesPressed = true;
			}
		}
		else
		{ MyInput.mControllerVerticalAxesPressed = false; }
		
		if (Mathf.Abs(axis) < _sensitivity)
		{
			MyInput.verticalInputDownAlready = false;
			MyInput.mControllerVerticalAxesPressed = false;
		}
	}
	
	/// <summary>
	/// Direction 1 is up, -1 is down, and any other value gives false. The raw-axis or mobile-arrow
	/// test and the vertical edge flag must both hold, so a mobile arrow counts only on a frame
	/// where the axis edge also fired.
	/// </summary>
	public static bool VerticalAxeDown(int direction, float sensitivity)
	{
		CheckVerticalInput(0.7f);
		
		bool result = false;
		float axisRaw = Input.GetAxisRaw(MyInput.verticalAxe);

		switch (direction)
		{
		case 1:
			if (axisRaw > sensitivity || MobileManager.Instance.upArrow)
			{ result = true; }
			break;

		case -1:
			if (axisRaw < -sensitivity || MobileManager.Instance.downArrow)
			{ result = true; }
			break;

		default:
			break;
		}	

		return result && MyInput.mControllerVerticalAxesPressed;
	}

	//************ Action Buttons ***********//

	public static bool ActionKeyUp()
	{
		// Nintendo uses the ZR up edge. Elsewhere, it reports a keyboard action key release, the
		// analog axis on any frame it reads 0 or above while actionInputUpAlready is false, or a
		// grab-letter key release when the layout defines one. A touch ending on index 0 or 1 also
		// counts.
		bool result = false;
		
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.UpButtonZR)
			{ result = true; }
		}
		else
		{
			KeyCode[] array = MyInput.actionKeys;
			
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKeyUp(key))
				{
					result = true;
					break;
				}
			}
			if (Input.GetAxisRaw(mActionAxisName) >= 0f && !MyInput.actionInputUpAlready)
			{
				result = true;
			}
			if (MyInput.grabLetterKeys != null && Input.GetKeyUp(MyInput.grabLetterKeys[0]))
			{
				result = true;
			}
		}
		if (MyInput.m_TouchJoyStick != null)
		{
			if (MyInput.m_TouchJoyStick.DoesTouchEnd(0) || MyInput.m_TouchJoyStick.DoesTouchEnd(1))
			{ result = true; }
		}
		
		return result;
	}
	
	public static bool ActionKeyDown()
	{
		// The analog axis counts only at exactly -1, and only before LateUpdate sets
		// actionKeyDownAlready. Example: axis at -1 on frames 5 to 8 gives true on frame 5 only;
		// after it reads 0 or above, the next press counts again.
		bool result = false;

		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.DownButtonZR)
			{ result = true; }
		}
		else
		{
			KeyCode[] array = MyInput.actionKeys;
			
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKeyDown(key))
				{
					result = true;
					break;
				}
			}
			if (Input.GetAxis(mActionAxisName) == -1f && !MyInput.actionKeyDownAlready)
			{
				result = true;
			}
			if (MyInput.grabLetterKeys != null && Input.GetKeyDown(MyInput.grabLetterKeys[0]))
			{
				result = true;
			}
		}
		if (MyInput.m_TouchJoyStick != null)
		{
			if (MyInput.m_TouchJoyStick.DoesTouchBegin(1, false))
			{ result = true; }
		}
		
		return result;
	}
	
	/// <summary>
	/// The keyboard part uses GetKeyDown, so it is true only on the frame a key goes down; the
	/// touch drop-letter button or the mobile down arrow also count.
	/// </summary>
	public static bool LayDownKeyPressed()
	{
		bool result = false;
		KeyCode[] array = MyInput.layDownKeys;
		
		for (int i = 0; i < array.Length; i++)
		{
			KeyCode key = array[i];
			if (Input.GetKeyDown(key))
			{
				result = true;
				break;
			}
		}

		if ((MyInput.m_TouchJoyStick != null && MyInput.m_TouchJoyStick.DropLetterDown()) || MobileManager.Instance.downArrow)
			result = true;

		return result;
	}
	
	public static bool ActionKeyPressed()
	{
		// Sets the shared actionKeyPressed flag from held keys, the action axis at -1, or the
		// grab-letter key. The touch action button raises it only while actionKeyWasActivated is
		// false, then sets that field, so a held touch button counts once until
		// actionKeyWasActivated is cleared.
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.PressedButtonZR)
			{
				actionKeyPressed = true;
			}
		}
		else
		{
			KeyCode[] array = MyInput.actionKeys;
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKey(key))
				{
					actionKeyPressed = true;
					break;
				}
			}
			if (Input.GetAxis(mActionAxisName) == -1f)
			{
				actionKeyPressed = true;
			}
			if (MyInput.grabLetterKeys != null && Input.GetKey(MyInput.grabLetterKeys[0]))
			{
				actionKeyPressed = true;
			}
		}
		if (MyInput.m_TouchJoyStick != null)
		{
			if (MyInput.m_TouchJoyStick.GetActionButtonState() && !MyInput.actionKeyWasActivated)
			{
				MyInput.actionKeyWasActivated = true;
				actionKeyPressed = true;
			}
		}		
		return actionKeyPressed;
	}

    //************ Menu Buttons ***********//

    public static bool MenuActionKeyDown()
    {
        // Slot 1 of menuActionKeys holds the controller confirm button set by the layouts, and
        // slot 0 is Return; Nintendo uses the A down edge.
        bool flag = false;
        if (PlatformIndependant.RunsOnNintendoPlatform())
        {
            if (wiiUInputDetector.DownButtonA)
            {
                flag = true;
            }
        }
        else
        {
            KeyCode[] array = MyInput.menuActionKeys;
            for (int i = 0; i < array.Length; i++)
            {
                KeyCode key = array[i];
                if (Input.GetKeyDown(key))
                {
                    flag = true;
                    break;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Held counterpart of MenuActionKeyDown.
    /// </summary>
    public static bool MenuActionKeyPressed()
    {
        bool flag = false;
        if (PlatformIndependant.RunsOnNintendoPlatform())
        {
            if (wiiUInputDetector.PressedButtonA)
            {
                flag = true;
            }
        }
        else
        {
            KeyCode[] array = MyInput.menuActionKeys;
            for (int i = 0; i < array.Length; i++)
            {
                KeyCode key = array[i];
                if (Input.GetKey(key))
                {
                    flag = true;
                    break;
                }
            }
        }
        return flag;
    }

    public static bool EscKeyDown()
    { return false; }

	/// <summary>
	/// Slot 1 is the layout's start button, so this needs controller slots to have been allocated.
	/// </summary>
	public static bool StartButtonDown()
	{ return Input.GetKeyDown(MyInput.menuActivationKeys[1]); }

    public static bool MenuActivationKeyDown()
    {
        // Escape or the layout's start button; Nintendo uses the Plus down edge.
        bool result = false;

        if (PlatformIndependant.RunsOnNintendoPlatform())
        {
            if (wiiUInputDetector.DownButtonPlus)
            { result = true; }
        }
        else
        {
            KeyCode[] array = MyInput.menuActivationKeys;

            for (int i = 0; i < array.Length; i++)
            {
                KeyCode key = array[i];
                if (Input.GetKeyDown(key))
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    public static bool MenuActivationKeyPressed()
    {
        bool result = false;

        if (PlatformIndependant.RunsOnNintendoPlatform())
        {
            if (wiiUInputDetector.PressedButtonPlus)
            { result = true; }
        }
        else
        {
            KeyCode[] array = MyInput.menuActivationKeys;

            for (int i = 0; i < array.Length; i++)
            {
                KeyCode key = array[i];
                if (Input.GetKey(key))
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    public static bool MenuBackKeyDown()
    {
        // menuBack is a single joystick button, set by DefinePCKeys and by each layout; no
        // keyboard key is checked here.
        bool result = false;

        if (PlatformIndependant.RunsOnNintendoPlatform())
        {
            if (wiiUInputDetector.DownButtonB)
            { result = true; }
        }
        else if (Input.GetKeyDown(menuBack))
        { result = true; }
        return result;
    }

    //************ Scramble Buttons ***********//

	public static bool ScrambleActivationDown()
	{
		// Only the Nintendo branch is checked: true when the detector reports the X down edge
		// there, and false on every other platform.
		bool result = false;
		
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.DownButtonX)
			{
				result = true;
			}
		}
		
		return result;
	}

	public static bool PassScrambleKeyDown()
    {
        // Nintendo uses the A down edge; otherwise, Return or the layout's button in slot 1.
        bool result = false;

        if (PlatformIndependant.RunsOnNintendoPlatform())
        {
            if (wiiUInputDetector.DownButtonA)
            {
                result = true;
            }
        }
        else
        {
            KeyCode[] array = MyInput.passScrambleKeys;

            for (int i = 0; i < array.Length; i++)
            {
                KeyCode key = array[i];
                if (Input.GetKeyDown(key))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

	public static bool ScrambleDeactivationDown()
	{
		// Nintendo accepts B or X. Elsewhere, Escape or either controller slot counts; most
		// layouts put two different buttons in slots 1 and 2.
		bool result = false;
		
		if (PlatformIndependant.RunsOnNintendoPlatform())
		{
			if (wiiUInputDetector.DownButtonB || wiiUInputDetector.DownButtonX)
			{
				result = true;
			}
		}
		else
		{
			KeyCode[] array = MyInput.scrambleDeactivationKeys;
			
			for (int i = 0; i < array.Length; i++)
			{
				KeyCode key = array[i];
				if (Input.GetKeyDown(key))
				{
					result = true;
					break;
				}
			}
		}
		
		return result;
	}

    //************ Spawnsor Buttons ***********//

	public static bool PassSpawnsorLetterDown()
    {
        // There is no Nintendo branch, so only the array's keys count.
        bool result = false;

        KeyCode[] array = MyInput.passSpawnsorLetterKeys;
        
        for (int i = 0; i < array.Length; i++)
        {
            KeyCode key = array[i];
            if (Input.GetKeyDown(key))
            {
                result = true;
                break;
            }
        }

        return result;
    }
	
	public static bool RemoveSpawnsorLetterBoardKeyTapped()
	{
		// Tap detection on slot 0, which is Space. Both the down and the up frame must reach this
		// method. Example: press at inputTime 3.2 and release at 3.5 gives 0.3, under 0.5, so
		// true; release at 3.8 gives 0.6, so false.
		bool result = false;
		if (Input.GetKeyDown(MyInput.removeSpawnsorLetterKeys[0]))
		{ MyInput.keyPressTime = MyInput.inputTime; }
		if (Input.GetKeyUp(MyInput.removeSpawnsorLetterKeys[0]) && MyInput.inputTime - MyInput.keyPressTime < 0.5f)
		{ result = true; }

		return result;
	}
	
	/// <summary>
	/// Slot 1 is the controller button set by the layouts.
	/// </summary>
	public static bool RemoveSpawnsorLetterJoyKeyDown()
	{ return Input.GetKeyDown(MyInput.removeSpawnsorLetterKeys[1]); }
	
	public static bool RemoveSpawnsorLetterJoyKeyUp()
	{ return Input.GetKeyUp(MyInput.removeSpawnsorLetterKeys[1]); }
	
	/// <summary>
	/// Down edge of either the keyboard or the controller remove key.
	/// </summary>
	public static bool RemoveSpawnsorLetterKeyDown()
	{
		bool result = false;
		KeyCode[] array = MyInput.removeSpawnsorLetterKeys;
		
		for (int i = 0; i < array.Length; i++)
		{
			KeyCode key = array[i];
			if (Input.GetKeyDown(key))
			{
				result = true;
				break;
			}
		}

		return result;
	}

	public static bool CancelSpawnsorKeyDown()
	{
		bool result = false;
		
		KeyCode[] array = MyInput.cancelSpawnsorKeys;
		
		for (int i = 0; i < array.Length; i++)
		{
			KeyCode key = array[i];
			if (Input.GetKeyDown(key))
			{
				result = true;
				break;
			}
		}
		
		return result;
	}

    public static bool ApplySpawnsorKeyDown()
    {
        bool result = false;

        KeyCode[] array = MyInput.applySpawnsorKeys;

        for (int i = 0; i < array.Length; i++)
        {
            KeyCode key = array[i];
            if (Input.GetKeyDown(key))
            {
                result = true;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Saves the opposite of the current flag, then DefinePCKeys reads it back and rebuilds every
    /// array. On Xbox One, DefinePCKeys skips the saved value, so the mapping does not change
    /// there.
    /// </summary>
    public void ToogleAlternativeKeyboardMapping()
	{
		SaveGameWrapper.getInstance().SetInt("altKeyboard", mAlternativeKeyboardMapping ? 0 : 1);
		DefinePCKeys();
	}
	
	//all allocations are called once in the start function by using DefinePCKeys()
	private void DefinePCKeys(bool _allocateForController = true)
	{
		// The saved value is read only off Xbox One and only when the key exists; otherwise, the
		// flag keeps its current value.
		if (DeveloperCfg.IsXBoxOne() == false)
		{
			if (SaveGameWrapper.getInstance().HasKey("altKeyboard") == true)
			{
				mAlternativeKeyboardMapping = false;
				if (SaveGameWrapper.getInstance().GetInt("altKeyboard") != 0)
				{ mAlternativeKeyboardMapping = true; }
			}
		}
		
		// With controller slots, liftKeys, layDownKeys and jumpKeys get 3 entries (controller in
		// [2]), menuActivationKeys gets 2, and scrambleDeactivationKeys gets 3. The layouts write
		// to these extra slots, so they can run only after an allocation with
		// _allocateForController true.
		int _controllerAllocater = 0;
		
		if (_allocateForController)
		{ _controllerAllocater = 1; }
		
		MyInput.liftKeys = new KeyCode[2 + _controllerAllocater];
		MyInput.liftKeys[0] = KeyCode.W;
		MyInput.liftKeys[1] = KeyCode.UpArrow;
		MyInput.throwKeys = new KeyCode[1];
		MyInput.throwKeys[0] = KeyCode.Space;
		MyInput.layDownKeys = new KeyCode[2 + _controllerAllocater];
		MyInput.layDownKeys[0] = KeyCode.S;
		MyInput.layDownKeys[1] = KeyCode.DownArrow;
		MyInput.actionKeys = new KeyCode[1];
		MyInput.actionKeys[0] = KeyCode.Space;
		MyInput.jumpKeys = new KeyCode[2 + _controllerAllocater];
		MyInput.jumpKeys[0] = KeyCode.W;
		MyInput.jumpKeys[1] = KeyCode.UpArrow;
		MyInput.horizontalInputs = new KeyCode[4];
		MyInput.horizontalInputs[0] = KeyCode.A;
		MyInput.horizontalInputs[1] = KeyCode.D;
		MyInput.horizontalInputs[2] = KeyCode.LeftArrow;
		MyInput.horizontalInputs[3] = KeyCode.RightArrow;

		MyInput.verticalInputs = new KeyCode[4];
		MyInput.verticalInputs[0] = KeyCode.W;
		MyInput.verticalInputs[1] = KeyCode.S;
		MyInput.verticalInputs[2] = KeyCode.UpArrow;
		MyInput.verticalInputs[3] = KeyCode.DownArrow;

		MyInput.menuActivationKeys = new KeyCode[1 + _controllerAllocater];
		MyInput.menuActivationKeys[0] = KeyCode.Escape;
		MyInput.menuActionKeys = new KeyCode[2 + _controllerAllocater];
		MyInput.menuActionKeys[0] = KeyCode.Return;
		MyInput.scrambleActivationKeys = new KeyCode[1 + _controllerAllocater];
		MyInput.scrambleActivationKeys[0] = KeyCode.Return;
		MyInput.passScrambleKeys = new KeyCode[1 + _controllerAllocater];
		MyInput.passScrambleKeys[0] = KeyCode.Return;
		MyInput.scrambleDeactivationKeys = new KeyCode[1 + _controllerAllocater * 2];
		MyInput.scrambleDeactivationKeys[0] = KeyCode.Escape;
		MyInput.passSpawnsorLetterKeys = new KeyCode[1 + _controllerAllocater];
		MyInput.passSpawnsorLetterKeys[0] = KeyCode.Space;
		MyInput.removeSpawnsorLetterKeys = new KeyCode[1 + _controllerAllocater];
		MyInput.removeSpawnsorLetterKeys[0] = KeyCode.Space;
		MyInput.applySpawnsorKeys = new KeyCode[1 + _controllerAllocater];
		MyInput.applySpawnsorKeys[0] = KeyCode.Return;
		MyInput.cancelSpawnsorKeys = new KeyCode[1 + _controllerAllocater];
		MyInput.cancelSpawnsorKeys[0] = KeyCode.Escape;

		// Only throw (UpArrow), action (RightShift) and jump slot 1 (Space) differ from the
		// defaults; the other lines repeat them.
		if (mAlternativeKeyboardMapping == true)
		{
			MyInput.liftKeys[0] = KeyCode.W;
			MyInput.liftKeys[1] = KeyCode.UpArrow;
			
			MyInput.throwKeys[0] = KeyCode.UpArrow;
			
			MyInput.layDownKeys[0] = KeyCode.S;
			MyInput.layDownKeys[1] = KeyCode.DownArrow;
			
			MyInput.actionKeys[0] = KeyCode.RightShift;
			
			MyInput.jumpKeys[0] = KeyCode.W;
			MyInput.jumpKeys[1] = KeyCode.Space;

			MyInput.scrambleActivationKeys[0] = KeyCode.Return;
			MyInput.passScrambleKeys[0] = KeyCode.Return;
			MyInput.scrambleDeactivationKeys[0] = KeyCode.Escape;
			
			MyInput.passSpawnsorLetterKeys[0] = KeyCode.Space;
			MyInput.removeSpawnsorLetterKeys[0] = KeyCode.Space;
			MyInput.applySpawnsorKeys[0] = KeyCode.Return;
			MyInput.cancelSpawnsorKeys[0] = KeyCode.Escape;
		}

		// The fresh arrays have their controller slots at KeyCode.None, so SetupControllerInput
		// refills them for the current controller name.
		if (_allocateForController)
		{
			MyInput.menuBack = KeyCode.JoystickButton1;
			SetupControllerInput();
		}
	}
	
	private static void SetupControllerInput()
	{
		// Clears the PS4 flag and grabLetterKeys first, so only the chosen layout sets them. An
		// empty name applies nothing; the names in the second test pick a PS4 layout by OS, the
		// exact name in the third picks the RP2 layout, and any other name gets the OS default.
		MyInput.mUsePS4Mapping = false;
		MyInput.grabLetterKeys = null;

		// Returning here leaves the controller slots as they are, which is KeyCode.None right
		// after DefinePCKeys.
		if (MyInput.mConnectedControllerName == string.Empty)
		{ return; }
		else if (MyInput.mConnectedControllerName == "Wireless Controller" || 
		         MyInput.mConnectedControllerName == "Sony Interactive Entertainment Wireless Controller" || 
		         MyInput.mConnectedControllerName.Contains("Sony"))
		{
			MyInput.mUsePS4Mapping = true;
			
			if (DeveloperCfg.IsLinux())
			{ MyInput.SetupControllerLinuxPS4(); }
			else
			{ MyInput.SetupControllerWindowsPS4(); }
		}
		else if (MyInput.mConnectedControllerName == "Logitech Cordless RumblePad 2")
		{ MyInput.SetupControllerWindowsRP2(); }
		else
		{
			if (DeveloperCfg.IsOSX())
			{ SetupControllerOSX(); }
			else if (DeveloperCfg.IsLinux())
			{ SetupControllerLinux(); }
			else
			{ SetupControllerWindows(); }
		}
	}
	
	/// <summary>
	/// Restores the default axis names without touching the key arrays.
	/// </summary>
	private static void DisableController()
	{
		MyInput.horizontalAxe = "Horizontal";
		MyInput.verticalAxe = "Vertical";
		MyInput.mActionAxisName = "Action";
	}
	
	/// <summary>
	/// Uses buttons 16 to 19, and menuActionKeys[1] copies jumpKeys[2], so confirm and jump share a
	/// button. The d-pad names are not set here and keep their last values.
	/// </summary>
	private static void SetupControllerOSX()
	{
		MyInput.liftKeys[2] = KeyCode.JoystickButton17;
		MyInput.layDownKeys[2] = KeyCode.JoystickButton17;
		MyInput.jumpKeys[2] = KeyCode.JoystickButton16;
		MyInput.menuActivationKeys[1] = KeyCode.JoystickButton9;
		MyInput.menuActionKeys[1] = MyInput.jumpKeys[2];
		MyInput.scrambleActivationKeys[1] = KeyCode.JoystickButton19;
		MyInput.passScrambleKeys[1] = KeyCode.JoystickButton16;
		MyInput.scrambleDeactivationKeys[1] = KeyCode.JoystickButton19;
		MyInput.scrambleDeactivationKeys[2] = KeyCode.JoystickButton17;
		MyInput.passSpawnsorLetterKeys[1] = KeyCode.JoystickButton16;
		MyInput.removeSpawnsorLetterKeys[1] = KeyCode.JoystickButton16;
		MyInput.applySpawnsorKeys[1] = KeyCode.JoystickButton19;
		MyInput.cancelSpawnsorKeys[1] = KeyCode.JoystickButton17;
		MyInput.menuBack = KeyCode.JoystickButton17;
		MyInput.horizontalAxe = "Horizontal_OSX";
		MyInput.verticalAxe = "Vertical_OSX";
		MyInput.mActionAxisName = "Action_OSX";
	}
	
	/// <summary>
	/// Same buttons as SetupControllerWindows, but with the OSX action axis name and no d-pad
	/// names.
	/// </summary>
	private static void SetupControllerLinux()
	{
		MyInput.liftKeys[2] = KeyCode.JoystickButton1;		//W
		MyInput.layDownKeys[2] = KeyCode.JoystickButton1;	//S
		MyInput.jumpKeys[2] = KeyCode.JoystickButton0;
		MyInput.menuActivationKeys[1] = KeyCode.JoystickButton7;		//Start
		MyInput.menuActionKeys[1] = KeyCode.JoystickButton0;
		MyInput.scrambleActivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.passScrambleKeys[1] = KeyCode.JoystickButton0;
		MyInput.scrambleDeactivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.scrambleDeactivationKeys[2] = KeyCode.JoystickButton1;
		MyInput.passSpawnsorLetterKeys[1] = KeyCode.JoystickButton0;
		MyInput.removeSpawnsorLetterKeys[1] = KeyCode.JoystickButton0;
		MyInput.applySpawnsorKeys[1] = KeyCode.JoystickButton3;
		MyInput.cancelSpawnsorKeys[1] = KeyCode.JoystickButton1;
		MyInput.menuBack = KeyCode.JoystickButton1;
		MyInput.horizontalAxe = "Horizontal";
		MyInput.verticalAxe = "Vertical";
		MyInput.mActionAxisName = "Action_OSX";
	}
	
	/// <summary>
	/// The only layout that defines grabLetterKeys (button 7), which the action queries then read.
	/// Its action axis is set to "NOTHING".
	/// </summary>
	private static void SetupControllerWindowsRP2()
	{
		MyInput.liftKeys[2] = KeyCode.JoystickButton2;
		MyInput.layDownKeys[2] = KeyCode.JoystickButton2;
		MyInput.scrambleActivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.scrambleDeactivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.applySpawnsorKeys[1] = KeyCode.JoystickButton3;
		MyInput.passSpawnsorLetterKeys[1] = KeyCode.JoystickButton1;
		MyInput.removeSpawnsorLetterKeys[1] = KeyCode.JoystickButton1;
		MyInput.cancelSpawnsorKeys[1] = KeyCode.JoystickButton2;
		MyInput.jumpKeys[2] = KeyCode.JoystickButton1;
		MyInput.menuBack = KeyCode.JoystickButton2;
		MyInput.scrambleDeactivationKeys[2] = KeyCode.JoystickButton2;
		MyInput.passScrambleKeys[1] = KeyCode.JoystickButton1;
		MyInput.menuActionKeys[1] = KeyCode.JoystickButton1;
		MyInput.menuActivationKeys[1] = KeyCode.JoystickButton9;
		MyInput.grabLetterKeys = new KeyCode[1];
		MyInput.grabLetterKeys[0] = KeyCode.JoystickButton7;
		MyInput.horizontalAxe = "Horizontal";
		MyInput.verticalAxe = "Vertical";
		MyInput.mActionAxisName = "NOTHING";
	}
	
	private static void SetupControllerWindows()
	{
		// Button 0 serves jump and confirm, button 1 serves lift, lay down, cancel and back, and
		// button 3 serves the scramble and apply keys.
		MyInput.liftKeys[2] = JoystickButton1;
		MyInput.layDownKeys[2] = JoystickButton1;
		MyInput.jumpKeys[2] = JoystickButton0;
		MyInput.menuActivationKeys[1] = KeyCode.JoystickButton7;
		MyInput.menuActionKeys[1] = JoystickButton0;
		MyInput.scrambleActivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.passScrambleKeys[1] = JoystickButton0;
		MyInput.scrambleDeactivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.scrambleDeactivationKeys[2] = JoystickButton1;
		MyInput.passSpawnsorLetterKeys[1] = JoystickButton0;
		MyInput.removeSpawnsorLetterKeys[1] = JoystickButton0;
		MyInput.applySpawnsorKeys[1] = KeyCode.JoystickButton3;
		MyInput.cancelSpawnsorKeys[1] = JoystickButton1;
		MyInput.menuBack = JoystickButton1;
		MyInput.horizontalAxe = "Horizontal";
		MyInput.verticalAxe = "Vertical";
		MyInput.mActionAxisName = "Action";
		m_DPadAxis_X = "dpad_xbox_x";
		m_DPadAxis_Y = "dpad_xbox_y";
		
		//Find out if Windows 10 is active
		CultureInfo culInfo = CultureInfo.CurrentCulture;

		// Runs only off Xbox One. All three culture-aware, case-insensitive substring checks must
		// match: the OS description, the OS version string, and the connected controller name.
		// Only then is the action axis switched to "Action_OSX".
		if (DeveloperCfg.IsXBoxOne() == false) 
		if (culInfo.CompareInfo.IndexOf(SystemInfo.operatingSystem, "Windows 10", CompareOptions.IgnoreCase) >= 0
		&& culInfo.CompareInfo.IndexOf(System.Environment.OSVersion.VersionString, "10586", CompareOptions.IgnoreCase) >= 0
		&& culInfo.CompareInfo.IndexOf(mConnectedControllerName, "Xbox One", CompareOptions.IgnoreCase) >= 0)
			MyInput.mActionAxisName = "Action_OSX";			
	}

	/// <summary>
	/// Mobile arrows override everything. Otherwise, it returns whichever of touch Y, the stick or
	/// the d-pad has the larger magnitude, with ties going to the d-pad. Example: stick 0.4 and
	/// d-pad -1 gives -1, and touch 0.2 with stick 0.4 falls through to the stick-versus-d-pad
	/// comparison.
	/// </summary>
	public static float  GetVerticalAxisValue()
	{
		if (MobileManager.Instance.upArrow)		{ return 1.0f; }
		if (MobileManager.Instance.downArrow)	{ return -1.0f; }
		
		if (m_TouchJoyStick && 
		Mathf.Abs(m_TouchJoyStick.GetY()) > Mathf.Abs(Input.GetAxis(MyInput.verticalAxe)))
		{
			return m_TouchJoyStick.GetY();
		}
		else if (Mathf.Abs(Input.GetAxis(MyInput.verticalAxe)) > Mathf.Abs(Input.GetAxis(m_DPadAxis_Y)))
		{
			 return Input.GetAxis(MyInput.verticalAxe);
		}
		else
		{
			 return Input.GetAxis(m_DPadAxis_Y);
		}
	}


	/// <summary>
	/// Same selection using raw axis values, without the mobile arrows.
	/// </summary>
	public static float  GetRawVerticalAxisValue()
	{		
		if (m_TouchJoyStick && 
		    Mathf.Abs(m_TouchJoyStick.GetY()) > Mathf.Abs(Input.GetAxisRaw(MyInput.verticalAxe)))
		{
			return m_TouchJoyStick.GetY();
		}
		else if (Mathf.Abs(Input.GetAxisRaw(MyInput.verticalAxe)) > Mathf.Abs(Input.GetAxisRaw(m_DPadAxis_Y)))
		{
			return Input.GetAxisRaw(MyInput.verticalAxe);
		}
		else
		{
			return Input.GetAxisRaw(m_DPadAxis_Y);
		}
	}
	
	/// <summary>
	/// Horizontal counterpart of GetVerticalAxisValue: right and left mobile arrows give ±1,
	/// otherwise the largest magnitude among touch X, stick and d-pad wins.
	/// </summary>
	public static float GetHorizontalAxisValue() 
	{
		if (MobileManager.Instance.rightArrow)		{ return 1.0f; }
		if (MobileManager.Instance.leftArrow)		{ return -1.0f; }
		
		if (m_TouchJoyStick && 
		Mathf.Abs(m_TouchJoyStick.GetX()) > Mathf.Abs(Input.GetAxis(MyInput.horizontalAxe)))
		{
			return m_TouchJoyStick.GetX();
		}
		else if (Mathf.Abs(Input.GetAxis(MyInput.horizontalAxe)) > Mathf.Abs(Input.GetAxis(m_DPadAxis_X)))
		{
			 return Input.GetAxis(MyInput.horizontalAxe);
		}
		else
		{
			 return Input.GetAxis(m_DPadAxis_X);
		}
	}
	
	/// <summary>
	/// Raw horizontal selection, without the mobile arrows.
	/// </summary>
	public static float GetRawHorizontalAxisValue()
	{
		if (m_TouchJoyStick && 
		    Mathf.Abs(m_TouchJoyStick.GetX()) > Mathf.Abs(Input.GetAxisRaw(MyInput.horizontalAxe)))
		{
			return m_TouchJoyStick.GetX();
		}
		else if (Mathf.Abs(Input.GetAxisRaw(MyInput.horizontalAxe)) > Mathf.Abs(Input.GetAxisRaw(m_DPadAxis_X)))
		{
			return Input.GetAxisRaw(MyInput.horizontalAxe);
		}
		else
		{
			return Input.GetAxisRaw(m_DPadAxis_X);
		}
	}
	
	/// <summary>
	/// Same assignments as SetupControllerWindowsPS4. Neither PS4 layout defines grabLetterKeys,
	/// which SetupControllerInput has just cleared.
	/// </summary>
	private static void SetupControllerLinuxPS4()
	{
		MyInput.liftKeys[2] = KeyCode.JoystickButton2;
		MyInput.layDownKeys[2] = KeyCode.JoystickButton2;
		MyInput.jumpKeys[2] = KeyCode.JoystickButton1;
		MyInput.menuActivationKeys[1] = KeyCode.JoystickButton9;		//Start
		MyInput.menuActionKeys[1] = KeyCode.JoystickButton1;
		MyInput.scrambleActivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.passScrambleKeys[1] = KeyCode.JoystickButton1;
		MyInput.scrambleDeactivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.scrambleDeactivationKeys[2] = KeyCode.JoystickButton2;
		MyInput.passSpawnsorLetterKeys[1] = KeyCode.JoystickButton1;
		MyInput.removeSpawnsorLetterKeys[1] = KeyCode.JoystickButton1;
		MyInput.applySpawnsorKeys[1] = KeyCode.JoystickButton3;
		MyInput.cancelSpawnsorKeys[1] = KeyCode.JoystickButton2;
		MyInput.menuBack = KeyCode.JoystickButton2;
		MyInput.horizontalAxe = "PS4_HORIZONTAL";
		MyInput.verticalAxe = "PS4_VERTICAL";
		MyInput.mActionAxisName = "PS4_ACTION";
		m_DPadAxis_X = "dpad_ps4_x";
		m_DPadAxis_Y = "dpad_ps4_y";
	}
	
	/// <summary>
	/// PS4 layout with its own axis and d-pad names: button 1 serves jump and confirm, button 2
	/// serves lift, lay down, cancel and back, and button 9 serves start.
	/// </summary>
	private static void SetupControllerWindowsPS4()
	{
		MyInput.liftKeys[2] = KeyCode.JoystickButton2;		//W
		MyInput.layDownKeys[2] = KeyCode.JoystickButton2;	//S
		MyInput.jumpKeys[2] = KeyCode.JoystickButton1;
		MyInput.menuActivationKeys[1] = KeyCode.JoystickButton9;		//Start
		MyInput.menuActionKeys[1] = KeyCode.JoystickButton1;
		MyInput.scrambleActivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.passScrambleKeys[1] = KeyCode.JoystickButton1;
		MyInput.scrambleDeactivationKeys[1] = KeyCode.JoystickButton3;
		MyInput.scrambleDeactivationKeys[2] = KeyCode.JoystickButton2;
		MyInput.passSpawnsorLetterKeys[1] = KeyCode.JoystickButton1;
		MyInput.removeSpawnsorLetterKeys[1] = KeyCode.JoystickButton1;
		MyInput.applySpawnsorKeys[1] = KeyCode.JoystickButton3;
		MyInput.cancelSpawnsorKeys[1] = KeyCode.JoystickButton2;
		MyInput.menuBack = KeyCode.JoystickButton2;
		MyInput.horizontalAxe = "PS4_HORIZONTAL";
		MyInput.verticalAxe = "PS4_VERTICAL";
		MyInput.mActionAxisName = "PS4_ACTION";
		m_DPadAxis_X = "dpad_ps4_x";
		m_DPadAxis_Y = "dpad_ps4_y";
	}
	
}
