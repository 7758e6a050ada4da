/*
 * A menu text element with a normal style and optional focus and extra styles. Its rect is sized
 * once, in the constructor, to the largest width and height the text takes in any given style, so
 * switching style while drawing keeps the size the menu laid out. mStyle is measured without a
 * null check, so every constructor needs one.
 */
using UnityEngine;

public class SelectionLabel : SelectionElement
{
    private string mText;

    private GUIStyle mStyle;
    private GUIStyle mFocusStyle;
    private GUIStyle mExtraStyle;

    private bool mFocus = false;
    private bool mExtra = false;

    public SelectionLabel(string _text, GUIStyle _style)
        : this(_text, _style, null, null)
    {
    }

    public SelectionLabel(string _text, GUIStyle _style, GUIStyle _focusStyle)
        : this(_text, _style, _focusStyle, null)
    {
    }

    public SelectionLabel(string _text, GUIStyle _style, GUIStyle _focusStyle, GUIStyle _extraStyle)
    {
        mText = _text;
        mStyle = _style;
        mFocusStyle = _focusStyle;
        mExtraStyle = _extraStyle;

        mRect = new Rect();

        CalculateSize();
    }

    void CalculateSize()
    {
        GUIContent content = new GUIContent(mText);
        Vector2 size = mStyle.CalcSize(content);

        if (mFocusStyle != null)
        {
            Vector2 focusSize = mFocusStyle.CalcSize(content);
            size.x = Mathf.Max(size.x, focusSize.x);
            // Maxima are taken per axis: normal 120x30 and focus 140x28 give 140x30.
            size.y = Mathf.Max(size.y, focusSize.y);
        }
        if (mExtraStyle != null)
        {
            Vector2 extraSize = mExtraStyle.CalcSize(content);
            size.x = Mathf.Max(size.x, extraSize.x);
            size.y = Mathf.Max(size.y, extraSize.y);
        }

        mRect.width = size.x;
        mRect.height = size.y;
    }

    public void SetExtra(bool _value)
    {
        mExtra = _value;
    }

    public override void ReceiveFocus()
    {
        mFocus = true;
    }

    public override void LoseFocus()
    {
        mFocus = false;
    }

    public override void Draw()
    {
        GUIStyle style = mStyle;
        // Extra is checked first, so a label marked extra keeps that style even while focused.
        if (mExtra && mExtraStyle != null)
        {
            style = mExtraStyle;
        }
        else if (mFocus && mFocusStyle != null)
        {
            style = mFocusStyle;
        }

        GUI.Label(mRect, mText, style);
    }
}
