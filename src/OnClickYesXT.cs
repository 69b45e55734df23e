/// <summary>
/// Run when the player confirms a window that asks its caller for a table of values to show next.
/// </summary>
public delegate void OnClickYesXT(out XTable result);
