/*
 * Called from OnGUI, DrawView first applies at most one arrow-key move per frame, then lays out
 * the textures in rows of columns cells filling the rect. Each texture is fitted inside its cell
 * with its aspect kept and centred there: the active one at full fit, the others at 80%.
 * SetDisable only tints the grid grey; moves still apply.
 */
using UnityEngine;

// A table of cells (the mini games): draws each cell's texture in a grid inside its rect; while active the
// arrow keys move the active cell, whose value is read by the menu.
[System.Serializable]
public class TableSelectionView
{
    public Texture2D[] cellTextures;
    /// <summary>
    /// Read at the active cell's index, which ranges over cellTextures, so it needs an entry for
    /// each texture.
    /// </summary>
    public int[] cellValues;
    public int columns = 1;

    private Rect mRect;
    private int mActiveCell = 0;
    private bool mActive = false;
    private bool mDisabled = false;
    private int mLastInputFrame = -1;

    const float INACTIVE_CELL_SCALING = 0.8f;

    public void SetRect(Rect _rect)
    {
        mRect = _rect;
    }

    public void SetActive(bool _value)
    {
        mActive = _value;
    }

    public void SetDisable(bool _value)
    {
        mDisabled = _value;
    }

    public int GetValueOfActiveCell()
    {
        return cellValues[mActiveCell];
    }

    void MoveActiveCell()
    {
        // DrawView runs in every OnGUI call of a frame: move once per frame
        if (mLastInputFrame == Time.frameCount)
        {
            return;
        }
        mLastInputFrame = Time.frameCount;

        int newCell = mActiveCell;
        if (MyInput.DiferentialLeftKeyDown())
        {
            newCell--;
        }
        else if (MyInput.DiferentialRightKeyDown())
        {
            newCell++;
        }
        else if (MyInput.DiferentialUpKeyDown())
        {
            // Up and down jump a whole row: with 3 columns, cell 4 goes to 1 or 7.
            newCell -= columns;
        }
        else if (MyInput.DiferentialDownKeyDown())
        {
            newCell += columns;
        }

        // Only the range is checked: up from cell 1 in 3 columns gives -2 and is dropped, while
        // left from cell 3 lands on cell 2, the end of the row above.
        if (newCell >= 0 && newCell < cellTextures.Length)
        {
            mActiveCell = newCell;
        }
    }

    public void DrawView()
    {
        if (!mActive)
        {
            return;
        }

        MoveActiveCell();

        // Rows are rounded up: 7 cells in 3 columns give 3 rows.
        int rows = (cellTextures.Length + columns - 1) / columns;
        float cellWidth = mRect.width / columns;
        float cellHeight = mRect.height / rows;

        Color guiColor = GUI.color;
        if (mDisabled)
        {
            GUI.color = Color.grey;
        }

        for (int ii = 0; ii < cellTextures.Length; ++ii)
        {
            Texture2D tex = cellTextures[ii];
            // A 200x100 texture in a 100x100 cell gets 0.5, so it draws at 100x50, or at 80x40
            // when not active.
            float scaling = Mathf.Min(cellWidth / tex.width, cellHeight / tex.height);
            if (ii != mActiveCell)
            {
                scaling *= INACTIVE_CELL_SCALING;
            }

            Rect cellRect = new Rect(0, 0, tex.width * scaling, tex.height * scaling);
            cellRect.x = mRect.x + (ii % columns) * cellWidth + (cellWidth - cellRect.width) / 2;
            cellRect.y = mRect.y + (ii / columns) * cellHeight + (cellHeight - cellRect.height) / 2;
            GUI.DrawTexture(cellRect, tex);
        }

        GUI.color = guiColor;
    }
}
