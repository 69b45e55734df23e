/// <summary>Run when the player declines or closes a window.</summary>
public delegate void OnClickNo();
