/// <summary>
/// Called when an NPC tool icon is clicked, with the icon that was clicked.
/// </summary>
public delegate void OnlickNpcToolIcon(NpcToolIcon icon);
