using UnityEngine;

/// <summary>
/// The town grid: every room is Width by Height world units, row 0 at the bottom and column 0 at
/// the left, so a room's lower-left corner is (column * Width, row * Height).
/// </summary>
public class GridManager
{
    public const int Width = 10;

    public const int Height = 10;

    /// <summary>
    /// The lower-left corner of the room at rows, columns.
    /// </summary>
    public static Vector3 RoomPosition(int rows, int columns)
    {
        return new Vector3(columns * Width, rows * Height, 0f);
    }
}
