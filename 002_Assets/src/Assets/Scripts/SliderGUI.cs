/*
 * A slider image with a knob whose centre sits at mValue (0 to 1) along the slider's length:
 * across the width, or down the height if vertical. Sizes come from the textures times mScaling.
 * SetPosition places the slider, and Draw recomputes the knob from the current value on each call.
 * Focus toggles the active flag, which selects the inactive slider texture when one is given.
 */
using UnityEngine;

public class SliderGUI : SelectionElement
{
    private Rect mSliderRect;
    private Rect mKnobRect;

    private Texture2D mSliderTex;
    private Texture2D mKnobTex;
    private Texture2D mSliderTexInactive;

    private float mValue;
    private float mScaling;
    private bool mVertical;
    /// <summary>
    /// Starts true, so a slider draws as active until LoseFocus or SetActive(false).
    /// </summary>
    private bool mActive = true;

    public SliderGUI(Texture2D _sliderTex, Texture2D _knobTex, Texture2D _sliderTexInactive, float _scaling, bool _vertical)
    {
        mScaling = _scaling;
        mVertical = _vertical;
        mValue = 0.0f;

        mSliderTex = _sliderTex;
        mKnobTex = _knobTex;
        mSliderTexInactive = _sliderTexInactive;

        mSliderRect = new Rect();
        mKnobRect = new Rect();

        CalculateSize();

        mRect = mSliderRect;
    }

    public bool IsActive()
    {
        return mActive;
    }

    public void SetActive(bool _value)
    {
        mActive = _value;
    }

    public override void ReceiveFocus()
    {
        SetActive(true);
    }

    public override void LoseFocus()
    {
        SetActive(false);
    }

    void CalculateSize()
    {
        mSliderRect.width = mSliderTex.width * mScaling;
        mSliderRect.height = mSliderTex.height * mScaling;

        mKnobRect.width = mKnobTex.width * mScaling;
        mKnobRect.height = mKnobTex.height * mScaling;

        mRect = mSliderRect;
    }

    void CalculateKnobPosition()
    {
        if (mVertical)
        {
            mKnobRect.x = mSliderRect.x + (mSliderRect.width - mKnobRect.width) / 2;
            // GUI y grows downward, so value 0 puts the knob's centre on the top edge and 1 on the
            // bottom edge.
            mKnobRect.y = mSliderRect.y + mSliderRect.height * mValue - mKnobRect.height / 2;
        }
        else
        {
            // A slider at x 10, 200 wide, with a knob 20 wide at value 0.5 gives x = 10 + 100 - 10
            // = 100, centre 110; at 0 or 1 half the knob hangs past the end.
            mKnobRect.x = mSliderRect.x + mSliderRect.width * mValue - mKnobRect.width / 2;
            mKnobRect.y = mSliderRect.y + (mSliderRect.height - mKnobRect.height) / 2;
        }
    }

    public float GetWidth()
    {
        return mSliderRect.width;
    }

    public float GetHeight()
    {
        return mSliderRect.height;
    }

    public float GetPositionY()
    {
        return mSliderRect.y;
    }

    public void SetPosition(float _x, float _y)
    {
        CalculateSize();

        mSliderRect.x = _x;
        mSliderRect.y = _y;

        // Rect is a struct, so mRect is copied again after x and y change; the copy made inside
        // CalculateSize still holds the old position.
        mRect = mSliderRect;
    }

    public float GetValue()
    {
        return mValue;
    }

    public void SetValue(float _value)
    {
        mValue = Mathf.Clamp(_value, 0.0f, 1.0f);
    }

    public override void Draw()
    {
        CalculateKnobPosition();

        if (mSliderTexInactive != null && !IsActive())
        {
            GUI.DrawTexture(mSliderRect, mSliderTexInactive);
        }
        else
        {
            GUI.DrawTexture(mSliderRect, mSliderTex);
        }
        GUI.DrawTexture(mKnobRect, mKnobTex);
    }
}
