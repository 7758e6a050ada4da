/*
 * Draws a horizontal progress bar as one texture stretched to a fraction of its scaled width, and
 * uses an optional inactive texture while the element is unfocused. The full size is the texture
 * size times the scaling factor, and the drawn width is that size times the current value. The
 * inherited mRect is kept equal to the full rectangle so the selection system sees the whole bar.
 */
using UnityEngine;

public class ProgressbarGUI : SelectionElement
{
    private Rect mProgresRect;
    private Rect mBarRect;

    private Texture2D mProgressTex;
    private Texture2D mProgressTexInactive;

    private float[] mMinMax;
    private float mValue;
    private float mScaling;
    private bool mFocus = true;

    public ProgressbarGUI(Texture2D _progressTex, float _scaling, Texture2D _progressTexInactive = null)
	{
        mMinMax = new float[2];
        mMinMax[0] = 0.0f;
        mMinMax[1] = 1.0f;
        
        mScaling = _scaling;
        mValue = 1.0f;

        mProgressTex = _progressTex;
        mProgressTexInactive = _progressTexInactive;
        
        mBarRect = new Rect();
        mProgresRect = new Rect();

        CalculateSize();

        mRect = mProgresRect;
    }

    public bool HasFocus()
    {
        return mFocus;
    }

    public void SetFocus(bool _value)
    {
        mFocus = _value;
    }

    public override void ReceiveFocus()
    {
        SetFocus(true);
    }

    public override void LoseFocus()
    {
        SetFocus(false);
    }

    /// <summary>
    /// With a 200x20 texture and scaling 0.5 the full rect is 100x10, and a value of 0.5 gives a
    /// bar 50 wide.
    /// </summary>
    void CalculateSize()
    {
        mProgresRect.width = mProgressTex.width * mScaling;
        mProgresRect.height = mProgressTex.height * mScaling;

        mBarRect.width = mProgresRect.width * mValue;
        mBarRect.height = mProgresRect.height;

        mRect = mProgresRect;
    }

    public float GetWidth()
    {
        return mProgresRect.width;
    }

    public float GetHeight()
    {
        return mProgresRect.height;
    }

    public float GetPositionX()
    {
        return mProgresRect.x;
    }

    public float GetPositionY()
    {
        return mProgresRect.y;
    }

    public void SetPosition(float _x, float _y)
    {
        CalculateSize();

        mProgresRect.x = _x;
        mProgresRect.y = _y;

        mBarRect.x = _x;
        mBarRect.y = _y;
        
        // Rect is a struct, so mRect holds a copy and has to be reassigned after the position
        // changes.
        mRect = mProgresRect;
    }

    public float GetValue()
    {
        return mValue;
    }

    public void SetValue(float _value)
    {
        mValue = _value;
    }

    public override void Draw()
    {
        // The width is recomputed on every draw, so SetValue needs no size update. Values below
        // 0.02 draw nothing; for example, 0.01 gives width 0.
        mBarRect.width = mProgresRect.width * (mValue < 0.02f ? 0.0f : mValue);

        if (mProgressTexInactive != null && !HasFocus())
        {
            GUI.DrawTexture(mBarRect, mProgressTexInactive);
        }
        else
        {
            GUI.DrawTexture(mBarRect, mProgressTex);
        }
    }
}
