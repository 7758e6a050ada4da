/*
 * A menu image element sized to its texture times a scale; while focused it draws the focus
 * texture if one was given.
 */
using UnityEngine;

public class SelectionImage : SelectionElement
{
    private Texture2D mTex;
    private Texture2D mFocusTex;

    private float mScaling;
    private bool mFocus = false;

    public SelectionImage(Texture2D _tex, Texture2D _focusTex, float _scaling)
    {
        mTex = _tex;
        mFocusTex = _focusTex;
        mScaling = _scaling;

        // Only the size is set: a 200x50 texture at 0.5 gives 100x25.
        mRect = new Rect(0.0f, 0.0f, mTex.width * mScaling, mTex.height * mScaling);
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
        if (mFocusTex != null && mFocus)
        {
            GUI.DrawTexture(mRect, mFocusTex);
        }
        else
        {
            GUI.DrawTexture(mRect, mTex);
        }
    }
}
