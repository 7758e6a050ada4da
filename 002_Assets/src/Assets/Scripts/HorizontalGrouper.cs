/*
 * The size is measured once at construction: total width, tallest height. SetPosition moves the
 * row, and SetRect replaces the whole rect. Draw steps across the elements by their own widths, so
 * only the x, y and height of mRect affect the layout. Focus changes are passed to every element.
 */
using UnityEngine;
using System.Collections.Generic;

// Draws its elements side by side, left to right, centred on its height; focus goes to all of them.
public class HorizontalGrouper : SelectionElement
{
    private List<SelectionElement> mElements;

    public HorizontalGrouper(List<SelectionElement> _elements)
    {
        mElements = _elements;

        mRect = new Rect();

        CalculateSize();
    }

    /// <summary>
    /// Widths 50 and 30 with heights 20 and 24 give 80 by 24; an empty list gives 0 by 0.
    /// </summary>
    void CalculateSize()
    {
        mRect.width = 0.0f;
        mRect.height = 0.0f;
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            mRect.width += mElements[ii].mRect.width;
            mRect.height = Mathf.Max(mRect.height, mElements[ii].mRect.height);
        }
    }

    public void SetPosition(Vector2 _position)
    {
        mRect.x = _position.x;
        mRect.y = _position.y;
    }

    /// <summary>
    /// The width set here is not read by Draw. The height is used for centring.
    /// </summary>
    public void SetRect(Rect _rect)
    {
        mRect = _rect;
    }

    public override void ReceiveFocus()
    {
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            mElements[ii].ReceiveFocus();
        }
    }

    public override void LoseFocus()
    {
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            mElements[ii].LoseFocus();
        }
    }

    public override void Draw()
    {
        float x = mRect.x;
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            Rect elementRect = mElements[ii].mRect;
            // Centres each element on the row height: row 24, element 20 puts it 2 down.
            GUI.BeginGroup(new Rect(x, mRect.y + (mRect.height - elementRect.height) / 2.0f, elementRect.width, elementRect.height));
            mElements[ii].Draw();
            GUI.EndGroup();
            x += elementRect.width;
        }
    }
}
