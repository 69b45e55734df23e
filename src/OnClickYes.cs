/// <summary>Run when the player confirms a window.</summary>
public delegate void OnClickYes();
