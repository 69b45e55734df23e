using System.Collections.Generic;

/// <summary>
/// One data line of a sheet: its tab-separated cells, in column order.
/// </summary>
public class XSheetRow
{
    private List<string> mCells;

    public XSheetRow(List<string> cells)
    {
        mCells = cells;
    }

    /// <summary>
    /// The cell text of a column. Columns past the end of a short line read as empty text.
    /// </summary>
    public string this[int index]
    {
        get
        {
            if (index < 0 || index >= mCells.Count)
            {
                return string.Empty;
            }
            return mCells[index];
        }
    }

    public int Count
    {
        get { return mCells.Count; }
    }
}
