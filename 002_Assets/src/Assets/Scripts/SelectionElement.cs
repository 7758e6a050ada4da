using UnityEngine;

// An element of the IMGUI menu. mRect holds its size; a container draws each element inside a GUI group
// opened at the element's place, so an element draws at its own mRect within that group.
public abstract class SelectionElement
{
    public Rect mRect;

    public virtual void ReceiveFocus()
    {
    }

    public virtual void LoseFocus()
    {
    }

    public virtual void Draw()
    {
    }
}
