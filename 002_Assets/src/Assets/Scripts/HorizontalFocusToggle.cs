/*
 * The constructor measures the row from the element sizes and the separator, then applies the
 * starting state: index 0 chosen, row not focused. Every change of index or focus goes through
 * UpdateElements, which puts each label in its extra style or takes it out and sets focus on every
 * element. Draw lays the elements out from mRect.x, each centred vertically, with the separator
 * between neighbours.
 */
using UnityEngine;
using System.Collections.Generic;

// A row of options separated by a text ("On / Off"): the option at the focus index is the chosen one and
// takes the focus of the row; the others are drawn in their extra style.
public class HorizontalFocusToggle : SelectionElement
{
    /// <summary>
    /// Element sizes are read once in the constructor, so later size changes are not measured.
    /// </summary>
    private List<SelectionElement> mElements;
    private string mSeparator;
    private GUIStyle mSeparatorStyle;
    private Vector2 mSeparatorSize;

    /// <summary>
    /// Not range-checked. An index outside the list chooses nothing, so every label goes extra and
    /// every element loses focus.
    /// </summary>
    private int mFocusIndex = 0;
    private bool mFocus = false;

    public HorizontalFocusToggle(List<SelectionElement> _elements, string _separator, GUIStyle _separatorStyle)
    {
        mElements = _elements;
        mSeparator = _separator;
        mSeparatorStyle = _separatorStyle;

        mRect = new Rect();

        CalculateSize();
        UpdateElements();
    }

    void CalculateSize()
    {
        mSeparatorSize = mSeparatorStyle.CalcSize(new GUIContent(mSeparator));

        // n elements have n-1 separators. Widths 40 and 30 with a 10-wide separator give 10 + 70 =
        // 80. The height is the largest of the separator and the elements.
        mRect.width = mSeparatorSize.x * (mElements.Count - 1);
        mRect.height = mSeparatorSize.y;
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            mRect.width += mElements[ii].mRect.width;
            mRect.height = Mathf.Max(mRect.height, mElements[ii].mRect.height);
        }
    }

    void UpdateElements()
    {
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            SelectionLabel label = mElements[ii] as SelectionLabel;
            if (label != null)
            {
                // Only SelectionLabel elements get the extra style; other element types only get
                // focus changes.
                label.SetExtra(ii != mFocusIndex);
            }

            // The chosen element has focus only while the row itself has focus.
            if (ii == mFocusIndex && mFocus)
            {
                mElements[ii].ReceiveFocus();
            }
            else
            {
                mElements[ii].LoseFocus();
            }
        }
    }

    public void SetFocusIndex(int _index)
    {
        mFocusIndex = _index;
        UpdateElements();
    }

    public override void ReceiveFocus()
    {
        mFocus = true;
        UpdateElements();
    }

    public override void LoseFocus()
    {
        mFocus = false;
        UpdateElements();
    }

    public override void Draw()
    {
        float x = mRect.x;
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            Rect elementRect = mElements[ii].mRect;
            // Each element draws inside a group of its own size. With a row 30 high and an element
            // 20 high, the element sits 5 down.
            GUI.BeginGroup(new Rect(x, mRect.y + (mRect.height - elementRect.height) / 2.0f, elementRect.width, elementRect.height));
            mElements[ii].Draw();
            GUI.EndGroup();
            x += elementRect.width;

            if (ii < mElements.Count - 1)
            {
                // The separator is drawn only between neighbours and is centred on the row height
                // the same way.
                GUI.Label(new Rect(x, mRect.y + (mRect.height - mSeparatorSize.y) / 2.0f, mSeparatorSize.x, mSeparatorSize.y), mSeparator, mSeparatorStyle);
                x += mSeparatorSize.x;
            }
        }
    }
}
