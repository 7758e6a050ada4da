/*
 * Turns a world-space object into a touch button on mobile. Each frame it projects the object into
 * canvas units, keeps a screen rectangle centred there and asks the shared touch joystick whether
 * finger 0 hits it, which fires the click, down and up delegates. Awake needs
 * MyInput.m_TouchJoyStick already set, because it parents a hidden debug Image to that canvas.
 * Start sizes the rectangle from the collider or the sprite, and Update keeps the debug Image on
 * it. Mouse handlers set HeroController's static touch flag.
 */
using UnityEngine;

public class TouchButtonWorld : MonoBehaviour
{
	public Rect m_Rect = default(Rect);
	public Display myDisplay;
	public Vector2 altLetterTouchSize;
	public bool isUseMachineTrigger;

	private SpriteRenderer m_SpriteRenderer;
	public Camera m_Camera;
	public bool m_DynamicScale = false;
	private UnityEngine.UI.Image debug = null;
	public string m_Key = string.Empty;
	public int m_IntKey = 0;
	public GameObject m_GameObjectKey = null;
	public BoxCollider2D m_BoxCollider;
	public Vector3 m_OffsetPosition = Vector3.zero;

	public delegate void OnClick(TouchButtonWorld _button);
	public OnClick m_ClickDelegate = null;
	public OnClick m_TouchDownDelegate = null;
	public OnClick m_TouchUpDelegate = null;

	private bool m_TouchDown;

	private void Awake()
	{
		if (!isUseMachineTrigger)
		{
			// Example: with an aspect ratio of 16/9, tempSize is about 61.9, so the touch size
			// becomes about (46.4, 61.9).
			float tempSize = 110 / AspectUtility.wantedAspectRatio;
			altLetterTouchSize = new Vector2(tempSize * 0.75f, tempSize);
		}
		// On non-mobile the component disables itself before creating the debug Image, so debug
		// stays null and OnDestroy has to check for that.
		if (!DeveloperCfg.IsMobile())
		{
			enabled = false;
			return;
		}
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
		if (m_BoxCollider == null)
		{
			m_BoxCollider = GetComponent<BoxCollider2D>();
		}

		if (m_Camera == null)
		{
			m_Camera = Camera.main;
		}

		GameObject obj = new GameObject();
		debug = obj.AddComponent<UnityEngine.UI.Image>();
		debug.color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
		debug.enabled = false;
		debug.rectTransform.anchorMin = new Vector2(0, 0);
		debug.rectTransform.anchorMax = new Vector2(0, 0);
		debug.rectTransform.pivot = new Vector2(0.5f, 0.5f);
		debug.rectTransform.SetParent(MyInput.m_TouchJoyStick.GetCanvas().transform, true);
		debug.rectTransform.localScale = Vector3.one;

		Vector3 pos = debug.rectTransform.position;
		pos.z = 0f;
		debug.rectTransform.position = pos;
	}

	private void Start()
	{
		// At least one of the collider or the sprite renderer is needed to size the rectangle.
		// Without either, the button is disabled.
		if ((!(m_BoxCollider == null) || !(m_SpriteRenderer == null)))
		{
			if (isUseMachineTrigger)
			{
				// With machine triggers, the Display is looked up among the parent's children and
				// later read by OnMouseDown.
				myDisplay = transform.parent.transform.GetComponentInChildren<Display>();
			}

			Vector2 size = Vector2.zero;

			if (m_BoxCollider == null)
			{
				size = new Vector2(m_SpriteRenderer.sprite.bounds.max.x * m_SpriteRenderer.sprite.rect.size.x, m_SpriteRenderer.sprite.bounds.max.y * m_SpriteRenderer.sprite.rect.size.y);
				m_Rect.size = size;
				m_OffsetPosition = Vector3.zero;
			}
			else if (m_BoxCollider != null)
			{
				// Calculate the size of the box by transforming the bounds to the viewport space of the camera
				size = m_Camera.WorldToViewportPoint(m_BoxCollider.size + m_BoxCollider.offset + new Vector2(m_BoxCollider.transform.position.x, m_BoxCollider.transform.position.y));
				// The two corners are projected to viewport space and subtracted, then scaled by
				// the canvas size. Example: a viewport width of 0.1 on a 1920-wide canvas gives
				// 192.
				Vector2 min = m_Camera.WorldToViewportPoint(m_BoxCollider.offset + new Vector2(m_BoxCollider.transform.position.x, m_BoxCollider.transform.position.y));
				size = size - min;
				size = new Vector2(size.x * MyInput.m_TouchJoyStick.GetCanvasWidth(), size.y * MyInput.m_TouchJoyStick.GetCanvasHeight());

				// The collider offset shifts the projected centre in Update, so it lines up with
				// the box rather than the pivot.
				m_OffsetPosition = m_BoxCollider.offset;

				m_Rect.size = size;

			}

			debug.rectTransform.sizeDelta = m_Rect.size;
		}
		else
		{
			enabled = false;
		}
	}

	public void AddWorldOffset(Vector3 _offset)
	{
		m_OffsetPosition += _offset;
	}

	private void OnDestroy()
	{
		if (debug != null)
			Destroy(debug.gameObject);
	}

	void Update()
	{
		if (MyInput.m_TouchJoyStick == null)
		{
			return;
		}

		if (m_DynamicScale && m_BoxCollider == null)
		{
			Vector2 size = Vector2.zero;

			size = new Vector2(m_SpriteRenderer.sprite.bounds.max.x * m_SpriteRenderer.sprite.rect.size.x, m_SpriteRenderer.sprite.bounds.max.y * m_SpriteRenderer.sprite.rect.size.y);
			// The size is recomputed every frame and quartered, so sprite scale changes are
			// followed.
			m_Rect.size = size / 4f;
			m_OffsetPosition = Vector3.zero;
		}

		Vector2 position = m_Camera.WorldToViewportPoint(transform.position + m_OffsetPosition);

		m_Rect.position = new Vector2(position.x * MyInput.m_TouchJoyStick.GetCanvasWidth(), 
			position.y * MyInput.m_TouchJoyStick.GetCanvasHeight());
		// Subtracting half the size makes the rectangle centred on the object. Example: viewport
		// (0.5, 0.5) on a 1920x1080 canvas with size (100, 50) gives a position of (910, 515).
		m_Rect.position = m_Rect.position - (m_Rect.size / 2);

		// The debug pivot is centred, so half the size is added back.
		debug.rectTransform.anchoredPosition = m_Rect.position + m_Rect.size / 2f;
		debug.rectTransform.sizeDelta = m_Rect.size;

		// Touch input is ignored while the game is paused.
		if (Time.timeScale > 0)
		{
			if (m_ClickDelegate != null && MyInput.m_TouchJoyStick.SteadyTouchDown(m_Rect, 0, false, null, null))
			{
				Debug.Log("Click-Action activated in TouchButtonWorld");
				m_ClickDelegate(this);
			}

			if (MyInput.m_TouchJoyStick.OnTouchDown(m_Rect, 0))
			{
				if (m_TouchDownDelegate != null)
				{
					Debug.Log("Click-Action activated in TouchButtonWorld");
					m_TouchDownDelegate(this);
				}

				m_TouchDown = true;
			}
			else if (m_TouchDown == true)
			{
				if (MyInput.m_TouchJoyStick.OnTouchUp(0))
				{
					if (m_TouchUpDelegate != null)
					{
						Debug.Log("Click-Action activated in TouchButtonWorld");
						m_TouchUpDelegate(this);
					}

					m_TouchDown = false;
				}
			}

			// After the hit tests the rectangle takes altLetterTouchSize, so later frames centre
			// and test with that size rather than the one from Start.
			m_Rect.width = altLetterTouchSize.x;
			m_Rect.height = altLetterTouchSize.y;
		}
	}

	public void OnMouseDown()
	{
		Debug.Log("ON MOUSE DOWN");
		m_TouchDown = true;
		// The hero flag is set only for machine triggers whose display is on, while OnMouseUp
		// clears it unconditionally.
		if (isUseMachineTrigger && Time.timeScale > 0)
		{
			if (myDisplay.displayOn)
			{
				Debug.Log("ON MOUSE DOWN: Touchbuttonwown true");
				HeroController.m_TouchButtonDown = true;
			}


		}
	}
	public void OnMouseUp()
	{
		Debug.Log("Mouse Up");
		m_TouchDown = false;
		HeroController.m_TouchButtonDown = false;
	}

	public void SetKey(string _key)
	{
		m_Key = _key;
	}
}
