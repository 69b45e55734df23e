/// <summary>Run when the player confirms a window that hands back a table of its choices.</summary>
public delegate void OnClickYesXT(XTable result);
