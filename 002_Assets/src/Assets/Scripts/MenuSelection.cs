/*
 * Keeps an ordered list of menu elements and the index of the focused one. SetElements and
 * SetSelectionIndex move focus by calling LoseFocus on the element left and ReceiveFocus on the
 * one chosen. SelectNext and SelectPrevious step one place and stop at the ends. DrawView stacks
 * the elements downward inside mRect, but only after SetActive(true).
 */
using UnityEngine;
using System.Collections.Generic;

// The menu's list of points: draws its elements one below the other, centred in mRect, and moves the focus.
[System.Serializable]
public class MenuSelection
{
    public Rect mRect;

    private List<SelectionElement> mElements = new List<SelectionElement>();
    private int mSelectionIndex = 0;
    private bool mActive = false;

    const float LINE_SPACING = 1.4f;

    public void SetActive(bool _value)
    {
        mActive = _value;
    }

    public void SetElements(List<SelectionElement> _elements)
    {
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            mElements[ii].LoseFocus();
        }

        mElements = _elements;
        // The index is kept from the old list and clamped: 5 with three elements becomes 2, and an
        // empty list gives Max(-1, 0) = 0.
        mSelectionIndex = Mathf.Clamp(mSelectionIndex, 0, Mathf.Max(mElements.Count - 1, 0));

        if (mElements.Count > 0)
        {
            mElements[mSelectionIndex].ReceiveFocus();
        }
    }

    public void SetSelectionIndex(int _index)
    {
        if (mElements.Count == 0)
        {
            // With nothing to focus, the value is stored unclamped until the next SetElements
            // clamps it.
            mSelectionIndex = _index;
            return;
        }

        mElements[mSelectionIndex].LoseFocus();
        mSelectionIndex = Mathf.Clamp(_index, 0, mElements.Count - 1);
        mElements[mSelectionIndex].ReceiveFocus();
    }

    public void SelectNext()
    {
        if (mSelectionIndex < mElements.Count - 1)
        {
            SetSelectionIndex(mSelectionIndex + 1);
        }
    }

    public void SelectPrevious()
    {
        if (mSelectionIndex > 0)
        {
            SetSelectionIndex(mSelectionIndex - 1);
        }
    }

    public void DrawView()
    {
        if (!mActive)
        {
            return;
        }

        GUI.BeginGroup(mRect);
        float y = 0.0f;
        for (int ii = 0; ii < mElements.Count; ++ii)
        {
            Rect elementRect = mElements[ii].mRect;
            GUI.BeginGroup(new Rect((mRect.width - elementRect.width) / 2.0f, y, elementRect.width, elementRect.height));
            mElements[ii].Draw();
            GUI.EndGroup();
            // The next element starts 1.4 times this one's height lower: a 40-high element moves y
            // by 56.
            y += elementRect.height * LINE_SPACING;
        }
        GUI.EndGroup();
    }
}
