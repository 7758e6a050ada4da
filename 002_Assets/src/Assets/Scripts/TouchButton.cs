using UnityEngine;

// Screen-space sibling of TouchButtonWorld: m_Rect is in the touch canvas' coordinates; a touch that goes down and up
// inside it calls m_ClickDelegate.
public class TouchButton : MonoBehaviour
{
	public Rect m_Rect = default(Rect);

	public delegate void OnClick();
	public OnClick m_ClickDelegate = null;

	private bool m_TouchDown;

	private void Awake()
	{
		if (!DeveloperCfg.IsMobile())
		{
			enabled = false;
		}
	}

	void Update()
	{
		if (MyInput.m_TouchJoyStick == null)
		{
			return;
		}

		if (MyInput.m_TouchJoyStick.OnTouchDown(m_Rect, 0))
		{
			m_TouchDown = true;
		}
		else if (m_TouchDown && MyInput.m_TouchJoyStick.OnTouchUp(0))
		{
			m_TouchDown = false;
			if (m_ClickDelegate != null && MyInput.m_TouchJoyStick.OnTouchUp(m_Rect, 0))
			{
				Debug.Log("Click-Action activated in TouchButton");
				m_ClickDelegate();
			}
		}
	}
}
