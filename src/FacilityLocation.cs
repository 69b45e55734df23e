/// <summary>
/// A cell of the town grid: a row and a column.
/// </summary>
public class FacilityLocation
{
    private int mRows;
    private int mColumns;

    public FacilityLocation()
    {
    }

    public FacilityLocation(int rows, int columns)
    {
        mRows = rows;
        mColumns = columns;
    }

    public int Rows
    {
        get { return mRows; }
        set { mRows = value; }
    }

    public int Columns
    {
        get { return mColumns; }
        set { mColumns = value; }
    }

    public override string ToString()
    {
        return mRows + "," + mColumns;
    }
}
